/*
 * Logs the visitor out: it blanks the uid value of the site cookie, empties the session and sends
 * the visitor to Login.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class _Default : System.Web.UI.Page 
{
	protected void Page_Load(Object sender, EventArgs e)
	{
		if(Response.Cookies[GpsLocator.Constants.COOKIE_NAME]!=null)
		{
			Response.Cookies[GpsLocator.Constants.COOKIE_NAME].Values["uid"] = "";
		}			
		Session.Clear(); // Začínáme čistý štít.
		Response.Redirect("Login.aspx");
	}
}

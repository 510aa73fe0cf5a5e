/*
 * Admin page that only checks the "Admin" right, redirects users without it to the access-denied
 * page, and marks the master page's section as Admin.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GpsLocator.Data;

public partial class App_UserLog : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!GpsLocator.Security.HasAccess("Admin"))
        {
            Response.Redirect("~/AccessDenied.aspx");
        }
        ((App_Page)this.Page.Master).Section = "Admin";


    }

}

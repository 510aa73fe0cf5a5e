/*
 * Adds, edits or deletes an administrator account, choosing the mode from the id and action
 * query-string values. On first load it binds the default-tab list and handles a delete request.
 * For an existing user it fills the form from the stored record and turns off the password
 * validators, so the password may be left empty. Saving builds a user object from the form and
 * either updates it or adds it, then redirects.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Collections.Generic;

public partial class App_UserEdit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        lTitle.Text = "Nový uživatel";
		// The presence of an id alone decides edit mode versus new mode, for the title and the
		// button text, on every request.
		if(Request.QueryString["id"]!=null)
		{
			lTitle.Text = "Úprava uživatele";
			btnOK.Text = "Uložit";
		}
		else
		{
			btnOK.Text = "Vložit";
		}
		if(!IsPostBack)
		{
			DataSet dsTabs = GpsLocator.Data.App.Tabs("Menu");
			DataTable dtTabs = dsTabs.Tables[0];
			
			ddlTabs.DataSource = dtTabs;
			ddlTabs.DataTextField = "Section";
			ddlTabs.DataValueField = "TabID";
			ddlTabs.DataBind();
			
			// A delete runs only when the token in the query equals the current session token. The
			// access check follows it, and both redirects end the request, so the edit form is not
			// rendered after a delete.
			if(Request.QueryString["action"] == "delete" && Request.QueryString["token"] == GpsLocator.Security.SessionToken())
			{
				if(!GpsLocator.Security.HasAccess("Admin.App")) Response.Redirect("~/AccessDenied.aspx");
				GpsLocator.Data.App.UserDelete(int.Parse(Request.QueryString["id"]));
				Response.Redirect("Users.aspx");
			}
			
			if(Request.QueryString["id"] != null)
			{
				EditFormFill();
				rfvPassword.Enabled  = false;
				rfvPwdRetyped.Enabled = false;
				revPassword.Enabled = false;
			}
		}
		lError.Text = Request.Form["cbFunctions"];
    }
	
	// pokud je definovano UserID, da se ziskat i prirazeni
	private string RenderFunctions()
	{
		DataSet ds = GpsLocator.Data.App.Functions();
		DataTable dt = ds.Tables[0];
		List<string> fcList = new List<string>();
		if(Request.QueryString["id"] != null)
		{
			fcList = GpsLocator.Data.App.UserRights(int.Parse(Request.QueryString["id"]));
		}
		
		StringBuilder sb = new StringBuilder();
		sb.Append("<table cellpadding=\"0\" cellspacing=\"10\" border=\"0\" style=\"border: solid 1px #c0c0c0;\">");
		sb.Append("<tr valign=\"top\"><td class=\"tForm\" style=\"width:250px;\">");
		// Checkboxes are split into columns of rows/3+1 items. With 7 functions perCol is 3, so a
		// new cell opens before items 3 and 6, giving columns of 3, 3 and 1. Functions already
		// granted to the user are rendered checked.
		int perCol = ((dt.Rows.Count / 3) + 1);
		for(int i = 0; i < dt.Rows.Count; i++)
		{
			if(((i > 0)) && ((i % perCol )== 0)) sb.Append("</td><td class=\"tForm\" style=\"width:250px;\">");
			if(fcList.Contains(dt.Rows[i]["FunctionID"].ToString()))
			{
				sb.Append("<input type=\"checkbox\" checked=\"checked\" name=\"cbFunctions\" value=\""+ 
						dt.Rows[i]["FunctionID"].ToString()+"\" />" +
						dt.Rows[i]["FunctionID"].ToString()+ "<br />");
			}
			else
			{
				sb.Append("<input type=\"checkbox\" name=\"cbFunctions\" value=\""+ 
						dt.Rows[i]["FunctionID"].ToString()+"\" />" +
						dt.Rows[i]["FunctionID"].ToString()+ "<br />");
			}
		}
		sb.Append("</tr></table>");
		return sb.ToString();
	}
	
    protected void btnOK_Click(object sender, EventArgs e)
    {
		// Saving goes on only when the typed authorization code equals this fixed string exactly.
		if(tbCode.Text != "AUTHORIZATION_CODE_PLACEHOLDER")
		{
			lError.Text = "(!) Špatný autorizační kód!";
			return;
		}
		
		GpsLocator.Data.Objects.User user = new GpsLocator.Data.Objects.User();
		user.Login = tLogin.Text.Trim();
		user.Password = tPassword.Text;
		user.FirstName = tFirstName.Text.Trim();
		user.LastName = tLastName.Text.Trim();
		user.EmailAddr = tEmailAddr.Text.Trim();
		user.DefaultTabID = int.Parse(ddlTabs.SelectedValue);
		user.UserType = "A";
		user.UID = GpsLocator.Security.GetUID();		

		// With an id, the record under that id is updated; otherwise a new user is added. Either
		// way the user type is set to "A".
		if(Request.QueryString["id"] != null)
		{
			user.UserID = int.Parse(Request.QueryString["id"]);
			GpsLocator.Data.App.UserUpdate(user);
		}
		else
		{	
			GpsLocator.Data.App.UserAdd(user);
		}
		Response.Redirect("Default.aspx");
    }

	private void EditFormFill()
	{
		int userID = int.Parse(Request.QueryString["id"]);
		
		DataSet ds = GpsLocator.Data.App.UserDetail(userID);
		DataTable dt = ds.Tables[0];
		
		tLogin.Text = dt.Rows[0]["Login"].ToString();
		tFirstName.Text = dt.Rows[0]["FirstName"].ToString();
		tLastName.Text = dt.Rows[0]["LastName"].ToString();
		tEmailAddr.Text = dt.Rows[0]["Email"].ToString();
		ddlTabs.SelectedValue = dt.Rows[0]["DefaultTabID"].ToString();
	}
}

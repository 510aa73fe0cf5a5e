/*
 * Checks the "Admin.App.Users" permission, then sets the master page's section to "News".
 */
using System;

public partial class News_Polls : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!GpsLocator.Security.HasAccess("Admin.App.Users"))
        {
            Response.Redirect("~/AccessDenied.aspx");
        }

        ((App_Page)Page.Master).Section = "News";
    }
}

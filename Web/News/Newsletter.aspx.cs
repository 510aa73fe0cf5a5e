/*
 * Checks the "Admin.App.Users" permission before labelling the page with the "News" section.
 */
using System;

public partial class News_Newsletter : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!GpsLocator.Security.HasAccess("Admin.App.Users"))
        {
            // The redirect stops page processing, so the section is set only for permitted users.
            Response.Redirect("~/AccessDenied.aspx");
        }

        ((App_Page)Page.Master).Section = "News";
    }
}

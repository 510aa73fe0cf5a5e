/*
 * Sends users without the "Admin.App.Users" permission away, otherwise marks "News" as the master
 * page's section.
 */
using System;

public partial class News_Default : System.Web.UI.Page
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

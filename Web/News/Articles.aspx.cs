/*
 * Sends users without the articles permission away, otherwise marks "News" as the master page's
 * section.
 */
using System;

public partial class News_Articles : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!GpsLocator.Security.HasAccess("Admin.News.Articles"))
        {
            // This Redirect overload ends the response, so denied users never reach the section
            // assignment.
            Response.Redirect("~/AccessDenied.aspx");
        }

        ((App_Page)Page.Master).Section = "News";
    }
}

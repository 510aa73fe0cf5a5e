/*
 * Sends users without the Portal.Doc permission to the access-denied page, and otherwise sets the
 * master page's section.
 */
using System;
using System.Web.UI;

public partial class App_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Single-argument Response.Redirect ends the response, so denied users never reach the
        // section assignment.
        if (!GpsLocator.Security.HasAccess("Portal.Doc"))
            Response.Redirect("~/AccessDenied.aspx");

        ((App_Page)Page.Master).Section = "Dokumentace";
    }
}

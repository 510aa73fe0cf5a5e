/*
 * Code-behind for the stats page: every load, postbacks included, checks the "Admin.App.Users"
 * permission, redirects users without it, and otherwise marks the master page's Section as
 * "Stats".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GpsLocator;
using System.Data.SqlClient;

using Newtonsoft.Json;
using System.Data.Entity.SqlServer;
using System.Data.Entity;
using System.Linq.Expressions;

public partial class Stats_ArticleViews : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Security - Only Admins should access Admin module
        if (!GpsLocator.Security.HasAccess("Admin.App.Users"))
        {
            // The one-argument Redirect ends the response, so the Section assignment below runs
            // only for permitted users.
            Response.Redirect("~/AccessDenied.aspx");
        }

        // Add Section
        ((App_Page)Page.Master).Section = "Stats";

    }
}

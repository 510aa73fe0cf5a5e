/*
 * Restricts the statistics page to users with the Admin.App.Users right and redirects the rest to
 * AccessDenied.aspx. For allowed users, the master page is then told to mark Stats as the current
 * section.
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

public partial class Stats_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Security - Only Admins should access Admin module
        if (!GpsLocator.Security.HasAccess("Admin.App.Users"))
        {
            Response.Redirect("~/AccessDenied.aspx");
        }

        // Add Section
        ((App_Page)Page.Master).Section = "Stats";

    }
}

/*
 * Lists all function records in a paged grid, rebinding on every load and again when the page
 * changes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GpsLocator;
using GpsLocator.Data;

public partial class App_Functions : System.Web.UI.Page
{
    /// <summary>
    /// rowNumber is the 1-based number of the first row on the current page, e.g. page index 2 with
    /// page size 20 gives 41.
    /// </summary>
    protected int rowNumber;
    protected int rowCount;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!GpsLocator.Security.HasAccess("Admin.App.Functions"))
        {
            Response.Redirect("~/AccessDenied.aspx");
        }
        ((App_Page)this.Page.Master).Section = "Admin";

        // --- SEARCH EXECUTION ---
        this.Cmd_Search();
    }

    private void Cmd_Search()
    {
        DataSet ds = GpsLocator.Data.App.Functions();

        rowCount = ds.Tables[0].Rows.Count;
        rowNumber = (gvMain.PageIndex * this.gvMain.PageSize) + 1;

        gvMain.DataSource = ds.Tables[0];
        gvMain.DataBind();
    }

    /// <summary>
    /// Sets the index itself, cancels the grid's own handling and rebinds, so the grid and
    /// rowNumber follow the new page.
    /// </summary>
    protected void dg_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        this.gvMain.PageIndex = e.NewPageIndex;
        e.Cancel = true;
        this.Cmd_Search();
    }

    protected void btnNewFunction_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/App/Function.aspx");
    }
}

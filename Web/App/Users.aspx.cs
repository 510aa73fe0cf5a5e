/*
 * Lists users of type "A" in a paged grid. It rebinds on every load, on search click and on page
 * change, and shows a not-found message when the result is empty. On the first load the search box
 * is preset to "%".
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

public partial class App_Users : System.Web.UI.Page
{
    protected int rowCount;
    protected int rowNumber;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!GpsLocator.Security.HasAccess("Admin.App.Users"))
        {
            Response.Redirect("~/AccessDenied.aspx");
        }

        ((App_Page)this.Page.Master).Section = "Admin";

        if (!IsPostBack)
        {
            this.tName.Text = "%";
        }

        if (GpsLocator.Security.HasAccess("Admin.App.Users"))
        {
            this.tbLinks.Text = @"<a href=""UserEdit.aspx"">Nový uživatel</a> |";
        }

        // SEARCH EXECUTION ---
        this.Cmd_Search();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        this.Cmd_Search();
    }

    private void Cmd_Search()
    {
        DataTable dt = GpsLocator.Data.App.Users("A").Tables[0];
        rowCount = dt.Rows.Count;
        // rowNumber is the 1-based number of the first row shown, e.g. page index 1 with page size
        // 10 gives 11; it is reset to 0 when there are no rows.
        this.rowNumber = (this.dg.PageIndex * this.dg.PageSize) + 1;

        if (rowCount == 0) // NO DATA FOUND
        {
            this.rowNumber = 0;
            // The search text is HTML-encoded before it is placed in the message markup.
            this.lMsg.Text = @"<p class=""pMsg""><b>(!)</b> Hledanému textu <b>" + HttpUtility.HtmlEncode(tName.Text.Trim()) + "</b> neodpovídají žádné záznamy! Zkuste použít znak % pro fultextové vyhledávání.</p>";
            this.lMsg.Visible = true;
        }

        this.dg.DataSource = dt;
        this.dg.DataBind();
    }

    protected void dg_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Sets the page index, cancels the grid's default handling and rebinds through Cmd_Search,
        // so rowNumber matches the new page.
        this.dg.PageIndex = e.NewPageIndex;
        e.Cancel = true;
        this.Cmd_Search();
    }
}

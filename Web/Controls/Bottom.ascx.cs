/*
 * Renders a footer menu as a single HTML table row, written into the menu control's Text on page
 * load. Each row of the first table gets a column only if the current user may access it. That
 * column holds the linked tab title, followed by the linked names of the second-table rows that
 * share its TabID and that the user may also access. DataSource must be set before Page_Load,
 * because RenderTabs reads the tables the setter captures.
 */
using System;
using System.Data;
using System.Text;

public partial class Controls_Bottom : System.Web.UI.UserControl
{
    #region Members

    private DataTable dtTabs;
    private DataTable dtTabLinks;
    private DataSet ds;

    #endregion
    #region Properties

    /// <summary>
    /// Write-only. The DataSet needs at least two tables, since indices 0 and 1 are read without a
    /// check.
    /// </summary>
    public DataSet DataSource
    {
        set
        {
            ds = value;
            dtTabs = ds.Tables[0];
            dtTabLinks = ds.Tables[1];
        }
    }

    #endregion


    protected void Page_Load(object sender, EventArgs e)
    {
        menu.Text = RenderTabs();
    }

    private string RenderTabs()
    {
        StringBuilder sb = new StringBuilder();
        string script = Request.ServerVariables["SCRIPT_NAME"].ToLower();

        for (int i = 0; i < dtTabLinks.Rows.Count; i++) {
            if (script.IndexOf(dtTabLinks.Rows[i]["URL"].ToString().ToLower())  > -1 ) {
                int tabID = (int)dtTabLinks.Rows[i]["TabID"];
            }
        }
        sb.Append("<table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" style=\"text-align: left;\">\n");
        sb.Append("<tr><td>");

        // For each tab, the nested loop scans every link row, so links appear grouped under their
        // tab in link-table order.
        for (int i = 0; i < dtTabs.Rows.Count; i++) {
            if (GpsLocator.Security.HasAccess(dtTabs.Rows[i]["FunctionID"].ToString())) {
                sb.Append("</td><td class=\"tdBMenu\"><strong><a href=\"" + Server.HtmlEncode(ResolveClientUrl("~/") + dtTabs.Rows[i]["URL"].ToString()) + "\" class=\"aBBMenu\">"
                            + Server.HtmlEncode(dtTabs.Rows[i]["Title"].ToString()) + "</a></strong><br>");
                for (int j = 0; j < dtTabLinks.Rows.Count; j++) {
                    if ((int)dtTabs.Rows[i]["TabID"] == (int)dtTabLinks.Rows[j]["TabID"] && GpsLocator.Security.HasAccess(dtTabLinks.Rows[j]["FunctionID"].ToString())) {
                        sb.Append("<a href=\"" + Server.HtmlEncode(ResolveClientUrl("~/") + dtTabLinks.Rows[j]["URL"].ToString())
                                + "\" class=\"aBMenu\">" + Server.HtmlEncode(dtTabLinks.Rows[j]["Name"].ToString()) + "</a><br>"); 
                    }
                }
            }
        }
        sb.Append("</tr>");
        sb.Append("</table>");

        return (sb.ToString());
    }
}

/*
 * Builds the page header as a fixed-width HTML table: the logo, a row of section tabs, the session
 * user's name with a login or logout link, and then the links of the active tab. Section and
 * DataSource are set before Page_Load. RenderTabs picks the tab whose Section column equals the
 * section field and marks it selected. It then lists only that tab's permitted links, separated by
 * pipes. Tabs the user cannot access stay visible as disabled plain text instead of being hidden.
 */
using System;
using System.Data;
using System.Text;

public partial class Controls_Top : System.Web.UI.UserControl
{
    #region Members

    /// <summary>
    /// Stays empty when the session has no UserName, which leaves the name cell blank.
    /// </summary>
    private string userName = "";

    private DataTable dtTabs;
    private DataTable dtTabLinks;
    private DataSet ds;
    private string section;

    #endregion
    #region Properties

    public DataSet DataSource
    {
        set
        {
            ds = value;
            dtTabs = ds.Tables[0];
            dtTabLinks = ds.Tables[1];
        }
    }

    public string Section
    {
        set
        {
            section = value;
        }
    }
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserName"] != null) {
            userName = Session["UserName"].ToString();
        }
        menu.Text = RenderTabs();
    }

    private string RenderTabs()
    {
        StringBuilder sb = new StringBuilder();

        // Stays 0 when no row's Section matches. If several rows match, the last one wins because
        // the loop does not stop early. With 0, no tab is selected unless some tab has TabID 0.
        int tabID = 0;
        for (int i = 0; i < dtTabs.Rows.Count; i++) {
            if (section == dtTabs.Rows[i]["Section"].ToString()) {
                tabID = (int)dtTabs.Rows[i]["TabID"];
            }
        }
        
        sb.Append("<table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" width=\"920\" style=\"text-align: left;\">\n");
        sb.Append("<tr style=\"height:55px;vertical-align:top;\">\n");
        sb.Append("<td style=\"width:200px;\"><img src=\"" + ResolveClientUrl("~/") + "Images/GpsTrackerLogo.png\" width=\"171\" height=\"48\" alt=\"\" /></td>\n");
        sb.Append("<td style=\"width:500px;vertical-align:bottom;\">\n");
        sb.Append("<table cellpadding=\"0\" cellspacing=\"0\" border=\"0\">");
        sb.Append("<tr>");

        // Sekce
        for (int i = 0; i < dtTabs.Rows.Count; i++) {
            // The selected tab is checked first, so it is drawn as selected with an empty href
            // whether or not HasAccess would allow it.
            if (tabID == (int)dtTabs.Rows[i]["TabID"]) {
                sb.Append("<td class=\"tdTopTabSelected\" style=\"width:"
                    + dtTabs.Rows[i]["Width"].ToString() + "px;\"><a href=\"\" class=\"aTopTabSelected\">"
                    + Server.HtmlEncode(dtTabs.Rows[i]["Title"].ToString()) + "</a></td>");
            }
            else if (GpsLocator.Security.HasAccess(dtTabs.Rows[i]["FunctionID"].ToString())) {
                sb.Append("<td class=\"tdTopTab\" style=\"width:"
                    + dtTabs.Rows[i]["Width"].ToString() + "px;\"><a href=\"" + Server.HtmlEncode(ResolveClientUrl("~/") + dtTabs.Rows[i]["URL"].ToString()) + "\" class=\"aTopTab\">"
                    + Server.HtmlEncode(dtTabs.Rows[i]["Title"].ToString()) + "</a></td>");
            }
            else {
                sb.Append("<td class=\"tdTopTabDis\" style=\"width:"
                    + dtTabs.Rows[i]["Width"].ToString() + "px;\">"
                    + Server.HtmlEncode(dtTabs.Rows[i]["Title"].ToString()) + "</td>");
            }
        }
        sb.Append("</tr>");
        sb.Append("</table>");
        sb.Append("<td style=\"width:220px; text-align:right;vertical-align:middle;\">\n");
        sb.Append("<table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" class=\"tblUserName\">");
	    sb.Append("<tr>");
        sb.Append("<td><img src=\"" + ResolveClientUrl("~/") + "Images/User.gif\" width=\"16\" height=\"16\" alt=\"\" /></td>\n");
        sb.Append("<td>" + Server.HtmlEncode(userName) + "</td>");
	    sb.Append("</tr>");
	    sb.Append("</table>");
        // Both branches link to Logout.aspx, and only the link text differs. The choice is an
        // exact comparison with this literal, including its trailing space.
        if (userName == "nepřihlášen ") {
            sb.Append("[ <a href=\"" + ResolveClientUrl("~/") + "Logout.aspx\">Přihlásit</a> ]");
        }
        else {
            sb.Append("[ <a href=\"" + ResolveClientUrl("~/") + "Logout.aspx\">Odhlásit</a> ]");
        }
        sb.Append("</td>");
        sb.Append("</tr>");
        sb.Append("<tr><td colspan=\"3\" class=\"tdMenu\">&nbsp;&nbsp;&nbsp;");

        // Odkazy
        int linkCounter = 0;
        // linkCounter adds the separator before every link except the first. For example, three
        // permitted links render as A | B | C, and with none the cell holds only the leading
        // spaces.
        for (int j = 0; j < dtTabLinks.Rows.Count; j++) {
            if (tabID == (int)dtTabLinks.Rows[j]["TabID"] && GpsLocator.Security.HasAccess(dtTabLinks.Rows[j]["FunctionID"].ToString())) {
                if (linkCounter>0) {
                     sb.Append("&nbsp;&nbsp;|&nbsp;&nbsp;");
                }
                sb.Append("<a href=\"" + Server.HtmlEncode(ResolveClientUrl("~/") + dtTabLinks.Rows[j]["URL"].ToString())
                         + "\" class=\"aTMenu\">" + Server.HtmlEncode(dtTabLinks.Rows[j]["Name"].ToString()) + "</a>"); 
                linkCounter++;
            }
        }
         
        sb.Append("</td></tr>");
        sb.Append("</table>");

        return (sb.ToString());
    }
}

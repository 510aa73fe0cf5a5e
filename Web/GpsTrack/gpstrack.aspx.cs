/*
 * Builds the GPS tracking page: after an access check, it links to a map of the current position
 * and fills tracedata with the user's trace points, one per line.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;

public partial class App_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the response by default, so denied users never reach the code
        // below.
        if (!GpsLocator.Security.HasAccess("Portal.GpsTrack"))
            Response.Redirect("~/AccessDenied.aspx");

        ((App_Page)Page.Master).Section = "GpsTrack";

        string mapUrl = "http://maps.google.cz/maps?f=q&source=s_q&hl=cs&geocode=&q=";

        DataTable dtPosition = GpsConections.ActualPosition();

        string position;

        try
        {
            position = dtPosition.Rows[0]["Position"].ToString();
            // Spaces become '+' for the query string, e.g. "50.1 14.4" becomes "50.1+14.4".
            position = position.Replace(' ', '+');
            hlCurrentPosition.NavigateUrl = mapUrl + position;
        }
        catch
        {
            // An empty result lands here and leaves a link to nowhere.
            hlCurrentPosition.NavigateUrl = "#";
        }

        int intUserID = Convert.ToInt32(Session["UserID"].ToString());

        DataTable dt = GpsConections.GetTrace(intUserID, 0);

        try
        {
            string trace;

            foreach (DataRow dr in dt.Rows)
            {
                trace = dr["Position"].ToString();

                // Points are stored comma-separated, e.g. "50.1,14.4", each ending with a newline.
                trace = trace.Replace(' ', ',');

                tracedata.Value = tracedata.Value + trace + "\n";
            }
        }
        catch
        {
        }
    }
}

/*
 * Fills the examples map page from stored positions. The first position of ActualPosition becomes
 * a Google Maps search link, and each row of GetTrace is appended to tracedata as one line.
 */
using System;
using System.Data;
using System.Web.Profile;
using System.Web.SessionState;

public partial class App_Default : System.Web.UI.Page , IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        ((App_Page)(Page.Master)).Section = "Ukázky";

        String url = "http://maps.google.cz/maps?f=q&source=s_q&hl=cs&geocode=&q=";

        DataTable dtCurrentPosition = GpsConections.ActualPosition();
        string _currentPosition;

		try
		{
            _currentPosition = dtCurrentPosition.Rows[0]["Position"].ToString();
            // The query string cannot carry spaces, so a value like "50.1 14.4" becomes
            // "50.1+14.4".
            _currentPosition = _currentPosition.Replace(' ', '+');
            hlCurrentPosition.NavigateUrl = url + _currentPosition;
		}
		catch (Exception)
		{
			// An empty or missing table makes the indexing above throw, and the link then leads
			// nowhere.
			hlCurrentPosition.NavigateUrl = "#";
		}

        DataTable dtTrace = GpsConections.GetTrace(2, 0);

        try
        {
            foreach (DataRow dr in dtTrace.Rows)
            {
                string _position = dr["Position"].ToString();
                _position = _position.Replace(' ', ',');

                // Spaces turn into commas and each point ends with a newline, so "50.1 14.4" adds
                // "50.1,14.4\n". A failure stops the loop, and the points read so far are kept.
                tracedata.Value += _position + "\n";
            }
        }
        catch (Exception)
        {
        }
    }
}

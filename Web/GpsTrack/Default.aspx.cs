/*
 * Checks the Portal.GpsTrack right on each load, sending users without it to AccessDenied.aspx,
 * then marks GpsTrack as the master page's section.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class App_Default : Page
{
    #region Methods

    protected void Page_Load (object sender, EventArgs e)
    {
        if (!GpsLocator.Security.HasAccess ("Portal.GpsTrack")) Response.Redirect ("~/AccessDenied.aspx");
        ((App_Page)Page.Master).Section = "GpsTrack";
    }

    #endregion Methods
}

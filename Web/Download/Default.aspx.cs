namespace App.UI.Pages.Download {
    using System;
    using System.Web;
    using System.Web.Profile;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using GpsLocator;
    
    
    /// <summary>
    ///Default class.
    ///</summary>
    public partial class App_Default : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        /// <summary>
        /// The access check runs before the master page is touched. The master must be an App_Page,
        /// or the cast throws.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            if (!Security.HasAccess("Portal.Download")) {
                // Redirect(string) ends the response with a ThreadAbortException, so denied users
                // never reach the Section assignment below.
                Response.Redirect("~/AccessDenied.aspx");
            }
            ((App_Page)(Page.Master)).Section = "Download";
        }
    }
}

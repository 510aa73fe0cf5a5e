using System;
using System.Web;
using System.Web.UI;

public partial class App_Default : System.Web.UI.Page {
	protected void Page_Load(object sender, EventArgs e) {
		if (!GpsLocator.Security.HasAccess("Portal.Bug")) {
			// Response.Redirect(string) ends the response with a ThreadAbortException, so the
			// title setup below never runs for denied visitors.
			Response.Redirect("~/AccessDenied.aspx");
		}

		this.InitializeCulture();

		// Set the page title and description
		string h1 = "Report a problem";
		string title = h1;
		// Today's date uses the culture applied above, so its wording follows the visitor's
		// culture.
		string desc = title + " from " + Request.ServerVariables["SERVER_NAME"] + " on " + System.DateTime.Today.ToLongDateString();

		((App_Page)this.Page.Master).Title = title;
		((App_Page)this.Page.Master).Description = desc;
		((App_Page)this.Page.Master).H1 = h1;

		((App_Page)Page.Master).Section = "BUG Report";
	}

}

/*
 * Only holders of the Admin.Portal right may load the portal page; anyone else is redirected to
 * AccessDenied.aspx, and everyone else gets Portal set as the master page's section.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls; public partial class App_Default : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e) {
		// Access
		if (!GpsLocator.Security.HasAccess("Admin.Portal")) { 
			Response.Redirect("~/AccessDenied.aspx");
		} 
		
        // Set the section 
		App_Page page = (App_Page)this.Page.Master; 
		page.Section = "Portal"; 
	}
}

/*
 * Checks the Portal.Examples right and sets the master page's section. A user with the right is
 * then always redirected to Map.aspx, so this page renders nothing of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class App_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {  
        if ( !GpsLocator.Security.HasAccess("Portal.Examples") ) 
        {
            Response.Redirect("~/AccessDenied.aspx"); 
        }
        ((App_Page)Page.Master).Section = "Ukázky";
        
        Response.Redirect("Map.aspx");
    }
}

/*
 * Create/edit form for an admin user and the functions they may use. Each load renders one
 * checkbox per function, checked for rights the edited user holds. The first load fills the
 * default-tab list, handles a token-checked delete request and, for an existing user, fills the
 * form and disables the password validators. Saving requires at least one checked function, builds
 * a User of type "A" from the form, and adds or updates it depending on the id query value.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GpsLocator.Data;

public partial class App_UserEdit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!GpsLocator.Security.HasAccess("Admin.App"))
        {
            Response.Redirect("~/AccessDenied.aspx");
        }
        ((App_Page)this.Page.Master).Section = "Admin";

        lTitle.Text = "Nový uživatel";
        // The id query value switches the page between edit and create mode, changing both the
        // title and the button text.
        if (Request.QueryString["id"] != null)
        {
            lTitle.Text = "Úprava uživatele";
            btnOK.Text = "Uložit";
        }
        else
        {
            btnOK.Text = "Vložit";
        }

        // Rebuilt on each request, postbacks included, from the current function list and the
        // edited user's stored rights.
        htmlFunctions.Text = this.RenderFunctions();

        if (!IsPostBack)
        {
            ddlTabs.DataSource = GpsLocator.Data.App.Tabs("Menu").Tables[0];
            ddlTabs.DataTextField = "Section";
            ddlTabs.DataValueField = "TabID";
            ddlTabs.DataBind();

            // Smaze jen odkaz ze seznamu uzivatelu: nese token teto session
            if (Request.QueryString["action"] == "delete" && Request.QueryString["token"] == GpsLocator.Security.SessionToken())
            {
                // Redirect ends the response, so a just-deleted user's form is never filled.
                GpsLocator.Data.App.UserDelete(int.Parse(Request.QueryString["id"]));
                Response.Redirect("Users.aspx");
            }

            if (Request.QueryString["id"] != null)
            {
                this.EditFormFill();
                // Password fields are required only when creating a user; in edit mode these
                // validators are turned off.
                rfvPassword.Enabled = false;
                rfvPwdRetyped.Enabled = false;
                revPassword.Enabled = false;
            }
        }
        // The posted cbFunctions values are shown HTML-encoded in the error label on every load.
        lError.Text = HttpUtility.HtmlEncode(Request.Form["cbFunctions"]);
    }

    private string RenderFunctions()
    {
        DataSet dsFunctions = GpsLocator.Data.App.Functions();
        DataTable dtFunctions = dsFunctions.Tables[0];
        List<string> ListRights = new List<string>();

        if (Request.QueryString["id"] != null)
        {
            ListRights = GpsLocator.Data.App.UserRights(int.Parse(Request.QueryString["id"]));
        }

        StringBuilder htmlTabs = new StringBuilder();
        htmlTabs.Append(@"<table cellpadding=""0"" cellspacing=""10"" border=""0"" style=""border: solid 1px #c0c0c0;"">");
        htmlTabs.Append("<tr valign=\"top\"><td class=\"tForm\" style=\"width:250px;\">");
        // cols is the number of checkboxes per column: 10 functions give 10/3+1 = 4, so a new cell
        // starts at i = 4 and i = 8, giving columns of 4, 4 and 2.
        int cols = (dtFunctions.Rows.Count / 3) + 1;
        for (int i = 0; i < dtFunctions.Rows.Count; i++)
        {
            if ((i > 0) && (i % cols == 0))
            {
                htmlTabs.Append("</td><td class=\"tForm\" style=\"width:250px;\">");
            }

            // The encoded ID is used for output, while the raw ID is matched against the user's
            // rights.
            string functionId = HttpUtility.HtmlEncode(dtFunctions.Rows[i]["FunctionID"].ToString());
            if (ListRights.Contains(dtFunctions.Rows[i]["FunctionID"].ToString()))
            {
                htmlTabs.Append("<input type=\"checkbox\" checked=\"checked\" name=\"cbFunctions\" value=\"" + functionId + "\" />" + functionId + "<br />");
            }
            else
            {
                htmlTabs.Append("<input type=\"checkbox\" name=\"cbFunctions\" value=\"" + functionId + "\" />" + functionId + "<br />");
            }
        }

        htmlTabs.Append("</tr></table>");

        return htmlTabs.ToString();
    }

    protected void btnOK_Click(object sender, EventArgs e)
    {
        // Browsers post no value for unchecked boxes, so null here means no right was chosen.
        if (Request.Form["cbFunctions"] == null)
        {
            lError.Text = "(!) Nejsou zvolené žádné práva!";
            return;
        }

        GpsLocator.Data.Objects.User u = new GpsLocator.Data.Objects.User();

        u.Login = tLogin.Text.Trim();
        u.Password = tPassword.Text;
        u.FirstName = tFirstName.Text.Trim();
        u.LastName = tLastName.Text.Trim();
        u.EmailAddr = tEmailAddr.Text.Trim();
        u.DefaultTabID = int.Parse(ddlTabs.SelectedValue);
        // Several checked boxes arrive as one comma-joined string, e.g. "A,B".
        u.UserRights = Request.Form["cbFunctions"];
        u.UserType = "A";
        u.UID = GpsLocator.Security.GetUID();

        if (Request.QueryString["id"] != null)
        {
            u.UserID = int.Parse(Request.QueryString["id"]);

            GpsLocator.Data.App.UserUpdate(u);
        }
        else
        {
            GpsLocator.Data.App.UserAdd(u);
        }
        Response.Redirect("Users.aspx");
    }

    private void EditFormFill()
    {
        // Only the first row of the detail result is read; the password is not loaded, so the
        // password boxes stay empty.
        int uid = int.Parse(Request.QueryString["id"]);

        DataSet ds = GpsLocator.Data.App.UserDetail(uid);
        DataTable dt = ds.Tables[0];

        tLogin.Text = dt.Rows[0]["Login"].ToString();
        tFirstName.Text = dt.Rows[0]["FirstName"].ToString();
        tLastName.Text = dt.Rows[0]["LastName"].ToString();
        tEmailAddr.Text = dt.Rows[0]["Email"].ToString();
        ddlTabs.SelectedValue = dt.Rows[0]["DefaultTabID"].ToString();
    }
}

/*
 * Add/edit form for one function record. On first load it fills the category list from the "Menu"
 * tabs. If an ID query value is present, it loads that record into the controls, or returns to the
 * list when none is found. Saving checks name and URL together, defaults the sequence, inserts or
 * updates depending on whether ID is present, then goes back to the functions list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class App_Function : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!GpsLocator.Security.HasAccess("Admin.App.Function"))
        {
            Response.Redirect("~/AccessDenied.aspx");
        }
        ((App_Page)this.Page.Master).Section = "Admin";


        // Categories are added only on the first request, so a postback does not append the tab
        // list a second time.
        if (!IsPostBack)
        {
            DataSet dsTabs = GpsLocator.Data.App.Tabs("Menu");
            foreach (DataRow row in dsTabs.Tables[0].Rows)
            {
                ddlCategory.Items.Add(new ListItem(row["Title"].ToString(), row["tabID"].ToString()));
            }
        }

        if (Request.QueryString["ID"] != null && !IsPostBack)
        {
            // Edit form
            btnNewFunction.Visible = true;

            // A null row means no function has that ID; Redirect ends the response, so the field
            // filling below is skipped.
            DataRow row = GpsLocator.Data.App.Function(Request.QueryString["ID"]);

            if (row == null)
            {
                Response.Redirect("~/App/Functions.aspx");
            }
            else
            {
                this.tbFunctionID.Text = row["FunctionID"].ToString();
                this.tbName.Text = row["Name"].ToString();
                this.tbUrl.Text = row["URL"].ToString();
                this.tbDescription.Text = row["Description"].ToString();
                this.tbSequence.Text = row["Sequence"].ToString();

                // The current selection is cleared before the stored value is selected, because a
                // DropDownList with two selected items throws when rendered.
                this.ddlSection.Items.FindByValue(ddlSection.SelectedValue).Selected = false;
                this.ddlSection.Items.FindByValue(row["Section"].ToString()).Selected = true;

                // An empty TabID leaves the default category selected.
                if (row["TabID"].ToString() != string.Empty)
                {
                    this.ddlCategory.Items.FindByValue(ddlCategory.SelectedValue).Selected = false;
                    this.ddlCategory.Items.FindByValue(row["TabID"].ToString()).Selected = true;
                }

                // Active is stored as 1 or 0; any value other than "1" leaves the box unchecked.
                if (row["Active"].ToString() == "1")
                {
                    this.chbActive.Checked = true;
                }
                else
                {
                    this.chbActive.Checked = false;
                }
            }
        }
    }

    /// <summary>
    /// Creates a new Function
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnNewFunction_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/App/Function.aspx");
    }

    /// <summary>
    /// List form
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnList_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/App/Functions.aspx");
    }

    /// <summary>
    /// Saves the Function.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Validations
        if ((this.tbName.Text == string.Empty && this.tbUrl.Text != string.Empty) ||
            (this.tbName.Text != string.Empty && this.tbUrl.Text == string.Empty))
        {
            // Name and URL must both be filled or both be empty; e.g. name "Map" with an empty URL
            // shows the error and nothing is saved.
            this.lblError.Visible = true;
            return;
        }

        int iSequence;
        // An empty or non-numeric sequence, e.g. "abc", is saved as 1.
        if (!int.TryParse(this.tbSequence.Text, out iSequence))
        {
            iSequence = 1; // Default
        }

        int iActive;
        if (chbActive.Checked)
        {
            iActive = 1;
        }
        else
        {
            iActive = 0;
        }

        // With no ID query value the save is an insert; with one, the update receives both that ID
        // and the function ID typed in the text box.
        if (Request.QueryString["ID"] == null)
        {
            GpsLocator.Data.App.Function_Insert(tbFunctionID.Text, ddlSection.SelectedValue, tbDescription.Text, tbUrl.Text, tbName.Text, int.Parse(ddlCategory.SelectedValue), iSequence, iActive);
        }
        else
        {
            GpsLocator.Data.App.Function_Update(Request.QueryString["ID"], tbFunctionID.Text, ddlSection.SelectedValue, tbDescription.Text, tbUrl.Text, tbName.Text, int.Parse(ddlCategory.SelectedValue), iSequence, iActive);
        }

        Response.Redirect("~/App/Functions.aspx");
    }
}

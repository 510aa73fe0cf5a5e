namespace Telerik.Cms.Web.UI.Adapters
{
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.Adapters;
    
    /// <summary>
    /// The adapter makes the RadioButtonList render as un-ordered list with radio buttons and LABELs. 
    /// It switches Name attribute from CheckBoxID$CheckBoxIndex to CheckBoxID and uses ClientID_Index for ID.
    /// </summary>
    public class RadioButtonListAdapter : WebControlAdapter
    {
        #region Methods

        /// <summary>
        /// Renders the markup for the beginning of the custom RadioButtonList.
        /// </summary>
        /// <param name="writer">An HtmlTextWriter containing the output stream.</param>
        protected override void RenderBeginTag(System.Web.UI.HtmlTextWriter writer)
        {
            // The outer DIV carries the control's ClientID, so each input id below ("ClientID_0",
            // "ClientID_1", ...) extends it rather than colliding with it.
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Id, this.Control.ClientID);
            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Div);
            writer.Indent++; //we need to shift the "real" tags one tab in, so they appear nice and easy to be parsed.

            //apending custom css classname, if defined
            if (!string.IsNullOrEmpty(this.Control.CssClass))
            {
                // The CSS class goes on the UL, not the wrapping DIV; AddAttribute applies to the
                // next RenderBeginTag call only.
                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, this.Control.CssClass);
            }

            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Ul);
        }

        /// <summary>
        /// Renders the closing tag of the DIV and the UL.
        /// </summary>
        /// <param name="writer">An HtmlTextWriter containing the output stream.</param>
        protected override void RenderEndTag(System.Web.UI.HtmlTextWriter writer)
        {
            // Closes the UL first, then restores the indent before closing the DIV, mirroring the
            // order of RenderBeginTag.
            writer.RenderEndTag(); // </ul>
            writer.Indent--;
            writer.RenderEndTag(); // </div>
        }

        protected override void RenderContents(System.Web.UI.HtmlTextWriter writer)
        {
            RadioButtonList buttonsList = this.Control as RadioButtonList;
            if (buttonsList != null)
            {
                int index = 0;
                foreach (ListItem item in buttonsList.Items)
                {
                    //creating new ID for the input
                    string itemID = string.Format("{0}_{1}", buttonsList.ClientID, index);
                    writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Li);

                    // TextAlign.Right places the label after the input; any other value places it
                    // before.
                    if (buttonsList.TextAlign == TextAlign.Right)
                    {
                        RenderRadioButtonListInput(writer, buttonsList, item, itemID);
                        RenderRadioButtonListLabel(writer, item, itemID);
                    }
                    else
                    {
                        RenderRadioButtonListLabel(writer, item, itemID);
                        RenderRadioButtonListInput(writer, buttonsList, item, itemID);
                    }

                    writer.RenderEndTag(); // </li>

                    if (this.Page != null)
                    {
                        // Every item value is registered for event validation so that posting any
                        // listed value passes page validation; a value not in the list will fail.
                        this.Page.ClientScript.RegisterForEventValidation(buttonsList.UniqueID, item.Value);
                    }

                    // The index advances only once per item, keeping ids aligned with Items order.
                    index++;
                }

                if (this.Page != null)
                {
                    // The bare UniqueID registration also lets a postback carrying no value for
                    // this control validate.
                    this.Page.ClientScript.RegisterForEventValidation(buttonsList.UniqueID);
                }
            }
        }
        #endregion

        #region Additional

        private void RenderRadioButtonListInput(System.Web.UI.HtmlTextWriter writer, RadioButtonList buttonList, ListItem item, string itemID)
        {
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Id, itemID);
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Type, "radio");

            //for the checkbox we use the control unique ID (checkBoxList.CheckBoxes[index].UniqueID 
            //causes $ to print after the checkboxes' names, which is not desired in this case)
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Name, buttonList.UniqueID);
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Value, item.Value);

            if (item.Selected)
            {
                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Checked, "checked");
            }

            if (!buttonList.Enabled)
            {
                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Disabled, "disabled");
            }

            if (buttonList.AutoPostBack)
            {
                // AutoPostBack wires the postback to the list control itself, not to each item, so
                // the list raises its own change event.
                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Onclick,
                    this.Page.ClientScript.GetPostBackEventReference(this.Control, string.Empty));
            }

            //copying input attributes from CheckBoxList
            if (buttonList.HasAttributes)
            {
                // Every attribute of the list is repeated on each input, so an attribute such as
                // onclick set on the list appears once per radio button.
                foreach (string attName in buttonList.Attributes.Keys)
                {
                    writer.AddAttribute(attName, buttonList.Attributes[attName]);
                }
            }

            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        private void RenderRadioButtonListLabel(System.Web.UI.HtmlTextWriter writer, ListItem item, string itemID)
        {
            writer.AddAttribute("for", itemID);
            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Label);
            // Item text is written raw, so markup in the text is rendered as HTML.
            writer.Write(item.Text);
            writer.RenderEndTag();
        }
        #endregion
    }
}

using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// A label for a form field: renders a label element for the control whose ID is TargetID,
    /// with its Text and then its child controls (such as a help link). It is not a naming
    /// container, so the children keep the IDs their siblings look them up by.
    /// </summary>
    public class FieldLabel : WebControl
    {
        public FieldLabel()
            : base(HtmlTextWriterTag.Label)
        {
        }

        public string Text
        {
            get { return (string)this.ViewState["Text"] ?? string.Empty; }
            set { this.ViewState["Text"] = value; }
        }

        public string TargetID
        {
            get { return (string)this.ViewState["TargetID"] ?? string.Empty; }
            set { this.ViewState["TargetID"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (this.TargetID.Length > 0)
            {
                Control target = this.NamingContainer == null ? null : this.NamingContainer.FindControl(this.TargetID);
                writer.AddAttribute(HtmlTextWriterAttribute.For, target == null ? this.TargetID : target.ClientID);
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.WriteEncodedText(this.Text);
            base.RenderContents(writer);
        }
    }
}

using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// A panel that shows its child controls under a header with its Text; a click on the header
    /// opens and closes it. Collapsed (the default) renders it closed.
    /// </summary>
    public class DropDownPanel : WebControl
    {
        public DropDownPanel()
            : base(HtmlTextWriterTag.Div)
        {
        }

        public string Text
        {
            get { return (string)this.ViewState["Text"] ?? string.Empty; }
            set { this.ViewState["Text"] = value; }
        }

        public bool Collapsed
        {
            get { object value = this.ViewState["Collapsed"]; return value == null || (bool)value; }
            set { this.ViewState["Collapsed"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, string.IsNullOrEmpty(this.CssClass) ? "dropDownPanel" : this.CssClass);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string body = this.ClientID + "_body";
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "header");
            writer.AddAttribute(HtmlTextWriterAttribute.Onclick,
                "var b=document.getElementById('" + body + "');b.style.display=b.style.display=='none'?'':'none';return false;");
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.WriteEncodedText(this.Text);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Id, body);
            if (this.Collapsed)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            base.RenderContents(writer);
            writer.RenderEndTag();
        }
    }
}

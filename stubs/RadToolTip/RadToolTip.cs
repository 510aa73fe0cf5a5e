// Stand-in for the third-party tooltip control RadToolTip, which is outside code and can't be had
// here: it is not that control. It renders its Title and Text hidden beside the page, and a script
// that shows them under the target element on the chosen event.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum ToolTipShowEvent
    {
        OnMouseOver,
        OnClick
    }

    public enum ToolTipRelativeDisplay
    {
        Element
    }

    public enum ToolTipPosition
    {
        BottomLeft
    }

    public class RadToolTip : WebControl
    {
        /// <summary>The server ID of the target in this naming container, or its client ID when IsClientID.</summary>
        public string TargetControlID { get; set; }
        public bool IsClientID { get; set; }
        public ToolTipShowEvent ShowEvent { get; set; }
        public ToolTipRelativeDisplay RelativeTo { get; set; }
        public bool ManualClose { get; set; }
        public ToolTipPosition Position { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            Style["display"] = "none";
            Style["position"] = "absolute";
            // Its script finds the tip by ClientID, so a tip without an ID of its own renders the generated one.
            EnsureID();
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "RadToolTip");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(Title))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtTitle");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.WriteEncodedText(Title);
                writer.RenderEndTag();
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtContent");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.Write(Text);
            writer.RenderEndTag();
            if (ManualClose)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "this.parentNode.style.display='none';return false;");
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.Write("Close");
                writer.RenderEndTag();
            }
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
            base.RenderEndTag(writer);
            string target = TargetControlID;
            if (!IsClientID && NamingContainer != null)
            {
                Control control = NamingContainer.FindControl(TargetControlID);
                if (control != null) target = control.ClientID;
            }
            string show = ShowEvent == ToolTipShowEvent.OnClick ? "click" : "mouseover";
            writer.Write("<script type=\"text/javascript\">(function(){var t=document.getElementById('" + target
                + "'),tip=document.getElementById('" + ClientID + "');if(!t||!tip)return;"
                + "t.addEventListener('" + show + "',function(){tip.style.left=t.offsetLeft+'px';"
                + "tip.style.top=(t.offsetTop+t.offsetHeight)+'px';tip.style.display='block';});"
                + (ManualClose ? "" : "t.addEventListener('mouseout',function(){tip.style.display='none';});")
                + "})();</script>");
        }
    }
}

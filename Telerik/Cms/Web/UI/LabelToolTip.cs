using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;

namespace Telerik.Cms.Web.UI
{
	/// <summary>
	/// Encapsulates toolTip attribute that does not have native u.i for this type of control
	/// </summary>
	public class LabelToolTip : CompositeControl
	{
        FieldLabel lbl;
        bool labelMode = false;

        public LabelToolTip()
		{
            
		}


        /// <summary>
        /// Sets whether the help link is rendered inside a field label.
        /// </summary>
        public bool LabelMode
        {
            get
            {
                return labelMode;
            }
            set { labelMode = value; }
        }

        /// <summary>
        /// Gets or sets label text
        /// </summary>
        public string LabelText
        {
            get
            {
                string item = (string)ViewState["LabelText"];
                if (!string.IsNullOrEmpty(item))
                    return item;
                else return string.Empty;
            }
            set { ViewState["LabelText"] = value; }
        }

        /// <summary>
        /// Gets or sets targetID property for the label. The targetID is the targetControl to which the label 
        /// for working with forms
        /// </summary>
        public string LabelTargetID
        {
            get
            {
                string item = (string)ViewState["LabelTargetID"];
                if (!string.IsNullOrEmpty(item))
                    return item;
                else return string.Empty;
            }
            set { ViewState["LabelTargetID"] = value; }
        }

        #region Tooltip implementation

        /// <summary>
		/// Gets or sets tool tip text
		/// </summary>
		public string ToolTipText
		{
			get
			{
				string item = (string)ViewState["ToolTipText"];
				if (!string.IsNullOrEmpty(item))
					return item;
				else return string.Empty;
			}
			set { ViewState["ToolTipText"] = value; }
		}

		/// <summary>
		/// Gets or sets the tool tip title
		/// </summary>
		public string ToolTipTitle
		{
			get
			{
				string item = (string)ViewState["ToolTipTitle"];
				if (!string.IsNullOrEmpty(item))
					return item;
				else return string.Empty;
			}
			set { ViewState["ToolTipTitle"] = value; }
		}

		/// <summary>
		/// Gets or sets the alternate text, rendered as the title of the (?) link.
		/// </summary>
		public virtual string AlternateText
		{
			get
			{
				string item = (string)ViewState["AlternateText"];
				if (!string.IsNullOrEmpty(item))
					return item;
				else return string.Empty;
			}
			set { ViewState["AlternateText"] = value; }
		}

        /// <summary>
        /// Gets or sets cssClass property for the (?) button.
        /// </summary>
        public string HelpBoxCssClass
        {
            get
            {
                string item = (string)ViewState["HelpBoxCssClass"];
                if (!string.IsNullOrEmpty(item))
                    return item;
                else return string.Empty;
            }
            set { ViewState["HelpBoxCssClass"] = value; }
        }
		/// <summary>
		/// Gets or sets the width of the tool tip within which the tip text will wrap
		/// </summary>
		public Unit ToolTipWidth
		{
			get
			{
				// Unit.Parse of a null or empty string gives Unit.Empty, so an unset width falls
				// back to 200 pixels.
				Unit result = Unit.Parse((string)ViewState["ToolTipWidth"]);
				if (result != Unit.Empty) 
					return result;
				else 
					return Unit.Pixel(200);
			}
			// Stored as its string form so the getter can parse it back, for example "150px".
			set { ViewState["ToolTipWidth"] = value.ToString(); }
		}
		#endregion
      
		/// <summary>
		/// Left empty so no wrapping span is written; the label, link and tip render straight into
		/// the parent markup.
		/// </summary>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{			       
		}

		public override void RenderEndTag(HtmlTextWriter writer)
		{
			
		}

		/// <summary>
		/// Builds either a field label with the (?) link inside it, or the link alone, then a
		/// click-opened tip bound to that link.
		/// </summary>
		protected override void CreateChildControls()
		{
			// Clears any children from an earlier call so the label, link and tip are never added
			// twice.
			Controls.Clear();

            if (labelMode)
            {
                // Only created in label mode; the later lbl.Controls.Add relies on the same
                // labelMode check, so both checks must change together.
                lbl = new FieldLabel();
                lbl.ID = "helpLabel";
                lbl.TargetID = LabelTargetID;
                lbl.Text = LabelText;
                Controls.Add(lbl);


            }
			HtmlAnchor anchor = new HtmlAnchor();
			anchor.ID = "helpLink";
			anchor.InnerText = " (?) ";
            anchor.HRef = "#";
            // Returning false keeps the "#" link from scrolling the page or changing the URL when
            // clicked to open the tip.
            anchor.Attributes.Add("onclick", "return false;");
            anchor.Attributes.Add("class", HelpBoxCssClass);
            anchor.Attributes.Add("title", AlternateText);
            if (labelMode)
            {
                lbl.Controls.Add(anchor);
            }
            else
                Controls.Add(anchor);
			//tooltip functionality for the anchor control
			RadToolTip toolTip = new RadToolTip();
			// Uses the client ID and sets IsClientID, so the tip finds the anchor in the rendered
			// page wherever it is nested, even inside the label.
			toolTip.TargetControlID = anchor.ClientID;		
			toolTip.IsClientID = true;
            toolTip.ShowEvent = ToolTipShowEvent.OnClick;
			toolTip.RelativeTo = ToolTipRelativeDisplay.Element;
			// The tip stays open until the user closes it, instead of hiding when the mouse
			// leaves.
			toolTip.ManualClose = true;      
            toolTip.Position = ToolTipPosition.BottomLeft;
            toolTip.Width = this.ToolTipWidth;
            toolTip.Title = this.ToolTipTitle;
			toolTip.Text = this.ToolTipText;

			Controls.Add(toolTip);
		}
	}
}

/*
 * Renders a link that shows Text and a hidden div with the child controls. Clicking the link, or
 * the div itself, switches the div between shown and hidden through a small script function.
 * OnPreRender registers common.js and that function, and RenderContents writes both elements with
 * ids built from ClientID. The empty RenderBeginTag and RenderEndTag overrides drop the control's
 * own wrapper tag, so only these two elements reach the page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel ;

namespace Telerik.Cms.Web.UI
{
	[
		ParseChildren(false), 
		PersistChildren( true ),
		ToolboxData("<{0}:HelpBox runat=server></{0}:HelpBox>"), 
		DefaultProperty("Text")
	]
	public class HelpBox : WebControl
	{
		/// <summary>
		/// The function compares against "block", so the div's initial display:none turns into
		/// block on the first call and back to none on the next.
		/// </summary>
		private string script =
			"\r\nfunction toglehelpbox(helpBoxId) " + 
			"\r\n{" + 
			"\r\n\thelpbox = document.getElementById(helpBoxId);" + 
			"\r\n\thelpbox.style.display = (helpbox.style.display == \"block\" ) ? \"none\" : \"block\";" + 
			"\r\n}";
	
		#region Public Members

		[
			Category ("Appearance"),
				Localizable(true),
				DefaultValue(""),
				Bindable(true)
		]
		public string Text
		{
			get
			{
				String s = (String)ViewState["Text"];
				// Unset text shows "(?)" as the link content.
				return ((s == null) ? "(?)" : s);
			}
			set 
			{ 
					ViewState["Text"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the accessible text provided as an AlternateText attribute.
		/// </summary>
		/// <value>The text.</value>
		[
			Category("Appearance"),
				Bindable(true),
				DefaultValue(""),
				Localizable(true)
		]
		public virtual string AlternateText
		{
			get 
			{
				string text = (string)ViewState["AlternateText"];
				return ( (text == null) ? string.Empty : text );
			}
			set { ViewState["AlternateText"] = value ;}
		}

	
		#endregion Public Members

		public static string DefaultContent
		{
			get{
				return "<h5>To do:</h5> <p>Place help text here.</p>";
			}
		}
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
		}

		public override void RenderEndTag(HtmlTextWriter writer)
		{
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			Page.ClientScript.RegisterClientScriptResource(GetType(), "Telerik.Cms.Web.UI.Resources.common.js");
			// Registered under this type and the "HelpButton" key, so the function is emitted once
			// however many help boxes the page has.
			Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "HelpButton", script, true);
		}

        protected override void RenderContents(HtmlTextWriter output)
        {
            // Names the content div as ClientID plus "_cnt", for example "ctl00_Help1_cnt", which
            // matches the id set on the div below.
            string toglehelpbox = "toglehelpbox('" + ClientID + "_cnt')";

            output.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            output.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + toglehelpbox);
            output.AddAttribute(HtmlTextWriterAttribute.Title, AlternateText);
            if (!string.IsNullOrEmpty(CssClass))
            {
                output.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
            }
            // A tabindex of -1 keeps the link out of the keyboard tab order.
            output.AddAttribute(HtmlTextWriterAttribute.Tabindex, "-1");

            output.RenderBeginTag(HtmlTextWriterTag.A);
            output.Write(Text);
            output.RenderEndTag();

            output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            if (!string.IsNullOrEmpty(CssClass))
            {
                output.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
            }
            output.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_cnt");
            // Clicking the open box sets the script variable needToConfirm to false and then hides
            // the box again.
            output.AddAttribute(HtmlTextWriterAttribute.Onclick, "javascript:needToConfirm = false; " + toglehelpbox);

            output.RenderBeginTag(HtmlTextWriterTag.Div);
            foreach (Control child in Controls)
            {
                child.RenderControl(output);
            }
            output.RenderEndTag();

        }
	}
}

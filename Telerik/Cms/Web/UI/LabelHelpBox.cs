/*
 * Renders a label for a target form field, with a help link inside it and a hidden div of child
 * controls that the link shows and hides. RenderContents turns TargetID into a client id. That id
 * is used as the label's for attribute and as the second argument of the toggle function, so the
 * field's visibility changes along with the box. OnPreRender registers common.js and the
 * two-argument toggle function. The empty RenderBeginTag and RenderEndTag overrides drop the
 * control's own wrapper tag, leaving only the label and the div.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel ;

namespace Telerik.Cms.Web.UI
{
	[
		ToolboxData("<{0}:LabelHelpBox runat=server Width=\"125px\" Height=\"50px\"></{0}:LabelHelpBox>"),
		DefaultProperty("Text"), 
		PersistChildren( true ),
		ParseChildren(false), 
	]
	public class LabelHelpBox : WebControl, ITextControl
	{
		/// <summary>
		/// Starting from a visible field and a hidden box, one call shows the box and hides the
		/// field, and the next call reverses both; an empty formFieldId leaves the field alone.
		/// </summary>
		private string script =
			"\r\nfunction toglehelpbox(helpBoxId, formFieldId) " + 
			"\r\n{" + 
			"\r\n\thelpbox = document.getElementById(helpBoxId);" + 
			"\r\n\thelpbox.style.display = (helpbox.style.display == \"block\" ) ? \"none\" : \"block\";" +
		    "\r\n    if (formFieldId != ''){" + 
		    "\r\n        formField = document.getElementById(formFieldId);" + 
		    "\r\n        formField.style.visibility = (formField.style.visibility == \"hidden\") ? \"visible\" : \"hidden\";" + 
		    "\r\n    }" + 
			"\r\n}";
	
		#region Public Members
		
		/// <summary>
		/// Gets or sets the label text.
		/// </summary>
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
				// Stored under the "LabelText" key, not "Text".
				String s = (String)ViewState["LabelText"];
				if (s != null) return s; else return string.Empty;
			}
			set 
			{ 
					ViewState["LabelText"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the ID the target form field associated with this label.
		/// </summary>
		/// <value>The target ID.</value>
		[
			Category("Misc"),
				Localizable(true),
				DefaultValue(""),
				Bindable(true)
		]
		public string TargetID
		{
			get 
			{
				string text = (string)ViewState["TargetID"];
				return ( (text == null) ? string.Empty : text );
			}
			set { ViewState["TargetID"] = value ;}
		}

		/// <summary>
		/// Gets or sets the HelpText which triggers the display of the help box.
		/// </summary>
		/// <value>The help text.</value>
		[
			Category ("Appearance"),
				Bindable(true),
				DefaultValue(""),
				Localizable(true)
		]
		public string HelpText
		{
			get
			{
				String s = (String)ViewState["HelpText"];
				// Unset help text shows "(?)" as the link content.
				return ((s == null) ? "(?)" : s);
			}
			set 
			{ 
				ViewState["HelpText"] = value;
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

		public virtual string HelpBoxCssClass
		{
			get 
			{
				string result = (string)ViewState["HelpBoxCssClass"];
				// Unset gives an empty string, which is still written on the help div as an empty
				// class attribute.
				return (result != null) ? result : string.Empty ;
			}
			set { ViewState["HelpBoxCssClass"] = value; }
		}

		#endregion Public Members

		public static string DefaultContent
		{
			get{
				return "<h5>To do:</h5> <p>Place help text here.</p>";
			}
		}

		public override  void RenderBeginTag(HtmlTextWriter writer)
		{
		}
		
		public override void RenderEndTag(HtmlTextWriter writer)
		{
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender (e);
			Page.ClientScript.RegisterClientScriptResource(GetType(), "Telerik.Cms.Web.UI.Resources.common.js");
			Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "HelpButton", script, true);
		}

        protected override void RenderContents(HtmlTextWriter output)
        {
            // Attributes added here go on the label, because it is the next tag opened.
            if (!string.IsNullOrEmpty(CssClass))
            {
                output.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
            }

            string id = string.Empty;
            if (!string.IsNullOrEmpty(TargetID))
            {
                // TargetID may take the form "controlId:suffix", and the split keeps at most two
                // parts, so any later colons stay in the suffix. For example, "txtName:_input"
                // with a ClientID of "ctl00_txtName" for txtName gives "ctl00_txtName_input".
                string[] target = TargetID.Split(new char[] { ':' }, 2);
                Control targetControl = FindControl(target[0]);
                // If no control is found, id stays empty; the for attribute is still written, and
                // the toggle script leaves the field alone.
                if (targetControl != null)
                {
                    id = targetControl.ClientID;
                    if (target.Length > 1)
                    {
                        id += target[1];
                    }
                }
                output.AddAttribute(HtmlTextWriterAttribute.For, id);
            }

            output.RenderBeginTag(HtmlTextWriterTag.Label);
            output.Write(Text);
            output.Write("&nbsp;");

            // The return false stops the href "#" from navigating when the link is clicked.
            string toglehelpbox = "toglehelpbox('" + this.ClientID + "_cnt', '" + id + "'); return false;";

            output.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            output.AddAttribute(HtmlTextWriterAttribute.Href, "#");
            output.AddAttribute(HtmlTextWriterAttribute.Onclick, toglehelpbox);
            output.AddAttribute(HtmlTextWriterAttribute.Title, AlternateText);
            output.AddAttribute(HtmlTextWriterAttribute.Tabindex, "-1");
            output.RenderBeginTag(HtmlTextWriterTag.A);
            output.Write(HelpText);
            output.RenderEndTag();

            // Closes the label, so the help link sits inside it.
            output.RenderEndTag();

            output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            output.AddAttribute(HtmlTextWriterAttribute.Class, HelpBoxCssClass);
            output.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_cnt");
            // Clicking the div sets needToConfirm to false and then makes the same toggle call,
            // which hides the box and restores the field.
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

/*
 * Renders an absolutely positioned div that holds a title div and a div with the child controls,
 * and links that div to client-side dialog script. OnInit registers two embedded script resources.
 * AddAttributesToRender sets the outer div's id, class, visibility and size. RenderContents writes
 * the inner markup and then a startup script that passes the div's client id to DialogManager.
 * Text, TitleCssClass and Closed are kept in ViewState, so they survive postbacks.
 */
namespace Telerik.Cms.Web.UI
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.ComponentModel ;
	using System.Web;
	using System.Resources;

	[
		PersistChildren( true ),
		ToolboxData("<{0}:Dialog runat=server></{0}:Dialog>"),
		DefaultProperty("Text"),
		ParseChildren(false)
	]
	public class Dialog : WebControl
	{
		#region Public Members

		/// <summary>
		/// Gets or sets the title text of the dialog.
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
				// An unset value reads as an empty string, never null.
				String s = (String)ViewState["Text"];
				if (s != null) return s; else return string.Empty;
			}
			set 
			{ 
					ViewState["Text"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the CSS class applied to the dialog title.
		/// </summary>
		/// <value>The CSS class.</value>
        [DefaultValue("DialogTitle")]
        [Category("Appearance")]
        public virtual string TitleCssClass
		{
			get
			{
                string result = (string)ViewState["TitleCssClass"];
                // Falls back to "DialogTitle" only when nothing was set; an explicit empty string
                // is kept, because only null triggers the fallback.
                return (result != null) ? result : "DialogTitle";
			}
			set
			{
                ViewState["TitleCssClass"] = value;
			}
		}

        [Category("Appearance")]
        [Localizable(false)]
        [Bindable(true)]
        [DefaultValue("True")]
        public bool Closed
        {
            get
            {
                object closed = ViewState["Closed"];
                // Unset means closed, so a new dialog renders hidden until Closed is set to false.
                return closed == null || (bool)closed;
            }
            set
            {
                ViewState["Closed"] = value;
            }
        }

        public override string CssClass
        {
            get
            {
                // Both null and empty fall back to "Dialog", so the class attribute is never
                // empty.
                if (!string.IsNullOrEmpty(base.CssClass))
                {
                    return base.CssClass;
                }

                return "Dialog";
            }
            set
            {
                base.CssClass = value;
            }
        }
		#endregion 

		#region abstract implementation
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }
        #endregion

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Registration needs a page, so it is skipped when the control has none.
            if (Page != null)
            {
                // Add JS reference.                
                Page.ClientScript.RegisterClientScriptResource(typeof(Dialog), "Telerik.Cms.Web.UI.Resources.Dialog.js");
                // The resource is looked up through HelpBox's assembly, and a given type and
                // resource pair is emitted once per page, so another control that registers
                // common.js the same way does not duplicate it.
                Page.ClientScript.RegisterClientScriptResource(typeof(HelpBox), "Telerik.Cms.Web.UI.Resources.common.js");
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // The base attribute logic is not called, so only the attributes added here are
            // written on the outer div; Closed maps to display none or block.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, Closed ? "none" : "block");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");

            // Width and Height are written only when set; for example, a Width of 300px gives
            // width:300px.
            if (Width != Unit.Empty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            }

            if (Height != Unit.Empty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
            }
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            // The class must be added before RenderBeginTag, because the writer attaches pending
            // attributes to the next tag it opens.
            output.AddAttribute(HtmlTextWriterAttribute.Class, TitleCssClass);
            output.RenderBeginTag("div");
            output.Write(Text);
            output.RenderEndTag();

            output.RenderBeginTag("div");
            foreach (Control child in Controls)
            {
                child.RenderControl(output);
            }
            output.RenderEndTag();

            // Keyed on ClientID, so each dialog registers its own call once; the true flag wraps
            // it in script tags.
            Page.ClientScript.RegisterStartupScript(typeof(Dialog), this.ClientID, GetScript(), true);

        }

        private string GetScript()
        {
            // For a ClientID of "ctl00_Dlg" the result is
            // DialogManager.GetInstance().AddDialog(new DialogWindow('ctl00_Dlg')); between line
            // breaks.
            const string script =
            "\r\nDialogManager.GetInstance().AddDialog(new DialogWindow('{0}'));\r\n";

            return string.Format(script, this.ClientID);
        }
	}
}

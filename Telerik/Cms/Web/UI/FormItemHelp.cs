/*
 * Renders a help icon image and a hidden div that holds help text. An event attribute on the image
 * calls a script function named escape with the hidden div's id. ItemFireMode chooses whether
 * mouse-over, click or double-click triggers it, and OnPreRender adds a script tag for
 * telerik_help.js to the page. FormItemHelpDesigner gives design-time support: it turns on
 * template editing, exposes ItemTemplate as an editable template group, and builds the child
 * controls before design-time HTML is produced.
 */
namespace Telerik.Cms.Web.UI
{
	using System;
	using System.Web.UI.WebControls;
	using System.Web.UI ;
	using System.ComponentModel ;

	[
		DefaultProperty("Text"),
		ToolboxData("<{0}:FormItemHelp runat=server></{0}:FormItemHelp>")
	]
	public class FormItemHelp : CompositeControl
	{
		#region Private members

		/// <summary>
		/// Backing field for ItemTemplate, held in memory rather than ViewState.
		/// </summary>
		private ITemplate containerTemplate;

		#endregion 
		#region Public members

		[
			Bindable(true),
			Category("Appearance"),
			DefaultValue(""),
			Localizable(true),
		]
		public string Text
		{
			get
			{
				String s = (String)ViewState["Text"];
				if (s != null) return s; else return string.Empty;
			}
			set { ViewState["Text"] = value; }
		}

		/// <summary>
		/// Different events that launch help 
		/// </summary>
		public enum FireMode
		{
			OnMouseOver,
			OnClick,
			OnDoubleClick, 
			/// <summary>
			/// Default is an alias of OnMouseOver, which is also value 0, the value an unset field
			/// holds.
			/// </summary>
			Default = OnMouseOver
		}
		/// <summary>
		/// Kept in a plain field rather than ViewState, so it has to be set on every request, for
		/// example from markup.
		/// </summary>
		private FireMode _itemFireMode ;
		[
			Category("Appearance"),
			DefaultValue("??"),
			Localizable(false),
			Bindable(true)
		]
		public FormItemHelp.FireMode ItemFireMode
		{
			get { return _itemFireMode ; }
			set { _itemFireMode = value ; }
		}

		#endregion


		protected override void RenderContents(HtmlTextWriter output)
		{
			output.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			output.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
			output.AddAttribute(HtmlTextWriterAttribute.Src, Page.ClientScript.GetWebResourceUrl( GetType(), "Telerik.Cms.Web.UI.Resources.Images.Help.gif"));

			// Any value other than OnClick or OnDoubleClick, including Default, maps to
			// onMouseOver.
			string fireEvent = "onMouseOver";
			if (_itemFireMode == FireMode.OnClick)
			{
				fireEvent = "onClick"  ;
			}
			else if (_itemFireMode == FireMode.OnDoubleClick)
			{
				fireEvent = "onDblClick" ;
			}
			// The script call receives the id of the text div rendered below; for example, a
			// ClientID of "ctl00_Help1" gives 'txt_ctl00_Help1'.
			output.AddAttribute(fireEvent, "return escape('txt_" + ClientID + "')") ; 

			output.RenderBeginTag(HtmlTextWriterTag.Img);
			output.RenderEndTag();

			// This id must match the one passed in the image's event attribute; the "inv" class is
			// the only styling hook on the div.
			output.AddAttribute(HtmlTextWriterAttribute.Id, "txt_" + ClientID);
			output.AddAttribute(HtmlTextWriterAttribute.Class, "inv");
			output.RenderBeginTag(HtmlTextWriterTag.Div);
			output.Write(Text);
			output.RenderEndTag();
		}
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// Registered under one type and key, so several FormItemHelp controls on a page emit
			// the tag once; the string already contains its own script element, so no tags are
			// added around it.
			if (!Page.ClientScript.IsStartupScriptRegistered("FormItemHelp_ClientScript"))
			{
				Page.ClientScript.RegisterStartupScript(this.GetType(), "FormItemHelp_ClientScript", "<script type=\"text/javascript\" src=\"" + ResolveUrl("~/RadControls/UtilControls/telerik_help.js") + "\"></script>");
			}
		}

		#region Design Time

		/// <summary>
		/// Gets or sets the item template
		/// </summary>
		[ 
			Browsable(false), 
			PersistenceMode(PersistenceMode.InnerProperty) 
		]
		public virtual ITemplate ItemTemplate
		{
			get { return containerTemplate  ;	}
			set { containerTemplate  = value ;	}
		}

		internal void GetDesignTimeHtml()
		{
			// Builds the child controls so they exist before the designer renders.
			EnsureChildControls();
		}

		#region abstract implementation

		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}

		#endregion

		#endregion

	}

	#region FormItemDesigner

	/// <summary>
	/// Designer for the FormItemHelp control.
	/// </summary>
	public class FormItemHelpDesigner : System.Web.UI.Design.ControlDesigner
	{
		public FormItemHelpDesigner()
		{
		}

		#region Overrides

		/// <summary>
		/// Initializes the FormItemHelp designer with the specified component.
		/// </summary>
		/// <param name="component">The IComponent this designer is associated with.</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			// Turns on template editing so the designer can offer the templates from
			// TemplateGroups.
			this.SetViewFlags(System.Web.UI.Design.ViewFlags.TemplateEditing, true);
		}

		/// <summary>
		/// Gets the HTML markup that is used at design time to represent the server control at design time.
		/// </summary>
		/// <returns>The HTML markup that is used at design time to represent the server control.</returns>
		public override string GetDesignTimeHtml() 
		{ 
			FormItemHelp theControl = (FormItemHelp)Component;
			theControl.GetDesignTimeHtml();

			return base.GetDesignTimeHtml(); 
		}

		private System.Web.UI.Design.TemplateGroupCollection col;

		public override System.Web.UI.Design.TemplateGroupCollection TemplateGroups
		{
			get 
			{
				// The collection is built on first read and cached; later reads return the same
				// groups.
				if(col==null)
				{
					col = base.TemplateGroups;

					System.Web.UI.Design.TemplateGroup tempGroup;
					System.Web.UI.Design.TemplateDefinition tempDef;
					FormItemHelp theControl = (FormItemHelp)Component;

					tempGroup = new System.Web.UI.Design.TemplateGroup("ItemTemplate");

					// Binds the group to the control's ItemTemplate property; the final true
					// limits the template to server controls.
					tempDef = new System.Web.UI.Design.TemplateDefinition(this, "ItemTemplate", theControl, "ItemTemplate", true);
					tempGroup.AddTemplateDefinition(tempDef);

					col.Add(tempGroup);

				}
				return col;
			}
		}

		public override bool AllowResize
		{
			get
			{
				// Lets the control be resized on the design surface.
				return true;
			}
		}

		#endregion
	}

	#endregion

}

using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.ComponentModel;
using System.IO;

namespace Telerik.Cms.Web.UI
{
    public class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// Takes its text from the exception's Message and always uses Error mode; a null exception
        /// throws here.
        /// </summary>
        public MessageEventArgs(Exception innerException) : this(innerException.Message, innerException, MessageMode.Error) { }

        public MessageEventArgs(string message, MessageMode mode) : this(message, null, mode) { }

        public MessageEventArgs(string message, Exception innerException, MessageMode mode)
        {
            this.message = message;
            this.innerException = innerException;
            this.mode = mode;
        }

        public string Message
        {
            get { return this.message; }
        }

        public MessageMode Mode
        {
            get { return this.mode; }
        }

        public Exception InnerException
        {
            get { return this.innerException; }
        }

        string message;
        Exception innerException;
		MessageMode mode;
    }

    /// <summary>
    /// This is a control that dispalys a message. It has two states - error and success represented with different colors.
    /// The message can be added also with additional controls the user might need to preform some actions.
    /// </summary>
    [ToolboxData("<{0}:MessageControl runat=\"server\"></{0}:MessageControl>")]
    public class MessageControl : CompositeControl
    {
        private ITemplate itemTemplate;
        private string itemTemplatePath;
        private Container container;
        
        private MessageMode mode;

        #region Properties
        /// <summary>
		/// Gets or sets the mode of the message
		/// </summary>
		public MessageMode Mode
		{
			get
			{
				return mode;
			}
			set
			{
				mode = value;
			}
		}

        /// <summary>
        /// Gets or sets the message to be rendered in the control.
        /// </summary>
        public string Message
        {
            get
            {
                // The text lives in the template's "messageText" control, so children must exist
                // before it is read or written.
                this.EnsureChildControls();
                return this.container.Message.Text;
            }
            set
            {
                this.EnsureChildControls();
                this.container.Message.Text = value;
            }
        }

		/// <summary>
        /// Gets or sets the item template path.
        /// </summary>
        /// <value>The item template path.</value>
        public string ItemTemplatePath
        {
            get
            {
                return this.itemTemplatePath;
            }
            set
            {
                this.itemTemplatePath = value;
            }
        }

        /// <summary>
        /// Gets or sets the custom content template of the rows of the control.
        /// </summary>
        [
        TemplateContainer(typeof(MessageControl), BindingDirection.TwoWay),
        Browsable(false),
        DefaultValue(null),
        PersistenceMode(PersistenceMode.InnerProperty)
        ]
        public ITemplate ItemTemplate
        {
            get { return itemTemplate; }
            set { itemTemplate = value; }
        }

        /// <summary>
        /// Gets the additional controls collection that will be rendered as a part of the message. 
        /// Use it to populate the message with additional controls
        /// </summary>
        /// <value>The additional controls collection.</value>
        public ControlCollection AdditionalControls
        {
            get
            {
                this.EnsureChildControls();

                // The holder is optional in a template, so this fails only when a caller asks for
                // extra controls and the template has none.
                if (this.container.ControlsHolder == null)
                    throw new HttpException(string.Format(Resources.Messages.RequiredControlNotFound, this.GetType().FullName, typeof(PlaceHolder).FullName, "controlsHolder"));

                return this.container.ControlsHolder.Controls;
            }
        }
        #endregion

        #region Overridings
        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            
            // If user defined css class is provided that will be used, else the control will use 
            // it's predefined ones for success and error state.
            if (string.IsNullOrEmpty(this.CssClass))
            {
                switch (this.Mode)
                {
                    case MessageMode.Success:
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, "success");
                        writer.AddAttribute(HtmlTextWriterAttribute.Style, "background: #334321");
                        break;
                    case MessageMode.Error:
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, "error");
                        writer.AddAttribute(HtmlTextWriterAttribute.Style, "background: #770000");
                        break;
                    // Any other mode gets neither a class nor a background colour.
                    default:                        
                        break;
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Shows the control again on every load, because PreRender may have hidden it on an
            // earlier request.
            this.Visible = true;

        }

		protected override void CreateChildControls()
		{
			container = new Container(this);

            //The user may supply his own template to render the message.
            //If the template is not specified, the control tries to load it
            //from the file given by the ItemTemplatePath property.
            //If that fails, the control uses its default template.
            if (itemTemplate == null && this.Page != null)
            {
                
                // A null or empty ItemTemplatePath is not checked here before mapping, so a path
                // should be set whenever no inline template is given.
                if (File.Exists(this.Page.MapPath(this.ItemTemplatePath)))
                {
                    itemTemplate = this.Page.LoadTemplate(this.ItemTemplatePath);
                }
                else
                {
                    // The default template holds only the "messageText" label, so
                    // AdditionalControls throws when it is used.
                    itemTemplate = new DefaultTemplate();
                }
            }
            // Without a page no template file can be loaded, so the default template is used.
            if (itemTemplate == null)
            {
                itemTemplate = new DefaultTemplate();
            }

            //This instantiates the template into the item
            //This will always use the ItemTemplate unless it is null in which case
            //the template will be loaded as specified in the defined rules
            itemTemplate.InstantiateIn(container);
          
            this.Controls.Add(container);
		}

        protected override void OnPreRender(EventArgs e)
        {
            //Register client scripts.
            base.OnPreRender(e);

            // An empty message hides the whole control, so nothing renders and no fade script is
            // added.
            if (string.IsNullOrEmpty(this.Message))
            {
                this.Visible = false;
            }

            this.Page.ClientScript.RegisterClientScriptResource(this.GetType(), "Telerik.Cms.Web.UI.Resources.Library.sitefinity.js");
            this.Page.ClientScript.RegisterClientScriptResource(this.GetType(), "Telerik.Cms.Web.UI.Resources.Library.colorLibrary.js");
            this.Page.ClientScript.RegisterClientScriptResource(this.GetType(), "Telerik.Cms.Web.UI.Resources.fadeFromYellow.js");

            // Only one fade block is added per page, so only the first visible message control
            // fades, using its own ID and mode.
            if (!this.Page.ClientScript.IsClientScriptBlockRegistered("FadeMessage") && this.Visible)
            {
                // With a mode other than Success or Error, endColor stays empty and the script
                // gets a call with nothing after the ID.
                string endColor = string.Empty;
                switch (this.Mode)
                {
                    case MessageMode.Success:
                        // RGB values that go straight into the FadeFromYellow call, for example
                        // FadeFromYellow('ctl00_msg', 132, 172, 87).
                        endColor = "132, 172, 87";
                        break;
                    case MessageMode.Error:
                        endColor = "255, 0, 0";
                        break;
                }
                
                this.Page.ClientScript.RegisterClientScriptBlock(
                    this.GetType(), 
                    "FadeMessage",
                    "\r\n" +
                    "if (window.attachEvent)\r\n" +
                    "\twindow.attachEvent('onload', fade);\r\n" +
                    "else if (window.addEventListener)\r\n" +
                    "\twindow.addEventListener('load', fade, false);\r\n" +
                    "else\r\n" +
                    "\twindow.onload = fade;\r\n" +
                    "\r\n" +
                    "\t\t\t\t\t\t\t\t\t  \r\n" +
                    "function fade()\r\n" +
                    "{\r\n" +
                    "\tsetTimeout(\"FadeFromYellow('" + this.ClientID + "', " + endColor + ")\", 750);\r\n" +
                    "}", true);
            }
        }
        #endregion

        #region Inner Classes
        private class DefaultTemplate : ITemplate
        {
            /// <summary>
            /// When implemented by a class, defines the
            /// <see cref="T:System.Web.UI.Control"></see> object that child controls and
            /// templates belong to. These child controls are in turn defined within an inline
            /// template.
            /// </summary>
            /// <param name="container">The <see cref="T:System.Web.UI.Control"></see> object to
            /// contain the instances of controls from the inline template.</param>
            public void InstantiateIn(Control container)
            {                
                Label messageLabel = new Label();
                messageLabel.ID = "messageText";
                container.Controls.Add(messageLabel);
            }
        }

        private class Container : GenericContainer<MessageControl>
        {
            public Container(MessageControl owner)
                : base(owner)
            { }

            public ITextControl Message
            {
                get
                {
                    // The lookup is cached after the first hit; it finds by ID and requires
                    // ITextControl, so a custom template may use a Label, a Literal or similar.
                    if (this.message == null)
                        this.message = (ITextControl)this.FindControl(typeof(ITextControl), "messageText", true);

                    return this.message;
                }
            }

            public PlaceHolder ControlsHolder
            {
                get
                {
                    if (this.controlsHolder == null)
                        this.controlsHolder = FindOptionalControl<PlaceHolder>("controlsHolder");

                    return this.controlsHolder;
                }
            }

            private ITextControl message;
            private PlaceHolder controlsHolder;
        }
        #endregion
    }
}

/*
 * Builds the design-time editing surface for a SpamProtector control, so captcha and bot-discovery
 * settings can be edited and the captcha image previewed. CreateChildControls instantiates a
 * template into a fresh Container. The template comes from the ItemTemplate property, else the
 * file at ItemTemplatePath, else an empty fallback. It then copies the designed control's current
 * values into the template's fields and hooks their change events. Each change event is routed
 * back through UpdateProperty to the designed control. On every pre-render a new CaptchaImage is
 * built from the control's settings, stored in the application cache under its UniqueId, and the
 * Image field is pointed at a URL carrying that same id.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Framework.Web.Design;
using Telerik.Cms.Web.UI;
using Telerik.Web.UI.SpamProtection.Captcha;

namespace Telerik.Web.UI.SpamProtection.Design
{
    public class SpamProtectorControlDesigner : ControlDesigner
    {
        /// <summary>
        /// Recreated on each CreateChildControls call, which also discards its cached control
        /// lookups. OnPreRender and the change handlers read controls through whichever instance
        /// was built last.
        /// </summary>
        private Container container;
        /// <summary>
        /// Assigned only when DesignedControl is non-null. While it stays null, OnPreRender builds
        /// no preview.
        /// </summary>
        private SpamProtector component;
        private PropertyDescriptorCollection properties;

        #region Public properties

        /// <summary>
        /// Kept across CreateChildControls calls. Once it is set here or loaded from a file, the
        /// template path is not checked again.
        /// </summary>
        private ITemplate itemTemplate;
        /// <summary>Template used for items in the list.</summary>
        public ITemplate ItemTemplate
        {
            get { return itemTemplate; }
            set { itemTemplate = value; }
        }

        /// <summary>Gets or sets the path to the control template used when the administrator opens the control designer. Default value is ~/Sitefinity/Admin/ControlTemplates/Forms/FormSpamProtectorControlDesigner.ascx.</summary>
        public string ItemTemplatePath
        {
            get
            {
                // A missing or empty ViewState entry falls back to the default path below, so
                // assigning null or "" restores the default.
                string templatePath = (string)this.ViewState["ItemTemplatePath"];

                if (!String.IsNullOrEmpty(templatePath))
                {
                    return templatePath;
                }
                else
                {
                    return "~/Sitefinity/Admin/ControlTemplates/Forms/FormSpamProtectorControlDesigner.ascx";
                }
            }
            set
            {
                this.ViewState["ItemTemplatePath"] = value;
            }
        }

        #endregion

        #region Overriden methods

        /// <summary>Instructs the designer not to display the outer tags of the control.</summary>
        public override void RenderBeginTag(HtmlTextWriter writer) { }
        /// <summary>Instructs the designer not to display the outer tags of the control.</summary>
        public override void RenderEndTag(HtmlTextWriter writer) { }

        protected override void CreateChildControls()
        {
            // Clearing first means a repeated call replaces the earlier container instead of
            // adding a second one beside it.
            this.Controls.Clear();

            //Create an instance of the designer container template
            container = new Container(this);

            //Try to use custom template property.
            if(this.itemTemplate == null && this.Page != null)
            {
                // When ItemTemplate was assigned beforehand, the file lookup is skipped entirely.
                string templatePath = this.ItemTemplatePath;
                // MapPath turns the virtual path into a physical one. If no file exists there, the
                // empty fallback template is used, and the binding and preview steps are then
                // skipped.
                if (File.Exists(this.Page.MapPath(templatePath)))
                {
                    this.itemTemplate = this.Page.LoadTemplate(templatePath);
                }
                else
                {
                    this.itemTemplate = new DefaultItemTemplate();
                }
            }

            //Apply the ITemplate to the control designer only at run time.
            this.itemTemplate.InstantiateIn(container);
            
            if (DesignedControl != null)
            {
                // The cast throws InvalidCastException when the designed control is not a
                // SpamProtector.
                this.component = (SpamProtector)DesignedControl;
                this.properties = TypeDescriptor.GetProperties(this.component);

                // Both binding steps look up their fields through the container, so the template
                // must already be instantiated into it above; the empty fallback template has none.
                if (!(this.itemTemplate is DefaultItemTemplate))
                {
                    CreateCaptchaControls();
                    CreateAutoBotDiscoveryChildControls();
                }
            }

            //Add the template container to the control designer's instance.
            this.Controls.Add(container);
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// Passes straight through to the base implementation. The change handlers call this to
        /// push a child control's value into the designed control.
        /// </summary>
        public override void UpdateProperty(object ctrl, object component)
        {
            base.UpdateProperty(ctrl, component);
        }

        /// <summary>
        /// Runs after postback change events have updated the designed control, so the preview
        /// reflects the latest edits.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // A fresh preview is built from the control's current values on every render, so edits
            // made through the child controls show up in the next image. Without a designed
            // control, or with the empty fallback template, there is nothing to preview.
            if (this.component != null && !(this.itemTemplate is DefaultItemTemplate))
            {
                // A new image object is built on each render, and each one gets its own cache
                // entry and URL.
                CaptchaImage ci = this.CreateCaptchaImage(this.component);
                // The entry must be cached before the URL is handed out, because the URL refers to
                // the image only by its UniqueId key.
                this.CacheCaptcha(ci);
                // The template must contain an Image with id CaptchaImage, or this property
                // returns null.
                this.container.CaptchaImage.ImageUrl = this.GetCaptchaImageUrl(ci);
            }
        }

        #endregion

        #region Child controls

        /// <summary>Represents a custom template container for design time. Includes all design time child controls.</summary>
        private class Container : Telerik.Cms.Web.UI.GenericContainer<SpamProtectorControlDesigner>
        {
            #region Constructors

            /// <summary>Initializes a new instance of the Container class.</summary>
            /// <param name="owner">The designer that owns this container.</param>
            public Container(SpamProtectorControlDesigner owner)
                : base(owner, true)
            {
            }

            #endregion

            #region Controls

            /// <summary>
            /// Each property below looks up its control by type and id on first use and stores the
            /// result. Only a non-null result is stored, so a failed lookup is retried on every
            /// access.
            /// </summary>
            private System.Web.UI.HtmlControls.HtmlGenericControl captchaListItem;
            public System.Web.UI.HtmlControls.HtmlGenericControl CaptchaListItem
            {
                get
                {
                    if (this.captchaListItem == null)
                    {
                        this.captchaListItem = (System.Web.UI.HtmlControls.HtmlGenericControl)this.FindControl(typeof(System.Web.UI.HtmlControls.HtmlGenericControl), "CaptchaListItem", true);
                    }
                    return this.captchaListItem;
                }
            }

            private System.Web.UI.WebControls.IButtonControl captchaRefreshButton;
            public System.Web.UI.WebControls.IButtonControl CaptchaRefreshButton
            {
                get
                {
                    if (this.captchaRefreshButton == null)
                    {
                        this.captchaRefreshButton = (System.Web.UI.WebControls.IButtonControl)this.FindControl(typeof(System.Web.UI.WebControls.IButtonControl), "CaptchaRefreshButton", true);
                    }
                    return this.captchaRefreshButton;
                }
            }

            private System.Web.UI.WebControls.Image captchaImage;
            public System.Web.UI.WebControls.Image CaptchaImage
            {
                get
                {
                    if (this.captchaImage == null)
                    {
                        this.captchaImage = (System.Web.UI.WebControls.Image)this.FindControl(typeof(System.Web.UI.WebControls.Image), "CaptchaImage", true);
                    }
                    return this.captchaImage;
                }
            }

            private System.Web.UI.ICheckBoxControl captchaEnabled;
            public System.Web.UI.ICheckBoxControl CaptchaEnabled
            {
                get
                {
                    if (this.captchaEnabled == null)
                    {
                        // The template's checkbox id is EnableCaptcha, which differs from the
                        // property name.
                        this.captchaEnabled = (System.Web.UI.ICheckBoxControl)this.FindControl(typeof(System.Web.UI.ICheckBoxControl), "EnableCaptcha", true);
                    }
                    return this.captchaEnabled;
                }
            }

            private System.Web.UI.IEditableTextControl captchaImageHeight;
            public System.Web.UI.IEditableTextControl CaptchaImageHeight
            {
                get
                {
                    if (this.captchaImageHeight == null)
                    {
                        this.captchaImageHeight = (System.Web.UI.IEditableTextControl)this.FindControl(typeof(System.Web.UI.IEditableTextControl), "CaptchaImageHeight", true);
                    }
                    return this.captchaImageHeight;
                }
            }

            private System.Web.UI.IEditableTextControl captchaImageWidth;
            public System.Web.UI.IEditableTextControl CaptchaImageWidth
            {
                get
                {
                    if (this.captchaImageWidth == null)
                    {
                        this.captchaImageWidth = (System.Web.UI.IEditableTextControl)this.FindControl(typeof(System.Web.UI.IEditableTextControl), "CaptchaImageWidth", true);
                    }
                    return this.captchaImageWidth;
                }
            }

            private System.Web.UI.IEditableTextControl captchaMaxTimeout;
            public System.Web.UI.IEditableTextControl CaptchaMaxTimeout
            {
                get
                {
                    if (this.captchaMaxTimeout == null)
                    {
                        this.captchaMaxTimeout = (System.Web.UI.IEditableTextControl)this.FindControl(typeof(System.Web.UI.IEditableTextControl), "CaptchaMaxTimeout", true);
                    }
                    return this.captchaMaxTimeout;
                }
            }

            private System.Web.UI.WebControls.DropDownList captchaLength;
            public System.Web.UI.WebControls.DropDownList CaptchaLength
            {
                get
                {
                    if (this.captchaLength == null)
                    {
                        this.captchaLength = (System.Web.UI.WebControls.DropDownList)this.FindControl(typeof(System.Web.UI.WebControls.DropDownList), "CaptchaLength", true);
                    }
                    return this.captchaLength;
                }
            }

            private System.Web.UI.WebControls.DropDownList captchaFont;
            /// <summary>
            /// The property name and the template id agree here. The neighbouring CaptchaFont
            /// property instead looks for the id CaptchaFontFamilyName.
            /// </summary>
            public System.Web.UI.WebControls.DropDownList CaptchaPossibleChars
            {
                get
                {
                    if (this.captchaPossibleChars == null)
                    {
                        this.captchaPossibleChars = (System.Web.UI.WebControls.DropDownList)this.FindControl(typeof(System.Web.UI.WebControls.DropDownList), "CaptchaPossibleChars", true);
                    }
                    return this.captchaPossibleChars;
                }
            }

            private System.Web.UI.WebControls.DropDownList captchaPossibleChars;
            public System.Web.UI.WebControls.DropDownList CaptchaFont
            {
                get
                {
                    if (this.captchaFont == null)
                    {
                        this.captchaFont = (System.Web.UI.WebControls.DropDownList)this.FindControl(typeof(System.Web.UI.WebControls.DropDownList), "CaptchaFontFamilyName", true);
                    }
                    return this.captchaFont;
                }
            }

            private System.Web.UI.WebControls.DropDownList captchaFontWarping;
            public System.Web.UI.WebControls.DropDownList CaptchaFontWarp
            {
                get
                {
                    if (this.captchaFontWarping == null)
                    {
                        this.captchaFontWarping = (System.Web.UI.WebControls.DropDownList)this.FindControl(typeof(System.Web.UI.WebControls.DropDownList), "CaptchaFontWarp", true);
                    }
                    return this.captchaFontWarping;
                }
            }

            private System.Web.UI.WebControls.DropDownList captchaBackgroundNoise;
            public System.Web.UI.WebControls.DropDownList CaptchaBackgroundNoise
            {
                get
                {
                    if (this.captchaBackgroundNoise == null)
                    {
                        this.captchaBackgroundNoise = (System.Web.UI.WebControls.DropDownList)this.FindControl(typeof(System.Web.UI.WebControls.DropDownList), "CaptchaBackgroundNoise", true);
                    }
                    return this.captchaBackgroundNoise;
                }
            }

            private System.Web.UI.WebControls.DropDownList captchaLineNoise;
            public System.Web.UI.WebControls.DropDownList CaptchaLineNoise
            {
                get
                {
                    if (this.captchaLineNoise == null)
                    {
                        this.captchaLineNoise = (System.Web.UI.WebControls.DropDownList)this.FindControl(typeof(System.Web.UI.WebControls.DropDownList), "CaptchaLineNoise", true);
                    }
                    return this.captchaLineNoise;
                }
            }

            private System.Web.UI.ICheckBoxControl autoBotDiscoveryEnabled;
            public System.Web.UI.ICheckBoxControl AutoBotDiscoveryEnabled
            {
                get
                {
                    if (this.autoBotDiscoveryEnabled == null)
                    {
                        // The template id is EnableAutoDiscovery.
                        this.autoBotDiscoveryEnabled = (System.Web.UI.ICheckBoxControl)this.FindControl(typeof(System.Web.UI.ICheckBoxControl), "EnableAutoDiscovery", true);
                    }
                    return this.autoBotDiscoveryEnabled;
                }
            }

            private System.Web.UI.ICheckBoxControl minTimeoutEnabled;
            public System.Web.UI.ICheckBoxControl MinTimeoutEnabled
            {
                get
                {
                    if (this.minTimeoutEnabled == null)
                    {
                        this.minTimeoutEnabled = (System.Web.UI.ICheckBoxControl)this.FindControl(typeof(System.Web.UI.ICheckBoxControl), "EnableMinTimeout", true);
                    }
                    return this.minTimeoutEnabled;
                }
            }

            private System.Web.UI.IEditableTextControl minTimeout;
            public System.Web.UI.IEditableTextControl MinTimeout
            {
                get
                {
                    if (this.minTimeout == null)
                    {
                        this.minTimeout = (System.Web.UI.IEditableTextControl)this.FindControl(typeof(System.Web.UI.IEditableTextControl), "MinTimeout", true);
                    }
                    return this.minTimeout;
                }
            }

            private System.Web.UI.ICheckBoxControl hiddenTextBoxEnabled;
            public System.Web.UI.ICheckBoxControl HiddenTextBoxEnabled
            {
                get
                {
                    if (this.hiddenTextBoxEnabled == null)
                    {
                        this.hiddenTextBoxEnabled = (System.Web.UI.ICheckBoxControl)this.FindControl(typeof(System.Web.UI.ICheckBoxControl), "EnableHiddenTextBox", true);
                    }
                    return this.hiddenTextBoxEnabled;
                }
            }

            private System.Web.UI.IEditableTextControl hiddenTextBoxMessage;
            public System.Web.UI.IEditableTextControl HiddenTextBoxMessage
            {
                get
                {
                    if (this.hiddenTextBoxMessage == null)
                    {
                        // The template id is HiddenTextBoxLabel, matching the SpamProtector
                        // property it edits.
                        this.hiddenTextBoxMessage = (System.Web.UI.IEditableTextControl)this.FindControl(typeof(System.Web.UI.IEditableTextControl), "HiddenTextBoxLabel", true);
                    }
                    return this.hiddenTextBoxMessage;
                }
            }

            #endregion
        }

        /// <summary>Empty template used when no template file is found.</summary>
        private class DefaultItemTemplate : ITemplate
        {
            /// <summary>
            /// Adds nothing. CreateChildControls and OnPreRender check for this type to skip
            /// binding and preview.
            /// </summary>
            public void InstantiateIn(Control container)
            {
            }
        }
        #endregion

        #region Children methods

        /// <summary>
        /// Each field gets its change handler and then the designed control's current value. Every
        /// lookup must succeed, or the member access throws NullReferenceException.
        /// </summary>
        private void CreateCaptchaControls()
        {
            this.container.CaptchaEnabled.CheckedChanged += new EventHandler(Chk_CheckedChanged);
            this.container.CaptchaEnabled.Checked = component.EnableCaptcha;
            this.container.CaptchaImageHeight.TextChanged += new EventHandler(Txt_TextChanged);
            this.container.CaptchaImageHeight.Text = this.component.CaptchaImageHeight.ToString();
            this.container.CaptchaImageWidth.TextChanged += new EventHandler(Txt_TextChanged);
            this.container.CaptchaImageWidth.Text = this.component.CaptchaImageWidth.ToString();
            this.container.CaptchaMaxTimeout.TextChanged += new EventHandler(Txt_TextChanged);
            this.container.CaptchaMaxTimeout.Text = this.component.CaptchaMaxTimeout.ToString();
            this.container.CaptchaLength.SelectedIndexChanged += new EventHandler(Ddl_SelectedIndexChanged);
            // The list must contain an item whose value is the number as text. For example, a
            // CaptchaLength of 5 needs an item valued "5".
            this.container.CaptchaLength.SelectedValue = this.component.CaptchaLength.ToString();
            this.container.CaptchaPossibleChars.SelectedIndexChanged += new EventHandler(Ddl_SelectedIndexChanged);
            // Enum.GetName yields the member name, so these list items must be valued by enum
            // member names. A value that is not a defined member yields null.
            this.container.CaptchaPossibleChars.SelectedValue = Enum.GetName(typeof(CaptchaImage.PossibleChars), this.component.CaptchaPossibleChars);
            this.container.CaptchaFont.SelectedIndexChanged += new EventHandler(Ddl_SelectedIndexChanged);
            this.container.CaptchaFont.SelectedValue = Enum.GetName(typeof(CaptchaImage.Fonts), this.component.CaptchaFontFamilyName); 
            this.container.CaptchaBackgroundNoise.SelectedIndexChanged += new EventHandler(Ddl_SelectedIndexChanged);
            this.container.CaptchaBackgroundNoise.SelectedValue = Enum.GetName(typeof(CaptchaImage.BackgroundNoiseLevel), this.component.CaptchaBackgroundNoise);
            this.container.CaptchaLineNoise.SelectedIndexChanged += new EventHandler(Ddl_SelectedIndexChanged);
            this.container.CaptchaLineNoise.SelectedValue = Enum.GetName(typeof(CaptchaImage.LineNoiseLevel), this.component.CaptchaLineNoise);
            this.container.CaptchaFontWarp.SelectedIndexChanged += new EventHandler(Ddl_SelectedIndexChanged);
            this.container.CaptchaFontWarp.SelectedValue = Enum.GetName(typeof(CaptchaImage.FontWarpFactor), this.component.CaptchaFontWarp);
            // The refresh button only re-displays the options, through Button_Click. The image
            // itself is rebuilt anyway in OnPreRender.
            this.container.CaptchaRefreshButton.Click += new EventHandler(Button_Click);
        }

        /// <summary>
        /// Binds the three bot-discovery options in the same handler-then-value order as the
        /// captcha fields. Each dependent input is marked with the "disabled" CSS class when its
        /// checkbox is off.
        /// </summary>
        private void CreateAutoBotDiscoveryChildControls()
        {
            this.container.AutoBotDiscoveryEnabled.CheckedChanged += new EventHandler(Chk_CheckedChanged);
            this.container.AutoBotDiscoveryEnabled.Checked = this.component.EnableAutoDiscovery;
            this.container.MinTimeoutEnabled.CheckedChanged += new EventHandler(Chk_CheckedChanged);
            this.container.MinTimeoutEnabled.Checked = this.component.EnableMinTimeout;
            this.container.MinTimeout.TextChanged += new EventHandler(Txt_TextChanged);
            this.container.MinTimeout.Text = this.component.MinTimeout.ToString();
            // The cast requires the MinTimeout control to be a WebControl. The class is only added
            // here, and since a fresh template instance is made on each CreateChildControls, it is
            // not carried over once the box is checked.
            if (!this.container.MinTimeoutEnabled.Checked)
            {
                ((WebControl)this.container.MinTimeout).CssClass = "disabled";
            }
            this.container.HiddenTextBoxEnabled.CheckedChanged += new EventHandler(Chk_CheckedChanged);
            this.container.HiddenTextBoxEnabled.Checked = this.component.EnableHiddenTextBox;
            this.container.HiddenTextBoxMessage.TextChanged += new EventHandler(Txt_TextChanged);
            this.container.HiddenTextBoxMessage.Text = this.component.HiddenTextBoxLabel;
            if (!this.container.HiddenTextBoxEnabled.Checked)
            {
                ((WebControl)this.container.HiddenTextBoxMessage).CssClass = "disabled";
            }
        }

        /// <summary>
        /// Copies the captcha display settings from the designed control into a new image object.
        /// For example, a control with width 180 and height 50 yields an image with those
        /// dimensions.
        /// </summary>
        private CaptchaImage CreateCaptchaImage(SpamProtector component)
        {
            CaptchaImage ci = new CaptchaImage();
            ci.BackgroundNoise = component.CaptchaBackgroundNoise;
            ci.Font = component.CaptchaFontFamilyName;
            ci.FontWarp = component.CaptchaFontWarp;
            ci.Height = component.CaptchaImageHeight;
            // The preview image carries an empty alternative text.
            ci.ImageAlternativeText = "";
            ci.LineNoise = component.CaptchaLineNoise;
            ci.TextChars = component.CaptchaPossibleChars;
            ci.TextLength = component.CaptchaLength;
            ci.Width = component.CaptchaImageWidth;
            return ci;
        }

        /// <summary>
        /// The query value is the same UniqueId that CacheCaptcha uses as the cache key, which ties
        /// the URL to that cached image.
        /// </summary>
        private string GetCaptchaImageUrl(CaptchaImage ci)
        {
            string absUrl = "CaptchaImage.axd?guid=" + ci.UniqueId;
            return absUrl;
        }

        private void CacheCaptcha(CaptchaImage ci)
        {
            // The entry expires absolutely 120 seconds after being added, with no sliding
            // expiration. NotRemovable keeps it from being evicted under memory pressure before
            // then. Cache.Add leaves an existing entry with the same key in place.
            System.Web.HttpRuntime.Cache.Add(ci.UniqueId, ci, null, System.DateTime.Now.AddSeconds(Convert.ToDouble(120)), System.TimeSpan.Zero, System.Web.Caching.CacheItemPriority.NotRemovable, null);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Writes the edited text into the designed control, then raises the designer's
        /// property-changed notification.
        /// </summary>
        private void Txt_TextChanged(object sender, EventArgs e)
        {
            this.UpdateProperty(sender, component);
            base.OnPropertyChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Same steps as Txt_TextChanged, for list selections.
        /// </summary>
        private void Ddl_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateProperty(sender, component);
            base.OnPropertyChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Unlike the text and list handlers, this only calls UpdateProperty and raises no
        /// property-changed notification.
        /// </summary>
        private void Chk_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateProperty(sender, this.component);
        }

        /// <summary>
        /// Setting the class attribute replaces whatever class the captcha list item had, so its
        /// markup carries both option classes after a refresh.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            //Show captcha options
            this.container.CaptchaListItem.Attributes.Add("class", "spamOption spamOptionAdditionalSettings");
        }

        #endregion

    }
}

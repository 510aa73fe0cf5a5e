using System;
using System.Linq;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Web.UI;
using Telerik.Framework.Web.Design;
using Telerik.Web.UI.SpamProtection.Captcha;
using Telerik.Web.UI.SpamProtection.AutoBotDiscovery;

namespace Telerik.Web.UI.SpamProtection
{
    /// <summary>
    /// The control is both a page validator and a postback data handler: it registers itself with
    /// Page.Validators in OnInit and asks for LoadPostData on every postback in OnPreRender.
    /// </summary>
    [Telerik.Framework.Web.Design.ControlDesigner("Telerik.Web.UI.SpamProtection.Design.SpamProtectorControlDesigner, Telerik.Cms.Web.UI")]
    [ToolboxData("<{0}:SpamProtector runat=\"server\"></{0}:SpamProtector>")]
    public class SpamProtector : CompositeControl, IValidatedControl, IPostBackDataHandler
    {
        #region Private fields

        private bool isValid;
        private string errorMessage;
        private string validationGroup;
        private string errorMessageCssClass;

        /// <summary>
        /// Holds the strategies in the order they were enabled; Validate, LoadPostData and
        /// CreateChildControls all walk this list in that order.
        /// </summary>
        protected List<ISpamProtector> spamProtectors;
        protected CaptchaProtector captcha;
        protected AutoBotDiscoveryProtector autoBotFind;

        #endregion

        #region IValidator Members properties

        /// <summary>
        /// Error message
        /// </summary>
        [Description("Message to display in a Validation Summary when the CAPTCHA fails to validate.")]
        [DefaultValue("The text you typed does not match the text in the image.")]
        [Browsable(false)]
        [Bindable(true)]
        [Category("Appearance")]
        public string ErrorMessage
        {
            set { errorMessage = value; }
            // While the control is valid the message reads as empty, so a validation summary shows
            // nothing; the stored text returns as soon as IsValid is false.
            get { return isValid ? string.Empty : errorMessage; }
        }

        /// <summary>
        /// Is the last user input valid?
        /// </summary>
        [Description("Is Valid")]
        [Browsable(false)]
        [Category("Behavior")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsValid
        {
            set { isValid = value; }
            get { return isValid; }
        }

        /// <summary>
        /// Validation group name.
        /// </summary>
        [Description("Validation group name used to bind the Spam Protector to a button for validation.")]
        [DefaultValue("")]
        [Category("Behavior")]
        public string ValidationGroup
        {
            get { return validationGroup; }
            set { validationGroup = value; }
        }

        /// <summary>
        /// Hides Control.Enabled rather than overriding it. Disabling also forces the control
        /// valid, so a disabled protector never blocks the page.
        /// </summary>
        public bool Enabled 
        {
            get
            {
                return base.Enabled;
            }
            set 
            { 
                base.Enabled = value; 
                if (!value)
                {
                    isValid = true;
                }
            }
        }

        #endregion

        #region IWebUISpamProtector Members properties

        /// <summary>
        /// CSS class for the error messages.
        /// </summary>
        [Description("The validation error message CSS class.")]
        [DefaultValue("")]
        [Category("Appearance")]
        public string ErrorMessageCssClass
        {
            get { return errorMessageCssClass; }
            set { errorMessageCssClass = value; }
        }

        #endregion

        #region Captcha spam protection strategy Properties

        /// <summary>
        /// Height of generated CAPTCHA image.
        /// </summary>
        [Description("Height of generated CAPTCHA image.")]
        [Category("Captcha")]
        public int CaptchaImageHeight
        {
            // The captcha is created in the constructor, so all Captcha* properties can be set
            // from markup before Init.
            get { return captcha.CaptchaImage.Height; }
            set { captcha.CaptchaImage.Height = value; }
        }

        /// <summary>
        /// Width of generated CAPTCHA image.
        /// </summary>
        [Description("Width of generated CAPTCHA image.")]
        [Category("Captcha")]
        public int CaptchaImageWidth
        {
            get { return captcha.CaptchaImage.Width; }
            set { captcha.CaptchaImage.Width = value; }
        }

        /// <summary>
        /// Number of CaptchaPossibleChars used in the CAPTCHA text
        /// </summary>
        [Description("Number of CaptchaPossibleChars used in the CAPTCHA text")]
        [Category("Captcha")]
        public int CaptchaLength
        {
            get { return captcha.CaptchaImage.TextLength; }
            set { captcha.CaptchaImage.TextLength = value; }
        }

        /// <summary>
        /// Characters used to render CAPTCHA text. A character will be picked randomly from the string.
        /// </summary>
        [Description("Characters used to render CAPTCHA text. A character will be picked randomly from the string.")]
        [Category("Captcha")]
        [DefaultValue("")]
        public Telerik.Web.UI.SpamProtection.Captcha.CaptchaImage.PossibleChars CaptchaPossibleChars
        {
            get { return captcha.CaptchaImage.TextChars; }
            set { captcha.CaptchaImage.TextChars = value; }
        }

        /// <summary>
        /// Font used to render CAPTCHA text. If font name is blank, a random font will be chosen.
        /// </summary>
        [Description("Font used to render CAPTCHA text. If font name is blank, a random font will be chosen.")]
        [Category("Captcha")]
        [DefaultValue("")]
        public Telerik.Web.UI.SpamProtection.Captcha.CaptchaImage.Fonts CaptchaFontFamilyName
        {
            get { return captcha.CaptchaImage.Font; }
            set { captcha.CaptchaImage.Font = value; }
        }

        /// <summary>
        /// Amount of random font warping used on the CAPTCHA text
        /// </summary>
        [Description("Amount of random font warping used on the CAPTCHA text")]
        [Category("Captcha")]
        [DefaultValue(CaptchaImage.FontWarpFactor.Low)]
        public Telerik.Web.UI.SpamProtection.Captcha.CaptchaImage.FontWarpFactor CaptchaFontWarp
        {
            get { return captcha.CaptchaImage.FontWarp; }
            set { captcha.CaptchaImage.FontWarp = value; }
        }

        /// <summary>
        /// Amount of background noise to generate in the CAPTCHA image
        /// </summary>
        [Description("Amount of background noise to generate in the CAPTCHA image")]
        [Category("Captcha")]
        [DefaultValue(CaptchaImage.BackgroundNoiseLevel.Low)]
        public Telerik.Web.UI.SpamProtection.Captcha.CaptchaImage.BackgroundNoiseLevel CaptchaBackgroundNoise
        {
            get { return captcha.CaptchaImage.BackgroundNoise; }
            set { captcha.CaptchaImage.BackgroundNoise = value; }
        }

        /// <summary>
        /// Add line noise to the CAPTCHA image
        /// </summary>
        [Description("Add line noise to the CAPTCHA image")]
        [Category("Captcha")]
        [DefaultValue(CaptchaImage.LineNoiseLevel.None)]
        public Telerik.Web.UI.SpamProtection.Captcha.CaptchaImage.LineNoiseLevel CaptchaLineNoise
        {
            get { return captcha.CaptchaImage.LineNoise; }
            set { captcha.CaptchaImage.LineNoise = value; }
        }

        /// <summary>
        /// Maximum number of minutes CAPTCHA will be cached and valid. If you're too slow, you may be a CAPTCHA hack attempt. Set to zero to disable.
        /// </summary>
        [Description("Maximum number of minutes CAPTCHA will be cached and valid. If you're too slow, you may be a CAPTCHA hack attempt. Set to zero to disable.")]
        [Category("Captcha")]
        public int CaptchaMaxTimeout
        {
            // Per its description, zero disables the timeout; the check itself belongs to
            // CaptchaProtector.
            get { return captcha.MaxTimeout; }
            set { captcha.MaxTimeout = value; }
        }

        /// <summary>
        /// The CSS class applied to the CAPTCHA input textbox.
        /// </summary>
        [Description("The CSS class applied to the CAPTCHA input textbox.")]
        [Category("Captcha")]
        public string CaptchaTextBoxCssClass
        {
            get { return captcha.TextBoxCssClass; }
            set { captcha.TextBoxCssClass = value; }
        }

        /// <summary>
        /// The CAPTCHA image alternative text.
        /// </summary>
        [Description("The CAPTCHA image alternative text.")]
        [Category("Captcha")]
        [DefaultValue("")]
        public string CaptchaImageAltText
        {
            get { return captcha.CaptchaImage.ImageAlternativeText; }
            set { captcha.CaptchaImage.ImageAlternativeText = value; }
        }

        /// <summary>
        /// The CAPTCHA expired error message.
        /// </summary>
        [Description("The CAPTCHA expired error message.")]
        [Category("Captcha")]
        [DefaultValue("CAPTCHA session expired")]
        public string CaptchaExpirationMsg
        {
            get { return captcha.ExpirationErrorMessage; }
            set { captcha.ExpirationErrorMessage = value; }
        }

        /// <summary>
        /// The CAPTCHA invalid input error message.
        /// </summary>
        [Description("The CAPTCHA invalid input error message.")]
        [Category("Captcha")]
        [DefaultValue("CAPTCHA invalid input")]
        public string CapcthaInvalidInputMsg
        {
            get { return captcha.InvalidInputErrorMessage; }
            set { captcha.InvalidInputErrorMessage = value; }
        }

        /// <summary>
        /// The CAPTCHA image CSS class.
        /// </summary>
        [Description("The CAPTCHA image CSS class.")]
        [Category("Captcha")]
        [DefaultValue("")]
        public string CaptchaImageCssClass
        {
            get { return captcha.CaptchaImage.ImageCssClass; }
            set { captcha.CaptchaImage.ImageCssClass = value; }
        }

        /// <summary>
        /// The tabindex of the CAPTCHA text box.
        /// </summary>
        [Description("The tabindex of the CAPTCHA text box.")]
        [DefaultValue("")]
        [Category("Captcha")]
        public short CaptchaTextBoxTabIndex
        {
            get { return captcha.TextBoxTabIndex; }
            set { captcha.TextBoxTabIndex = value; }
        }

        /// <summary>
        /// The CAPTCHA text box access key.
        /// </summary>
        [Description("The CAPTCHA text box access key.")]
        [Category("Captcha")]
        [DefaultValue("")]
        public string CaptchaTextBoxAccessKey
        {
            get { return captcha.TextBoxAccessKey; }
            set { captcha.TextBoxAccessKey = value; }
        }

        /// <summary>
        /// The CAPTCHA text box label.
        /// </summary>
        [Description("The CAPTCHA text box access key.")]
        [Category("Captcha")]
        [DefaultValue("Type the code shown")]
        public string CaptchaTextBoxLabel
        {
            get { return captcha.TextBoxLabel; }
            set { captcha.TextBoxLabel = value; }
        }

        /// <summary>
        /// The CAPTCHA text box label CSS class.
        /// </summary>
        [Description("The CAPTCHA text box access key.")]
        [Category("Captcha")]
        [DefaultValue("")]
        public string CaptchaTextBoxLabelCssClass
        {
            get { return captcha.TextBoxLabelCssClass; }
            set { captcha.TextBoxLabelCssClass = value; }
        }

        /// <summary>
        /// Indicator whether to enable the CAPTCHA or not.
        /// </summary>
        [Description("Indicator whether to enable the CAPTCHA or not.")]
        [Category("Captcha")]
        [DefaultValue("")]
        public bool EnableCaptcha
        {
            // Setting true puts the captcha at the end of spamProtectors once, and setting false
            // takes it out.
            get
            {
                return captcha.IsEnabled;
            }
            set
            {
                captcha.IsEnabled = value;
                spamProtectors.Remove(captcha);
                if (value)
                {
                    spamProtectors.Add((ISpamProtector)captcha);
                }
            }
        }

        #endregion

        #region Auto Bot Discovery Spam Protection Strategies properties

        /// <summary>
        /// Value indicating whether the auto bot discovery spam protection method is enabled or not.
        /// </summary>
        [Description("Value indicating whether the auto bot discovery spam protection method is enabled or not.")]
        [Category("Auto Discovery")]
        [DefaultValue(false)]
        public bool EnableAutoDiscovery
        {
            // Same rule as EnableCaptcha. Enabling a sub-strategy such as
            // EnableHiddenTextBox does nothing unless this is also true, because only
            // spamProtectors is walked.
            get
            {
                return autoBotFind.IsEnabled;
            }
            set
            {
                autoBotFind.IsEnabled = value;
                spamProtectors.Remove(autoBotFind);
                if (value)
                {
                    spamProtectors.Add((ISpamProtector)autoBotFind);
                }
                
            }
        }

        /// <summary>
        /// Value indicating whether to enable the hidden textbox auto bot discovery strategy or not.
        /// </summary>
        [Description("Value indicating whether to enable the hidden textbox auto bot discovery strategy or not.")]
        [Category("Auto Discovery - Hidden TextBox")]
        [DefaultValue(false)]
        public bool EnableHiddenTextBox
        {
            get
            {
                return autoBotFind.HiddenTextBoxStrat.IsEnabled;
            }
            // Appends the strategy to the auto-discovery list on every true and never removes it
            // on false.
            set
            {
                autoBotFind.HiddenTextBoxStrat.IsEnabled = value;
                if (value)
                {
                    autoBotFind.AutoBotFindStrats.Add(autoBotFind.HiddenTextBoxStrat);
                }
        }
        }

        /// <summary>
        /// Hidden text box strategy error message.
        /// </summary>
        [Description("Hidden text box strategy error message.")]
        [Category("Auto Discovery - Hidden TextBox")]
        [DefaultValue("Hidden textbox filled")]
        public string HiddenTextBoxMsg
        {
            get
            {
                return autoBotFind.HiddenTextBoxStrat.ErrorMessage;
            }
            set
            {
                autoBotFind.HiddenTextBoxStrat.ErrorMessage = value;
            }
        }

        /// <summary>
        /// Hidden text box strategy label text.
        /// </summary>
        [Description("Hidden text box strategy label text.")]
        [Category("Auto Discovery - Hidden TextBox")]
        [DefaultValue("Do not fill this textbox.")]
        public string HiddenTextBoxLabel
        {
            get
            {
                return autoBotFind.HiddenTextBoxStrat.LabelText;
            }
            set
            {
                autoBotFind.HiddenTextBoxStrat.LabelText = value;
            }
        }

        /// <summary>
        /// Value indicating whether to enable auto bot discovery with minimum submission time strategy or not.
        /// </summary>
        [Description("Value indicating whether to enable auto bot discovery with minimum submission time strategy or not.")]
        [Category("Auto Discovery - Min Submission Time")]
        [DefaultValue(false)]
        public bool EnableMinTimeout
        {
            get
            {
                return autoBotFind.MinSubmTimeStrat.IsEnabled;
            }
            // Appends the strategy on every true, like EnableHiddenTextBox.
            set
            {
                autoBotFind.MinSubmTimeStrat.IsEnabled = value;
                if (value)
                {
                    autoBotFind.AutoBotFindStrats.Add(autoBotFind.MinSubmTimeStrat);
                }
            }
        }

        /// <summary>
        /// Minimum submission timeout strategy error message.
        /// </summary>
        [Description("Minimum submission timeout strategy error message.")]
        [Category("Auto Discovery - Min Submission Time")]
        [DefaultValue("Submission too fast.")]
        public string MinTimeoutMsg
        {
            get
            {
                return autoBotFind.MinSubmTimeStrat.ErrorMessage;
            }
            set
            {
                autoBotFind.MinSubmTimeStrat.ErrorMessage = value;
            }
        }

        /// <summary>
        /// Minimum number of seconds the form must be displayed before it is valid. If you're too fast, you must be a robot.
        /// </summary>
        [Description("Minimum number of seconds the form must be displayed before it is valid. If you're too fast, you must be a robot.")]
        [Category("Auto Discovery - Min Submission Time")]
        public int MinTimeout
        {
            // Seconds between the render time kept in control state and the postback. The check
            // runs inside the min-submission-time strategy.
            get
            {
                return autoBotFind.MinSubmTimeStrat.MinTimeout;
            }
            set
            {
                autoBotFind.MinSubmTimeStrat.MinTimeout = value;
            }
        }
        #endregion

        /// <summary>
        /// Creates a new spam protector with no protection strategy enabled.
        /// </summary>
        public SpamProtector()
        {
            // Valid by default so that ErrorMessage reads as empty and no error label appears on a
            // first GET.
            isValid = true;
            spamProtectors = new List<ISpamProtector>();
            captcha = new CaptchaProtector();
            autoBotFind = new AutoBotDiscoveryProtector();
        }

        #region IValidator Members methods

        /// <summary>
        /// Determines whether the validation should happen and if that is the case does the validation
        /// </summary>
        public void Validate()
        {
            // A disabled protector checks nothing and stays valid.
            if (this.Enabled)
            foreach (ISpamProtector protector in spamProtectors)
            {
                protector.ValidatePostBackData();
                if (!protector.IsValid)
                {
                    this.isValid = false;
                    this.errorMessage = protector.ErrorMessage;
                    return;
                }
            }

            this.isValid = true;
        }

        #endregion

        #region IPostBackDataHandler Member methods

        /// <summary>
        /// Gets the posted back data.
        /// Load Post Data method from IPostBackDataHandler interface
        /// </summary>
        /// <returns></returns>
        public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            // Strategies find their inputs through the panel built in CreateChildControls.
            // FindControl makes sure the child controls exist before post data is read.
            Control container = FindControl("SpamProtectorPanel");
            foreach (ISpamProtector protector in spamProtectors)
            {
                protector.LoadPostBackData(container);
            }

            // Returning false means RaisePostDataChangedEvent is never called.
            return false;
        }

        /// <summary>
        /// Not used. Event method for the IPostBackDataHandler interface.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
        }

        #endregion

        /// <summary>
        /// Creates the CompositeControl visual equivalent structure.
        /// </summary>
        protected override void CreateChildControls()
        {
            Panel childListPanel = new Panel();
            // Other methods look the panel up by this ID, so it must not change.
            childListPanel.ID = "SpamProtectorPanel";
            childListPanel.CssClass = this.CssClass;

            foreach (ISpamProtector protector in spamProtectors)
            {
                protector.AddChildControls(childListPanel);
            }

            this.Controls.Add(childListPanel);
        }

        /// <summary>
        /// Saves the state of the SpamProtector server control.
        /// </summary>
        /// <returns>An object that represents the server control's saved state.</returns>
        protected override object SaveControlState()
        {
            // Item 0 is the image id of the captcha just generated; item 1 is the time the form
            // was rendered. LoadControlState reads them back by the same positions. Any change in
            // order or count breaks postback.
            object[] state = new object[2];
            state[0] = captcha.CaptchaImage.UniqueId;
            state[1] = autoBotFind.MinSubmTimeStrat.RenderedAt;

            return state;
        }

        /// <summary>
        /// Restores the state of the SpamProtector server control.
        /// </summary>
        /// <param name="state">An object that represents the saved state of the server control.</param>
        protected override void LoadControlState(object state)
        {
            if (state != null)
            {
                object[] prevState = (object[])state;
                // The id kept from the previous render is what the posted text is checked against.
                // The new image is generated later, in PreRender.
                captcha.PrevGuid = (string)prevState[0];
                autoBotFind.MinSubmTimeStrat.RenderedAt = (DateTime)prevState[1];
            }
        }

        #region Page lifecycle methods

        /// <summary>
        /// Raises the Init event.
        /// </summary>
        /// <param name="e">A System.EventArgs object that contains the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Control state is required because the captcha id and render time must survive even
            // with ViewState turned off.
            Page.RegisterRequiresControlState(this);
            // The Contains check stops a duplicate registration if Init runs more than once.
            if (!Page.Validators.Contains(this))
                Page.Validators.Add(this);
        }

        /// <summary>
        /// Raises the Unload event.
        /// </summary>
        /// <param name="e">A System.EventArgs object that contains the event data.</param>
        protected override void OnUnload(EventArgs e)
        {
            // Page may already be null at unload.
            if (Page != null)
                Page.Validators.Remove(this);
            base.OnUnload(e);
        }

        /// <summary>
        /// Raises the PreRender event and does the generating of a new CAPTCHA image.
        /// </summary>
        /// <param name="e">An System.EventArgs object that contains the event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            // Without this call LoadPostData would not run on a postback, since no posted field
            // has this control's own name.
            Page.RegisterRequiresPostBack(this);

            if (this.Visible)
            {
                // Runs after validation, so the posted answer has already been checked against the
                // previous image's id.
                captcha.GenerateNewCaptcha();
            }

            if (!isValid)
            {
                // The label goes into the existing panel. The Controls.Add that follows re-adds a
                // panel that is already a child.
                Panel childListPanel = (Panel)FindControl("SpamProtectorPanel");
                Label lbl = new Label();
                lbl.Text = errorMessage;
                lbl.CssClass = errorMessageCssClass;
                childListPanel.Controls.Add(lbl);

                Controls.Add(childListPanel);
            }

            base.OnPreRender(e);
        }

        #endregion 
    }
}

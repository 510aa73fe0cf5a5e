using System;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI.SpamProtection.Captcha
{
    /// <summary>
    /// The CAPTCHA strategy of <see cref="SpamProtector"/>: an image and a text box. A post is valid
    /// only when the typed text matches the text of the image handed out before it (PrevGuid),
    /// within MaxTimeout minutes of handing it out.
    /// </summary>
    public class CaptchaProtector : ISpamProtector
    {
        private readonly CaptchaImage captchaImage = new CaptchaImage();
        private bool isValid = true;
        private bool isEnabled;
        private string errorMessage;
        private int maxTimeout = 20;
        private string textBoxCssClass;
        private string expirationErrorMessage = "CAPTCHA session expired";
        private string invalidInputErrorMessage = "CAPTCHA invalid input";
        private string textBoxAccessKey;
        private string textBoxLabel = "Type the code shown";
        private string textBoxLabelCssClass;
        private short textBoxTabIndex;
        private string prevGuid;
        private string postData;
        private Image image;

        /// <summary>
        /// The image handed out with this response: its settings and its UniqueId.
        /// </summary>
        public CaptchaImage CaptchaImage
        {
            get { return captchaImage; }
        }

        /// <summary>
        /// Minutes the image stays valid; zero disables the timeout.
        /// </summary>
        public int MaxTimeout
        {
            get { return maxTimeout; }
            set { maxTimeout = value; }
        }

        public string TextBoxCssClass
        {
            get { return textBoxCssClass; }
            set { textBoxCssClass = value; }
        }

        public string ExpirationErrorMessage
        {
            get { return expirationErrorMessage; }
            set { expirationErrorMessage = value; }
        }

        public string InvalidInputErrorMessage
        {
            get { return invalidInputErrorMessage; }
            set { invalidInputErrorMessage = value; }
        }

        public string TextBoxAccessKey
        {
            get { return textBoxAccessKey; }
            set { textBoxAccessKey = value; }
        }

        public string TextBoxLabel
        {
            get { return textBoxLabel; }
            set { textBoxLabel = value; }
        }

        public string TextBoxLabelCssClass
        {
            get { return textBoxLabelCssClass; }
            set { textBoxLabelCssClass = value; }
        }

        public short TextBoxTabIndex
        {
            get { return textBoxTabIndex; }
            set { textBoxTabIndex = value; }
        }

        /// <summary>
        /// The UniqueId of the image handed out with the previous response, which the posted text
        /// answers.
        /// </summary>
        public string PrevGuid
        {
            get { return prevGuid; }
            set { prevGuid = value; }
        }

        public bool IsValid
        {
            get { return isValid; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        /// <summary>
        /// Adds the image, the label and the text box.
        /// </summary>
        public void AddChildControls(Control container)
        {
            image = new Image();
            image.ID = "CaptchaImage";
            image.AlternateText = captchaImage.ImageAlternativeText;
            image.CssClass = captchaImage.ImageCssClass;
            image.Width = Unit.Pixel(captchaImage.Width);
            image.Height = Unit.Pixel(captchaImage.Height);
            container.Controls.Add(image);

            TextBox textBox = new TextBox();
            textBox.ID = "CaptchaTextBox";
            textBox.CssClass = textBoxCssClass;
            textBox.AccessKey = textBoxAccessKey;
            textBox.TabIndex = textBoxTabIndex;

            Label label = new Label();
            label.ID = "CaptchaLabel";
            label.AssociatedControlID = textBox.ID;
            label.Text = textBoxLabel;
            label.CssClass = textBoxLabelCssClass;
            container.Controls.Add(label);
            container.Controls.Add(textBox);
        }

        public void LoadPostBackData(Control container)
        {
            TextBox textBox = container.FindControl("CaptchaTextBox") as TextBox;
            if (textBox != null)
            {
                postData = textBox.Text;
            }
        }

        /// <summary>
        /// Checks the typed text against the image of PrevGuid; an image used once is gone.
        /// </summary>
        public void ValidatePostBackData()
        {
            CaptchaImage previous = string.IsNullOrEmpty(prevGuid) ? null : HttpRuntime.Cache.Get(prevGuid) as CaptchaImage;
            if (previous == null || (maxTimeout > 0 && previous.RenderedAt.AddMinutes(maxTimeout) < DateTime.Now))
            {
                isValid = false;
                errorMessage = expirationErrorMessage;
            }
            else if (!string.Equals((postData ?? string.Empty).Trim(), previous.Text, StringComparison.OrdinalIgnoreCase))
            {
                isValid = false;
                errorMessage = invalidInputErrorMessage;
            }
            else
            {
                isValid = true;
            }
            if (previous != null)
            {
                HttpRuntime.Cache.Remove(prevGuid);
            }
        }

        /// <summary>
        /// Hands out this response's image: caches it under its UniqueId for CaptchaImageHandler
        /// and points the image control at the handler.
        /// </summary>
        public void GenerateNewCaptcha()
        {
            captchaImage.RenderedAt = DateTime.Now;
            HttpRuntime.Cache.Insert(captchaImage.UniqueId, captchaImage, null,
                maxTimeout > 0 ? captchaImage.RenderedAt.AddMinutes(maxTimeout) : Cache.NoAbsoluteExpiration,
                Cache.NoSlidingExpiration);
            if (image != null)
            {
                image.ImageUrl = "~/CaptchaImage.axd?guid=" + captchaImage.UniqueId;
            }
        }
    }
}

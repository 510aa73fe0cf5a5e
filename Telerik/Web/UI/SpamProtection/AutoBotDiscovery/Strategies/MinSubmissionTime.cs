using System;
using System.Web.UI;

namespace Telerik.Web.UI.SpamProtection.AutoBotDiscovery.Strategies
{
    /// <summary>
    /// Tells a bot by its speed: a post sooner than MinTimeout seconds after the form was rendered
    /// (RenderedAt, kept in the protector's control state) is a bot's.
    /// </summary>
    public class MinSubmissionTime : IAutoBotDiscoveryStrategy
    {
        private bool isValid = true;
        private bool isEnabled;
        private string errorMessage = "Submission too fast.";
        private int minTimeout = 3;
        private DateTime renderedAt = DateTime.Now;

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
        /// Seconds the form must be shown before a post is accepted.
        /// </summary>
        public int MinTimeout
        {
            get { return minTimeout; }
            set { minTimeout = value; }
        }

        /// <summary>
        /// When the form was rendered: now for a new form, the value from control state on a post.
        /// </summary>
        public DateTime RenderedAt
        {
            get { return renderedAt; }
            set { renderedAt = value; }
        }

        public void AddChildControls(Control container)
        {
        }

        public void LoadPostBackData(Control container)
        {
        }

        /// <summary>
        /// Checks the time since rendering; the form rendered with this response starts anew.
        /// </summary>
        public void ValidatePostBackData()
        {
            isValid = DateTime.Now >= renderedAt.AddSeconds(minTimeout);
            renderedAt = DateTime.Now;
        }
    }
}

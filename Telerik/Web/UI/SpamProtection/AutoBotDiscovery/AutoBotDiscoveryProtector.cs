using System.Collections.Generic;
using System.Web.UI;
using Telerik.Web.UI.SpamProtection.AutoBotDiscovery.Strategies;

namespace Telerik.Web.UI.SpamProtection.AutoBotDiscovery
{
    /// <summary>
    /// The bot discovery strategy of <see cref="SpamProtector"/>: runs each enabled strategy of
    /// AutoBotFindStrats (a hidden text box, a minimum submission time); a post is valid when all
    /// of them find it valid.
    /// </summary>
    public class AutoBotDiscoveryProtector : ISpamProtector
    {
        private readonly HiddenTextBox hiddenTextBoxStrat = new HiddenTextBox();
        private readonly MinSubmissionTime minSubmTimeStrat = new MinSubmissionTime();
        private readonly List<IAutoBotDiscoveryStrategy> autoBotFindStrats = new List<IAutoBotDiscoveryStrategy>();
        private bool isValid = true;
        private bool isEnabled;
        private string errorMessage;

        public HiddenTextBox HiddenTextBoxStrat
        {
            get { return hiddenTextBoxStrat; }
        }

        public MinSubmissionTime MinSubmTimeStrat
        {
            get { return minSubmTimeStrat; }
        }

        /// <summary>
        /// The strategies in the order they were enabled.
        /// </summary>
        public List<IAutoBotDiscoveryStrategy> AutoBotFindStrats
        {
            get { return autoBotFindStrats; }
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

        public void AddChildControls(Control container)
        {
            foreach (IAutoBotDiscoveryStrategy strategy in autoBotFindStrats)
            {
                strategy.AddChildControls(container);
            }
        }

        public void LoadPostBackData(Control container)
        {
            foreach (IAutoBotDiscoveryStrategy strategy in autoBotFindStrats)
            {
                strategy.LoadPostBackData(container);
            }
        }

        /// <summary>
        /// The first strategy that finds the post a bot's gives the error message.
        /// </summary>
        public void ValidatePostBackData()
        {
            isValid = true;
            foreach (IAutoBotDiscoveryStrategy strategy in autoBotFindStrats)
            {
                strategy.ValidatePostBackData();
                if (isValid && !strategy.IsValid)
                {
                    isValid = false;
                    errorMessage = strategy.ErrorMessage;
                }
            }
        }
    }
}

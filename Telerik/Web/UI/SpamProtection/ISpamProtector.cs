using System.Web.UI.WebControls;
using System.Web.UI;

namespace Telerik.Web.UI.SpamProtection
{
    /// <summary>
    /// SpamProtector calls AddChildControls when building children, LoadPostBackData on postback,
    /// and ValidatePostBackData before reading IsValid and ErrorMessage.
    /// </summary>
    public interface ISpamProtector
    {
        /// <summary>
        /// Is the last user input valid?
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Error message
        /// </summary>
        string ErrorMessage { set; get; }

        /// <summary>
        /// Is the SpamProtectionStrategy enabled?
        /// </summary>
        bool IsEnabled { set; get; }

        /// <summary>
        /// Method used to add Spam Protection child controls to the container
        /// </summary>
        void AddChildControls(Control container);

        /// <summary>
        /// Method used to load data received from submitted html elements.
        /// </summary>
        void LoadPostBackData(Control container);

        /// <summary>
        /// Method validates user input
        /// </summary>
        void ValidatePostBackData();
    }
}

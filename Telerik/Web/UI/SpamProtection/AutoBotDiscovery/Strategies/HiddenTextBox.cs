using System;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Telerik.Web.UI.SpamProtection.AutoBotDiscovery.Strategies
{
  /// <summary>
  /// Non visible control used for bot discovery purposes.
  /// </summary>
  public class HiddenTextBox : IAutoBotDiscoveryStrategy, ISpamProtector
  {
    #region Private properties
    private bool isValid;
    private bool isEnabled;
    private string errorMessage;
    private string postData;
    private string labelText;
    #endregion

    #region Public properties
    /// <summary>
    /// Gets if posted data is valid. Returns true if the strategy is not enabled.
    /// </summary>
    public bool IsValid
    {
      get
      {
        // Stays true until ValidatePostBackData runs.
        return this.isValid;
      }
    }

    /// <summary>
    /// Gets/sets the error message to be shown if an invalid request is made.
    /// If this property is not specified a default message will be used.
    /// </summary>
    public string ErrorMessage
    {
      get
      {
        return errorMessage;
      }
      set
      {
        errorMessage = value;
      }
    }

    /// <summary>
    /// Gets/sets whether this strategy should be used when spam protection is required.
    /// </summary>
    public bool IsEnabled
    {
      get
      {
        return isEnabled;
      }
      set
      {
        isEnabled = value;
      }
    }

    /// <summary>
    /// Gets/sets the label text of the hidden input
    /// </summary>
    public string LabelText
    {
      get
      {
        return labelText;
      }
      set
      {
        labelText = value;
      }
    }
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes some property defaults.
    /// </summary>
    public HiddenTextBox()
    {
      // The control must be valid by default. This way we prevent users not
      // enabling JavaScript from being locked out of using the page.
      this.isValid = true;
      this.errorMessage = "Hidden textbox filled";
    }
    #endregion

    #region ISpamProtector interface implementation
    /// <summary>
    /// Adds disabled textbox to the container's controls collection.
    /// </summary>
    /// <param name="container">The bot discovery container</param>
    public void AddChildControls(Control container)
    {
      TextBox textbox = new TextBox();
      // LoadPostBackData finds the textbox by this exact ID, so keep both in step.
      textbox.ID = "HiddenTextBox";

      // Hide the input
      textbox.Style[HtmlTextWriterStyle.Display] = "none";

      // Both controls are hidden only by inline display:none and are still posted with the form,
      // so a value in the textbox means something filled a field no user sees.
      Label inputLabel = new Label();

      inputLabel.ID = "HiddenLabel";
      inputLabel.AssociatedControlID = textbox.ID;
      inputLabel.Text = labelText;
      inputLabel.Style[HtmlTextWriterStyle.Display] = "none";

      container.Controls.Add(inputLabel);
      container.Controls.Add(textbox);
    }

    /// <summary>
    /// Loads posted data
    /// </summary>
    /// <param name="container">The bot discovery container</param>
    public void LoadPostBackData(Control container)
    {
      // If the textbox is not found, postData keeps its earlier value (null at first), and
      // validation then passes.
      TextBox hiddenTextBox = container.FindControl("HiddenTextBox") as TextBox;

      if (hiddenTextBox != null)
      {
        postData = hiddenTextBox.Text;
      }
    }

    /// <summary>
    /// Validates posted data - tests if the textbox is empty.
    /// </summary>
    public void ValidatePostBackData()
    {
      // Any non-empty text, whitespace included, makes the request invalid; null or empty text
      // counts as valid.
      isValid = String.IsNullOrEmpty(postData);
    }
    #endregion
  }
}

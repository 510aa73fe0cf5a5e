namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Represents a button event
    /// </summary>
    /// <param name="source"></param>
    /// <param name="clickedLetter"></param>
    public delegate void ButtonEventHandler(object source, string clickedLetter);
}

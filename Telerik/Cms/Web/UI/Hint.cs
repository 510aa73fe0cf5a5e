namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// One hint, the data item of a <see cref="HintBox"/>.
    /// </summary>
    public class Hint
    {
    }
}

namespace Telerik.Cms.Web.UI
{
	/// <summary>
	/// Specifies the kind of a message.
	/// </summary>
	public enum MessageMode
	{
		/// <summary>
		/// Member order fixes the underlying values: Success is 0, Error is 1.
		/// </summary>
		Success,
		Error
	}
}

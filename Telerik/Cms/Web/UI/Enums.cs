namespace Telerik.Cms.Web.UI
{
	public class Enums
	{
		public Enums()
		{}

		/// <summary>
		/// Specifies the kinds of messages that may be shown.
		/// </summary>
		public enum MessageTypes
		{ 
			/// <summary>
			/// Default is 0, the same value as Success.
			/// </summary>
			Success, Error, Warning, Default = 0 
		}
	}
}

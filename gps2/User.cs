/*
 * Process-wide login state: the user ID, where 0 means nobody is logged in, and the active route
 * ID.
 */
namespace gps2
{
	internal static class User
	{
		private static int m_UserID = 0;

		private static int m_ActiveRoad = 0;

		public static int ActiveRoad
		{
			get
			{
				return m_ActiveRoad;
			}
			set
			{
				m_ActiveRoad = value;
			}
		}

		public static int UserID
		{
			get
			{
				return m_UserID;
			}
			set
			{
				m_UserID = value;
			}
		}
	}
}

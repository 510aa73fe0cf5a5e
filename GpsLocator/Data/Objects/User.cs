namespace GpsLocator.Data.Objects
{
	/// <summary>
	/// Identifikuje uzivatele aplikace (v portalech) - Entita z tabulky Com_User_T  
	/// </summary>
	public class User
	{
		public string UserType;
		public string Login;
		public string Password;
		public string FirstName;
		public string LastName;
		public string EmailAddr;
		/// <summary>
		/// UserID is nullable, while UID defaults to 0 when unset.
		/// </summary>
		public int? DefaultTabID;
		public string UserRights;
		public int? UserID;
		public int UID;

		public User()
		{}
	}
}

/*
 * Signs an administrator in. Loading the page blanks the stored user id and clears the session.
 * The login button checks the trimmed credentials with user type "A", fills the session, logs the
 * attempt and sets a cookie holding the encrypted user id for one month. It then redirects to the
 * user's start page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_Login : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
		lError.Text="";
		if(Response.Cookies[GpsLocator.Constants.COOKIE_NAME]!=null)
		{
			Response.Cookies[GpsLocator.Constants.COOKIE_NAME].Values["uid"] = "";
		}			
		Session.Clear(); // Začínáme čistý štít.
    }
	
	protected void btnLogin_Click(Object sender, EventArgs e) {

		string userName ="";
		string uLogin = tLogin.Text.Trim();
		string uPassword = tPassword.Text.Trim();
		int userID = 0;
		string mainPageUrl = "Home.aspx";
		
		try
		{
			DataSet ds = GpsLocator.Data.App.Login(uLogin, uPassword, "A");
			DataTable dt = ds.Tables[0];
			// No matching row means the login or password is wrong. The failure is logged with
			// user id 0, because no id is known yet.
			if (dt.Rows.Count == 0)
			{
				GpsLocator.Data.App.UserLogAdd(userID, uLogin, "Failed");
				lError.Text = "Neplatný login nebo heslo!";
				return;
			}
			
			userID = Convert.ToInt32(dt.Rows[0]["UserID"]);
			userName = dt.Rows[0]["FirstName"].ToString() + " " + dt.Rows[0]["LastName"].ToString();
			// A per-user start page overrides Home.aspx. A leading "../" becomes the app-root
			// form, so "../App/Map.aspx" turns into "~/App/Map.aspx".
			if (dt.Rows[0]["URL"] != DBNull.Value) mainPageUrl = dt.Rows[0]["URL"].ToString().Replace("../", "~/");
			
			// Nastaveni session
			Session["UserRights"] = GpsLocator.Data.App.UserRights(userID);
			Session["UserName"] = userName;
			Session["UserID"] = userID;
			
			// log uspesne prihlaseni
			GpsLocator.Data.App.UserLogAdd(userID, uLogin, "Success");
			
			// nastaveni cookie
			HttpCookie mCookie = new HttpCookie(GpsLocator.Constants.COOKIE_NAME);
			mCookie.Values.Add("uid", GpsLocator.Security.EncryptParam(userID.ToString()));
			mCookie.Expires = System.DateTime.Now.AddMonths(1);
			Response.Cookies.Add(mCookie);
		}
		catch (Exception ex) 
		{
			GpsLocator.Log.Write(ex);
			lError.Text = "Během přihlašování došlo k chybě!";
			return;
		}
		// The redirect sits outside the try, so only a successful login reaches it. Each early
		// return leaves the user on the form with the error text shown.
		Response.Redirect(mainPageUrl);
	}
}

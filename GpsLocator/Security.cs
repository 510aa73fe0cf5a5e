using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Security.Cryptography;
using System.IO;

namespace GpsLocator
{
    /// <summary>
    /// Trida obsahujici pomocne funkce pro zabezpeceni aplikace
    /// </summary>
    public class Security
    {
        /// <summary>
        /// Stranka znazornujici nedostatecna prava
        /// </summary>
        public const string ACCESS_DENIED_PAGE = "~/AccessDenied.aspx";
        

        /// <summary>
        /// Zjisti, zda ma uzivatel pristup k urcite funkcionalite
        /// </summary>
        /// <param name="function">Retezec identifikujici funkcionalitu</param>
        /// <returns>Uzivatel ma pristup</returns>
        public static bool HasAccess(string function)
        {
            bool access = false;
            // Rights are loaded from the cookie once per session, and later calls read only the
            // session.
            if (System.Web.HttpContext.Current.Session["UserRights"] == null)
            {
                int uid = 0;
                HttpCookie cookie = System.Web.HttpContext.Current.Request.Cookies[Constants.COOKIE_NAME];
                if (cookie == null || cookie.Values["uid"] == null || cookie.Values["uid"] == "")
                {
                    // Redirect(url) ends the response, so execution does not continue for a
                    // missing cookie.
                    System.Web.HttpContext.Current.Response.Redirect("~/Login.aspx");
                }
                try
                {
                    // A cookie that fails to decrypt yields "-1", so uid becomes -1 rather than
                    // throwing.
                    uid = Convert.ToInt32(DecryptParam(cookie.Values["uid"]));

                    // Rights and UserID are stored before the detail lookup. If Rows[0] throws,
                    // rights stay in the session and only UserName is unset.
                    System.Web.HttpContext.Current.Session["UserRights"] = Data.App.UserRights(uid);
                    System.Web.HttpContext.Current.Session["UserID"] = uid;

                    DataSet ds = GpsLocator.Data.App.UserDetail(uid);
                    System.Web.HttpContext.Current.Session["UserName"] = ds.Tables[0].Rows[0]["FirstName"].ToString() + " " + ds.Tables[0].Rows[0]["LastName"].ToString();
                }
                catch (Exception exc)
                {
                    Log.Write(exc);
                }
            }
            try
            {
                // Ziska z aktualni session prava aktualniho uzivatele
                System.Collections.Generic.List<string> uRights = (System.Collections.Generic.List<string>)System.Web.HttpContext.Current.Session["UserRights"];

                // Pokud cokoliv selze, informace o pravech je nedostupna, vse skonci pristupem zakazanym
                if (uRights != null)
                {
                    // The match is exact and case-sensitive.
                    access = uRights.Contains(function);
                }
            }
            catch (Exception exc) { Log.Write(exc); }
            return access;
        }



        /// <summary>
        /// Zjisti uzivatelske ID aktualniho uzivatele
        /// </summary>
        /// <returns>UID</returns>
        public static int GetUID()
        {
            int uid = 0;
            HttpCookie cookie = System.Web.HttpContext.Current.Request.Cookies[Constants.COOKIE_NAME];
            if (cookie == null || cookie.Values["uid"] == null || cookie.Values["uid"] == "")
            {
                System.Web.HttpContext.Current.Response.Redirect("~/Login.aspx");
            }
            try
            {
                uid = Convert.ToInt32(DecryptParam(cookie.Values["uid"]));
            }
            catch (Exception exc)
            {
                Log.Write(exc);
            }
            // The result is -1 when decryption fails, and 0 when the decrypted text is not a
            // number.
            return uid;
        }

        /// <summary>
        /// Token aktualni session pro odkazy, ktere neco meni (smazani uzivatele)
        /// </summary>
        public static string SessionToken()
        {
            // The key and IV are fixed, so the token stays the same for the whole session.
            return EncryptParam(System.Web.HttpContext.Current.Session.SessionID);
        }

        /// <summary>
        /// Metoda používaná na bezpečný přenos přes Query String
        /// </summary>
        /// <param name="str">ID uživatele</param>
        /// <returns>Zašifrované ID použitelné v URl</returns>
        public static string EncryptParam(string str)
        {
            string res = "";

            try
            {
                MemoryStream ms = new MemoryStream();
                ms.Position = 0;
                Aes aes = Aes.Create();
                CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(paramKey, paramIV), CryptoStreamMode.Write);
                
                // Both methods use Encoding.Default, so text round-trips only under the same
                // default encoding.
                cs.Write(System.Text.Encoding.Default.GetBytes(str), 0, System.Text.Encoding.Default.GetBytes(str).Length);
                // Padding fills the final block, so "42" (2 bytes) becomes one 16-byte block, or
                // 32 hex characters.
                cs.FlushFinalBlock();
                ms.Position = 0;
                int i = ms.ReadByte();

                while (i > -1)  //Pop items from the stream until stream is empty
                {
                    res = res + i.ToString("x2");
                    i = ms.ReadByte();
                }

                // The bytes are read before Close, because closing the CryptoStream also closes
                // ms.
                cs.Close();
            }
            catch (Exception exc) { Log.Write(exc); }
            // The result is "" on any failure.
            return res;
        }

        /// <summary>
        /// Desifruje ID uzivatele
        /// </summary>
        /// <param name="str">Sifrovane ID, ziskane z URL nebo cookie</param>
        /// <returns></returns>
        public static string DecryptParam(string str)
        {
            string res = "-1";

            try
            {
                MemoryStream ms = new MemoryStream();
                ms.Position = 0;

                string hexPair;
                int bytecount;

                // The buffer allows at most 2048 hex characters. Longer input, odd length or
                // non-hex text throws and returns "-1".
                byte[] cipher = new byte[1024];

                for (bytecount = 0; bytecount < str.Length; bytecount += 2)
                {
                    hexPair = str.Substring(bytecount, 2);
                    cipher[bytecount / 2] = Convert.ToByte(hexPair, 16);
                }

                ms.Position = 0;
                Aes aes = Aes.Create();
                CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(paramKey, paramIV), CryptoStreamMode.Write);

                // After the loop, bytecount equals the input length, so half of it is the byte
                // count.
                cs.Write(cipher, 0, bytecount / 2);
                cs.FlushFinalBlock();
                cs.Close();
                
                // ToArray still works after the stream is closed.
                res = System.Text.Encoding.Default.GetString(ms.ToArray());
            }
            catch (Exception exc)
            {
                Log.Write(exc);
            }

            return res;

        }

        // Klic a IV (Base64) jsou v nastaveni ParamKey a ParamIV, kazda instalace si nastavi sve
        static byte[] paramKey = Convert.FromBase64String(System.Configuration.ConfigurationManager.AppSettings["ParamKey"]);
        /// <summary>
        /// Both fields are set on first use of the class. A missing or non-Base64 setting throws
        /// TypeInitializationException for every member. AES needs a key of 16, 24 or 32 bytes and
        /// an IV of 16 bytes.
        /// </summary>
        static byte[] paramIV = Convert.FromBase64String(System.Configuration.ConfigurationManager.AppSettings["ParamIV"]);
    }
}

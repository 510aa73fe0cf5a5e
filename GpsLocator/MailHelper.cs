using System;
using System.Linq;
using System.Web;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace GpsLocator
{
    /// <summary>
    /// Zajistuje odesilani zprav e-mailem
    /// </summary>
    public static class MailHelper
    {
        #region Helper methods

        // Vrati na zaklade retezce 'addr' instanci tridy System.Net.Mail.MailAddress.
        //
        // @param addr Adresa ve tvaru 'adresa (jmeno)' kde 'jmeno' je volitelne.
        // @return Adresa
        // @throw Pokud adresa neobsahuje platny vstup, je vyhozena vyjimka System.ArgumentException.
        //
        private static MailAddress ParseAddress(string addr)
        {
            // regularni vyraz pro rozpoznavani e-mailove adresy a volitelneho jmena
            string pattern = @"^(?<addr>[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,})(\s*\(\s*(?<name>[^()]*?)\s*\)){0,1}$";
            RegexOptions rxOptions = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;

            Regex rx = new Regex(pattern, rxOptions);
            Match m = rx.Match(addr);
            if (!m.Success)
            {
                throw new ArgumentException("Adresa není platná!", "addr");
            }

            Group g_addr = m.Groups["addr"];
            Group g_name = m.Groups["name"];
            if (!g_addr.Success)
            {
                throw new ArgumentException("Adresa není platná!", "addr");
            }

            string e_addr = g_addr.Value;
            string e_name = null;
            if (g_name.Success)
            {
                e_name = g_name.Value;
            }

            // A null name gives a MailAddress with no display name.
            return new MailAddress(e_addr, e_name);
        }

        #endregion

        /// <summary>
        /// Odesila poštu v zadaným formátu, parametr "to" a "cc" muzou byt oddelene strednikem
        /// </summary>
        public static void SendMail(string from, string to, string cc, string subject, string body, bool html, Attachment attachment)
        {
            using SmtpClient smtp_client = new SmtpClient();

            using MailMessage msg = new MailMessage();

            
            // Odesilatel
            if (!string.IsNullOrEmpty(from))
            {
                // Trim is required because the anchored pattern rejects surrounding spaces. An
                // empty sender leaves From as the MailMessage constructor set it.
                msg.From = ParseAddress(from.Trim());
            }
            

            // Komu - formatu [name@host]
            if (!string.IsNullOrEmpty(to))
            {
                // Empty entries are dropped, but a space-only entry trims to "" and throws. One
                // invalid address throws ArgumentException before anything is sent.
                foreach (string s in to.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    msg.To.Add(ParseAddress(s.Trim()));
                }
            }


            // Komu - kopie - formatu [name@host]
            if (!string.IsNullOrEmpty(cc))
            {
                foreach (string s in cc.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    msg.CC.Add(ParseAddress(s.Trim()));
                }
            }


            msg.Subject = subject;
            msg.Body = body;
            msg.IsBodyHtml = html;

            if (attachment != null)
            {
                // Disposing msg at the end of the method also disposes this attachment, so the
                // caller cannot reuse it.
                msg.Attachments.Add(attachment);
            }

            // Send failures propagate to the caller.
            smtp_client.Send(msg);
        }



        public static void SendMailFormatBody(string from, string to, string cc, string subject, string bodyTemplate, bool html, Attachment attachment, params string[] bodyParams)
        {
            // Literal braces in the template must be doubled, and a placeholder index beyond
            // bodyParams throws FormatException.
            string body = string.Format(bodyTemplate, bodyParams);
            SendMail(from, to, cc, subject, body, html, attachment);
        }
    }
}

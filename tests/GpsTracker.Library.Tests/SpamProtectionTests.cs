using System;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI.SpamProtection;
using Telerik.Web.UI.SpamProtection.Captcha;
using Xunit;

namespace GpsTracker.Tests
{
    /// <summary>A SpamProtector whose page-side steps a test takes in the page's order.</summary>
    internal class ExposedProtector : SpamProtector
    {
        public CaptchaProtector Captcha { get { return captcha; } }

        /// <summary>The render of a GET: a new captcha is handed out; returns the control state saved with the page.</summary>
        public object Render()
        {
            captcha.GenerateNewCaptcha();
            return SaveControlState();
        }

        /// <summary>The post back: control state, then the posted text, then validation.</summary>
        public bool Post(object state, string typed)
        {
            LoadControlState(state);
            ((TextBox)FindControl("SpamProtectorPanel").FindControl("CaptchaTextBox")).Text = typed;
            LoadPostData(UniqueID, null);
            Validate();
            return IsValid;
        }
    }

    /// <summary>The captcha rule of SpamProtector: the typed text of the image handed out, in time.</summary>
    public class SpamProtectionTests
    {
        private static readonly PropertyInfo Text = typeof(CaptchaImage).GetProperty("Text", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly PropertyInfo RenderedAt = typeof(CaptchaImage).GetProperty("RenderedAt", BindingFlags.NonPublic | BindingFlags.Instance);

        [Fact]
        public void CaptchaWithTheRightTextIsValid_WrongOrLateIsNot()
        {
            ExposedProtector get = new ExposedProtector { EnableCaptcha = true, CaptchaMaxTimeout = 5 };
            object state = get.Render();
            string text = (string)Text.GetValue(get.Captcha.CaptchaImage);
            Assert.Equal(5, text.Length);

            ExposedProtector right = new ExposedProtector { EnableCaptcha = true, CaptchaMaxTimeout = 5 };
            Assert.True(right.Post(state, text.ToLowerInvariant()));
            ExposedProtector again = new ExposedProtector { EnableCaptcha = true, CaptchaMaxTimeout = 5 };
            Assert.False(again.Post(state, text));
            Assert.Equal("CAPTCHA session expired", again.ErrorMessage);

            state = get.Render();
            ExposedProtector wrong = new ExposedProtector { EnableCaptcha = true, CaptchaMaxTimeout = 5 };
            Assert.False(wrong.Post(state, text + "X"));
            Assert.Equal("CAPTCHA invalid input", wrong.ErrorMessage);
            // A disabled protector blocks nothing.
            Assert.True(new ExposedProtector { EnableCaptcha = true, CaptchaMaxTimeout = 5, Enabled = false }.Post(get.Render(), text + "X"));

            ExposedProtector lateGet = new ExposedProtector { EnableCaptcha = true, CaptchaMaxTimeout = 5 };
            state = lateGet.Render();
            RenderedAt.SetValue(lateGet.Captcha.CaptchaImage, DateTime.Now.AddMinutes(-6));
            ExposedProtector late = new ExposedProtector { EnableCaptcha = true, CaptchaMaxTimeout = 5 };
            Assert.False(late.Post(state, (string)Text.GetValue(lateGet.Captcha.CaptchaImage)));
            Assert.Equal("CAPTCHA session expired", late.ErrorMessage);
        }
    }
}

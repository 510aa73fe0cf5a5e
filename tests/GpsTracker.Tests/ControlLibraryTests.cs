/*
 * Drives the example application over HTTP and checks the markup, the embedded scripts and the
 * postback results of each control on its pages. Each test opens a page in a fresh Browser, so
 * tests share no cookies or form state. Most tests first assert on the rendered HTML, then post a
 * button or raise a postback and assert on a label that the page fills from the control's event.
 * Fetch and Script load the resources the page links to, so a test can also check that scripts,
 * styles and images are served and have the expected content type.
 */
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace GpsTracker.Tests
{
    /// <summary>The controls of library 003 on the example application (scripts/examples.sh).</summary>
    public class ControlLibraryTests
    {
        /// <summary>
        /// Base address for every page and resource in this class. Relative paths in Open and Fetch
        /// are resolved against it.
        /// </summary>
        internal static readonly string ExamplesUrl = ConfigurationManager.AppSettings["ExamplesUrl"];

        /// <summary>
        /// A new Browser on each call, so a test never sees the cookies or posted values of another
        /// test.
        /// </summary>
        private static Browser Open(string page)
        {
            return new Browser(ExamplesUrl).Get(page);
        }

        /// <summary>The body of a URL of the page (a script, a style sheet, an image), with its type.</summary>
        private static string Fetch(string url, out string contentType)
        {
            // The URL is HTML-decoded first because it comes from an attribute in the markup,
            // where an ampersand in a query string appears as &amp;. A rooted path such as
            // /WebResource.axd?d=… replaces the path of ExamplesUrl, and a relative one is
            // resolved against it.
            HttpResponseMessage response = new HttpClient().GetAsync(new System.Uri(new System.Uri(ExamplesUrl), WebUtility.HtmlDecode(url))).Result;
            // Every fetch must answer 200, so a missing resource fails the test here rather than
            // later on an empty body.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // MediaType is the type without parameters such as charset, so callers compare against
            // plain values like image/gif.
            contentType = response.Content.Headers.ContentType.MediaType;
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The embedded script of the page that contains the text.</summary>
        private static string Script(Browser b, string text)
        {
            // Only scripts served through /WebResource.axd are searched. The capture stops at the
            // closing quote of the src attribute.
            foreach (Match m in Regex.Matches(b.Html, "src=\"(/WebResource.axd[^\"]+)\""))
            {
                // Each candidate is fetched in page order, and Fetch asserts status 200, so any
                // failing resource fails the test even if it is not the one wanted.
                string type, body = Fetch(m.Groups[1].Value, out type);
                // The first script whose body contains the text wins, so the text must be specific
                // enough to pick the intended script.
                if (body.Contains(text)) return body;
            }
            // Null when no script matches. A caller that passes it to Assert.Contains then fails
            // there.
            return null;
        }

        [Fact]
        public void MonitorChangesWarnsBeforeLeavingAChangedPage()
        {
            Browser b = Open("Controls.aspx");
            // The warning is wired through the page's onbeforeunload handler.
            Assert.Contains("window.onbeforeunload = confirmC;", b.Html);
            Assert.Contains("return confirmCloseChangesLocked('You haven\\u0027t saved the changes.', '', false);", b.Html);
            Assert.Contains("needToConfirm=false;", b.Html);
            // The helper functions are not inline. They must come from one of the embedded
            // scripts, found by a function name that only that script defines.
            string script = Script(b, "function checkValues");
            Assert.Contains("function confirmCloseChangesLocked(changesMsg, lockedMsg, locked)", script);
            Assert.Contains("var needToConfirm", script);
            Assert.Contains("var callAjaxFunc", script);
        }

        [Fact]
        public void ColorPickerRaisesColorChangedFromItsHiddenValue()
        {
            Browser b = Open("Controls.aspx");
            // The constructor call in the page names the skin folder, which the style sheet and
            // image fetched below must come from.
            Assert.Contains("new ColorPicker(\"cpColor\", \"/Sitefinity/Admin/Themes/Default/Skins/ColorPicker/Default\", \"\")", b.Html);
            Assert.Contains("ColorPickerManager.Create('colorpickerpalette');", b.Html);
            Assert.Contains("ColorPicker.prototype.SetColor", Script(b, "var ColorPickerManager"));
            string type;
            Assert.Contains(".sitefinityColorPicker", Fetch("/Sitefinity/Admin/Themes/Default/Skins/ColorPicker/Default/Styles.css", out type));
            // Only the content type of the image is checked. Fetch itself already asserted that
            // the image was served.
            Fetch("/Sitefinity/Admin/Themes/Default/Skins/ColorPicker/Default/Nocolor.gif", out type);
            Assert.Equal("image/gif", type);

            // The colour is posted through the picker's hidden field only. The label and the
            // re-rendered value show that the server read it and raised its change.
            b.Post("btnSave", "cpColor$colorValue", "#ff0000");
            Assert.Equal("Color: #ff0000", b.Text("lblColor"));
            Assert.Contains("value=\"#ff0000\"", b.Html);
        }

        [Fact]
        public void HelpControlsShowTheirTextOnRequest()
        {
            Browser b = Open("Controls.aspx");
            // The link's argument is HTML-encoded in the attribute, so apostrophes appear as
            // &#39;.
            Assert.Contains("href=\"javascript:toglehelpbox(&#39;hbHelp_cnt&#39;)\"", b.Html);
            // The help text is already in the page but starts hidden with display:none. The toggle
            // link only shows it.
            Assert.Matches("<div id=\"hbHelp_cnt\"[^>]*style=\"display:none;\">\\s*<p>HelpBox shows this text.</p>", b.Html);
            Assert.Contains("var Common", Script(b, "toggle: function"));
            Assert.Contains("<label for=\"tbName\">Name", b.Html);

            // The help icon must carry both an image source and a mouse-over that names the text
            // element txt_fihName. Group 1 is the icon's URL, fetched below.
            Match help = Regex.Match(b.Html, "<img id=\"fihName\"[^>]*src=\"([^\"]+)\"[^>]*onMouseOver=\"return escape\\(&#39;txt_fihName&#39;\\)\"");
            Assert.True(help.Success);
            string type;
            Fetch(help.Groups[1].Value, out type);
            Assert.Equal("image/gif", type);
            Assert.Contains("<script type=\"text/javascript\" src=\"/RadControls/UtilControls/telerik_help.js\"></script>", b.Html);
            // The help script is checked to contain this literal pattern text, which it uses to
            // find the id inside escape('…').
            Assert.Contains("escape\\('([^']+)'\\)", Fetch("/RadControls/UtilControls/telerik_help.js", out type));
            Assert.Matches("<div id=\"txt_fihName\" class=\"inv\">\\s*The name as written in your ID card.\\s*</div>\\s*</div>", b.Html);

            Assert.Contains("<label id=\"lttCity_helpLabel\" for=\"tbCity\">City<a id=\"lttCity_helpLink\"", b.Html);
            Assert.Matches("<div class=\"rtTitle\">\\s*City\\s*</div><div class=\"rtContent\">\\s*The city you live in.", b.Html);
            // The tooltip's element id is generated, so it is read from the inline script that
            // pairs it with the help link. If the script is not found, the id is empty and the
            // next assertion fails.
            string tip = Regex.Match(b.Html, "getElementById\\('lttCity_helpLink'\\),tip=document.getElementById\\('([^']+)'\\)").Groups[1].Value;
            Assert.Contains("<div id=\"" + tip + "\" class=\"RadToolTip\"", b.Html);
            Assert.Contains("addEventListener('click'", b.Html);
        }

        [Fact]
        public void DialogIsRegisteredWithTheManagerAndMessageShowsAfterAnAction()
        {
            Browser b = Open("Controls.aspx");
            // The dialog is rendered hidden and absolutely positioned, and only becomes usable
            // once it is added to the manager on the next line.
            Assert.Matches("<div id=\"dlgInfo\" class=\"Dialog\" style=\"display:none;position:absolute;\">", b.Html);
            Assert.Contains("DialogManager.GetInstance().AddDialog(new DialogWindow('dlgInfo'));", b.Html);
            Assert.Contains("DialogManager.GetInstance = function", Script(b, "function DialogWindow"));
            // The message must not exist before the action, so its presence after the postback
            // proves the button produced it.
            Assert.DoesNotContain("msgInfo", b.Html);

            b.Post("btnMessage");
            Assert.Matches("<div id=\"msgInfo\" class=\"success\"[^>]*>\\s*<strong>Saved.</strong>", b.Html);
            // The fade call is checked with its exact arguments, as the page writes them.
            Assert.Contains("FadeFromYellow('msgInfo', 132, 172, 87)", b.Html);
            // Each of these functions is looked up on its own, so the test does not depend on
            // which embedded script holds it.
            Assert.Contains("function FadeFromYellow(id, r, g, b)", Script(b, "FadeFromYellow"));
            Assert.Contains("function blendColor", Script(b, "blendColor"));
            Assert.Contains("function sfGetElement", Script(b, "sfGetElement"));
        }

        [Fact]
        public void LetterSelectorRaisesTheClickedLetter()
        {
            Browser b = Open("Controls.aspx");
            // The label must show B after this postback, so this test fixes which link the target
            // lsLetters$ctl01 is.
            b.PostBack("lsLetters$ctl01");
            Assert.Equal("Letter: B", b.Text("lblLetter"));
        }

        [Fact]
        public void PagerStartsOnPageOneAndMovesToTheChosenPage()
        {
            Browser b = Open("Controls.aspx");
            // Page one is marked as selected, and no previous-page link is rendered there.
            Assert.Contains("sf_PagerSelItem\">1</a>", b.Html);
            Assert.DoesNotContain("PreviousPage", b.Html);
            // The target of the link whose text is 3 is read from the markup. [^&]+ stops at the
            // first ampersand, which starts the encoded closing quote &#39;, so the capture is the
            // bare control name.
            b.PostBack(Regex.Match(b.Html, "__doPostBack\\(&#39;(pgrList\\$[^&]+)&#39;,&#39;&#39;\\)\">3</a>").Groups[1].Value);
            Assert.Equal("Page: 3", b.Text("lblPage"));
            Assert.Contains("sf_PagerSelItem\">3</a>", b.Html);
            // Taken after the move to page 3, so next must land on page 4.
            b.PostBack(Regex.Match(b.Html, "__doPostBack\\(&#39;(pgrList\\$[^&]+NextPage)&#39;").Groups[1].Value);
            Assert.Equal("Page: 4", b.Text("lblPage"));
            Assert.Contains("sf_PagerSelItem\">4</a>", b.Html);
        }

        [Fact]
        public void ShowHideFromItsDefaultTemplateSwitchesHoldersAndRaisesShowAndHide()
        {
            Browser b = Open("Controls.aspx");
            Assert.Contains(">Show details</a>", b.Html);
            Assert.DoesNotContain("The details that ShowHide shows.", b.Html);
            // The links sit inside two nested naming containers of the default template, hence the
            // double ctl00 in their names.
            b.PostBack("shDetails$ctl00$ctl00$showLink");
            Assert.Equal("Shown", b.Text("lblShowHide"));
            Assert.Contains("The details that ShowHide shows.", b.Html);
            // The show link is gone once the details are shown, so the two holders are never
            // rendered together.
            Assert.DoesNotContain(">Show details</a>", b.Html);
            b.PostBack("shDetails$ctl00$ctl00$hideLink");
            Assert.Equal("Hidden", b.Text("lblShowHide"));
            Assert.DoesNotContain("The details that ShowHide shows.", b.Html);
        }

        [Fact]
        public void ListsRenderTheirGroupsAndKeepTheChosenItems()
        {
            Browser b = Open("Controls.aspx");
            Assert.Matches("<optgroup label=\"Bohemia\">\\s*<option value=\"PRG\">Prague</option>", b.Html);
            Assert.Matches("<div id=\"rblSize\">\\s*<ul>\\s*<li><input id=\"rblSize_0\" type=\"radio\" name=\"rblSize\" value=\"S\" /><label for=\"rblSize_0\">Small</label></li>", b.Html);

            // All three lists are posted at once, so a single save checks that each keeps its own
            // choice.
            b.Post("btnSave", "ogCities", "BRQ", "rblSize", "M", "trblCities", "1");
            Assert.Equal("Size: M", b.Text("lblChoice"));
            Assert.Contains("<input id=\"rblSize_1\" type=\"radio\" name=\"rblSize\" value=\"M\" checked=\"checked\" />", b.Html);
            // The group label is HTML-encoded, so the & in it appears as &amp;.
            Assert.Matches("<optgroup label=\"Moravia &amp; Silesia\">\\s*<option selected=\"selected\" value=\"BRQ\">Brno</option>", b.Html);
            // This asserts that the posted value 1 comes back as the checked Brno item.
            Assert.Contains("<input value=\"1\" type=\"radio\" name=\"trblCities\" checked=\"checked\" />Brno", b.Html);
        }

        [Fact]
        public void BaseGuidSelectorGivesTheIdsOfTheCheckedItems()
        {
            Browser b = Open("Controls.aspx");
            Assert.Contains("ParentID=\"22222222-2222-2222-2222-222222222222\"", b.Html);
            // No button is posted. __EVENTTARGET names the list, so the server raises the list's
            // change with the value specific. That must happen first, because the repeater whose
            // checkbox is posted next only takes part in the form after this change.
            b.Post(null, "__EVENTTARGET", "gsCities$ctl00$ctl00$list", "gsCities$ctl00$ctl00$list", "specific");
            b.Post("btnSave", "gsCities$ctl00$ctl00$repeater$ctl01$selectedCheckbox", "on");
            // The label lists the ID of the checked item, the same ID as the ParentID attribute in
            // the first page.
            Assert.Equal("Cities: 22222222-2222-2222-2222-222222222222", b.Text("lblCities"));
        }

        [Fact]
        public void TextBoxExAndLiteralsShowTheirValues()
        {
            Browser b = Open("Controls.aspx");
            // Formatted values written by the text box and the literals.
            Assert.Contains("2026-12-14 10:30", b.Html);
            Assert.Contains("$12.50", b.Html);
            // The suffix _3 of the element id matches the hint number in its text.
            Assert.Contains("<span id=\"hbHint_lblHintText_3\">Hint number 3</span>", b.Html);
            Assert.Contains("<link href=\"/Styles/example.css\" type=\"text/css\" rel=\"stylesheet\"", b.Html);
            Assert.Matches("<script[^>]*src=\"/Scripts/example.js\"", b.Html);
            string type;
            // Fetching the linked script proves that the registered path is served, not only
            // written into the page.
            Assert.Contains("exampleScriptLoaded", Fetch("/Scripts/example.js", out type));

            b.Post("btnSave", "tbxCode", "abc");
            Assert.Equal("Checked: abc", b.Text("lblCode"));
        }

        [Fact]
        public void ControlHelperFindsOutsideItsNamingContainerAndNamesADetachedOne()
        {
            // Post returns the Browser, so the page can be opened and posted in one expression.
            Browser b = Open("Controls.aspx").Post("btnFind");
            Assert.Equal("Found lblColor. Parameter container detached has no naming container.", b.Text("lblHelper"));
        }

        [Fact]
        public void CmsWizardMovesForwardAndBackOnlyWhereTheStepAllowsIt()
        {
            Browser b = Open("Controls.aspx");
            Assert.Contains("Step 1", b.Html);
            b.Post("next1");
            Assert.Equal("From step 1 to step 2", b.Text("lblStep"));
            Assert.Contains("Step 2", b.Html);
            // On step 2, back is refused. The page stays on step 2 and the label keeps its
            // previous text.
            b.Post("back2");
            Assert.Contains("Step 2", b.Html);
            Assert.Equal("From step 1 to step 2", b.Text("lblStep"));
            b.Post("next2");
            Assert.Contains("Step 3", b.Html);
            // On step 3, back is allowed and the label records the move from 3 to 2.
            b.Post("back3");
            Assert.Equal("From step 3 to step 2", b.Text("lblStep"));
            Assert.Contains("Step 2", b.Html);
        }

        [Fact]
        public void PropertyViewChangesTheDesignedControlsProperties()
        {
            Browser b = Open("Designer.aspx");
            Assert.Contains("<span class=\"selected\">HyperLink</span>", b.Html);
            // 3 is the value of the BorderStyle enum that the page renders as Dashed.
            b.Post("btnApply", "pvLink$Text", "Changed link", "pvLink$ForeColor", "#FF0000", "pvLink$BorderStyle", "3");
            Assert.Contains(">Changed link</a></p>", b.Html);
            // Mono's colour converter gives #FF0000 the name of the known colour.
            Assert.Matches("<a id=\"hlDesigned\"[^>]*style=\"border-style:Dashed;color:(#FF0000|Red);", b.Html);
            Assert.Matches("value=\"(#FF0000|Red)\" name=\"pvLink\\$ForeColor\"", b.Html);

            // The Edit link of a complex property is found by its text, and its postback opens the
            // sub-properties of Font.
            b.PostBack(Regex.Match(b.Html, "__doPostBack\\(&#39;(pvLink\\$[^&]+)&#39;,&#39;&#39;\\)\">Edit</a>").Groups[1].Value);
            Assert.Contains("Font (System.Web.UI.WebControls.FontInfo)", b.Html);
            // The Bold field exists only after the Font editor is open, so this post must follow
            // the Edit postback.
            b.Post("btnApply", "pvLink$Bold", "True");
            Assert.Contains("font-weight:bold", b.Html);
        }

        [Fact]
        public void PropertyEditorDialogEditsAPropertyThroughItsWebEditor()
        {
            Browser b = Open("Designer.aspx");
            // .*? is lazy and . does not match line breaks, so this finds the first Select link
            // after lblNavigateUrl on the same line.
            Match select = Regex.Match(b.Html, "lblNavigateUrl.*?__doPostBack\\(&#39;(pvLink\\$[^&]+)&#39;,&#39;&#39;\\)\">Select</a>");
            Assert.True(select.Success, "no Select link");
            b.PostBack(select.Groups[1].Value);
            Assert.Contains("<h3 class=\"title\">URL</h3>", b.Html);
            Assert.Contains("PropertyDlg.css", b.Html);
            string type;
            Assert.Contains(".coverDiv", Fetch("/Sitefinity/Admin/Themes/Default/PropertyDlg.css", out type));
            // The editor's submit button is raised through __EVENTTARGET, using the name that the
            // page gives that button.
            b.Post(null, "__EVENTTARGET", b.FieldName("submitButton"), "url", "http://example.test/");
            Assert.Equal("Property changed", b.Text("lblChanged"));
            Assert.Contains("<a id=\"hlDesigned\" href=\"http://example.test/\">", b.Html);
        }

        [Fact]
        public void SpamProtectorDesignerWritesItsFieldsIntoTheProtector()
        {
            Browser b = Open("Designer.aspx");
            Assert.Contains("id=\"spDesigned_CaptchaImage\"", b.Html);
            // A null value for EnableCaptcha leaves the checkbox unposted. The last assertion
            // checks that it is no longer checked.
            b.Post("btnApply", "CaptchaImageWidth", "240", "EnableCaptcha", null);
            // The width is written back into the designer's own field, which lives inside the
            // naming containers of sdSpam.
            Assert.Contains("value=\"240\" name=\"sdSpam$ctl00$ctl00$CaptchaImageWidth\"", b.Html);
            Assert.DoesNotContain("sdSpam_ctl00_ctl00_EnableCaptcha\" type=\"checkbox\" name=\"sdSpam$ctl00$ctl00$EnableCaptcha\" checked", b.Html);
        }

        [Fact]
        public void SpamProtectorRefusesAWrongCaptchaAndServesItsImage()
        {
            Browser b = Open("Spam.aspx?use=captcha");
            // The image URL is relative to the page, so it is fetched below with a leading slash.
            string image = Regex.Match(b.Html, "src=\"(CaptchaImage.axd\\?guid=[^\"]+)\"").Groups[1].Value;
            string type;
            Fetch("/" + image, out type);
            Assert.Equal("image/jpeg", type);
            // A guid the handler does not know still returns an image, a GIF instead of the JPEG.
            Fetch("/CaptchaImage.axd?guid=unknown", out type);
            Assert.Equal("image/gif", type);

            // The wrong text is posted to both CAPTCHA fields that the page may render.
            b.Post("btnSend", "protector$CaptchaTextBox", "wrong", "spProtect$CaptchaTextBox", "wrong");
            Assert.Equal("Refused: CAPTCHA invalid input", b.Text("lblResult"));
        }

        [Fact]
        public void SpamProtectorRefusesAFilledHiddenTextBoxOrAPostTooSoon()
        {
            Browser b = Open("Spam.aspx?use=hidden");
            Assert.Contains("<input type=\"text\" name=\"spProtect$HiddenTextBox\" id=\"spProtect_HiddenTextBox\" style=\"display:none;\" />", b.Html);
            // A visitor never sees the text box, which is hidden with display:none, so any text in
            // it is treated as a bot.
            b.Post("btnSend", "spProtect$HiddenTextBox", "I am a bot");
            Assert.Equal("Refused: Hidden textbox filled", b.Text("lblResult"));
            b.Post("btnSend", "spProtect$HiddenTextBox", "");
            Assert.Equal("Accepted", b.Text("lblResult"));

            b = Open("Spam.aspx?use=time");
            b.Post("btnSend");
            Assert.Equal("Refused: Submission too fast.", b.Text("lblResult"));
            // The 2100 ms wait is what lets the second post on the same page pass the time check.
            Thread.Sleep(2100);
            b.Post("btnSend");
            Assert.Equal("Accepted", b.Text("lblResult"));

            string trap;
            // Only the status is checked: Fetch asserts 200.
            Fetch("/BotTrap.axd?guid=test", out trap);
        }
    }
}

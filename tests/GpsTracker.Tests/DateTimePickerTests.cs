/*
 * Checks the date picker on its example page: opening and closing the calendar, picking a day, and
 * reading the value back through a validator and a label. Every test finds the toggle button by
 * its + or - label, because the button's name inside dtpDate is generated.
 */
using System.Configuration;
using System.Text.RegularExpressions;
using Xunit;

namespace GpsTracker.Tests
{
    /// <summary>017's DateTimePicker on its example page (scripts/examples.sh).</summary>
    public class DateTimePickerTests
    {
        private static Browser Page()
        {
            return new Browser(ConfigurationManager.AppSettings["ExamplesUrl"]).Get("DateTimePicker.aspx");
        }

        /// <summary>The picker's button: the submit input showing the expand or collapse label.</summary>
        private static string Button(Browser b)
        {
            // Matches the input whose value is + (closed) or - (open) and returns its name. If no
            // such input exists, the result is empty.
            return Regex.Match(b.Html, "name=\"(dtpDate\\$[^\"]+)\" value=\"[+-]\"").Groups[1].Value;
        }

        [Fact]
        public void ButtonOpensAndClosesTheCalendar()
        {
            Browser b = Page();
            // Day links post back through dtpDate, so their absence shows that the calendar is
            // closed.
            Assert.DoesNotContain("__doPostBack('dtpDate$", b.Html);
            b.Post(Button(b));
            Assert.Contains("__doPostBack('dtpDate$", b.Html);
            // While the calendar is open, the text box is rendered disabled.
            Assert.Matches("name=\"dtpDate\\$txtDate\"[^>]*disabled", b.Html);
            Assert.Contains("value=\"-\"", b.Html);
            b.Post(Button(b));
            Assert.DoesNotContain("__doPostBack('dtpDate$", b.Html);
        }

        [Fact]
        public void PickedDayFillsTheBoxRaisesSelectionChangedAndReadsBack()
        {
            Browser b = Page();
            // The date text is posted along with the toggle, so the calendar opens on the month of
            // that date.
            b.Post(Button(b), "dtpDate$txtDate", "3/10/2026");
            Assert.Contains(">March 2026<", b.Html);
            // Captures the postback target and the numeric argument of the link for day 15. The
            // server gets both back in the PostBack below.
            Match day = Regex.Match(b.Html, "__doPostBack\\('(dtpDate\\$[^']+)','(\\d+)'\\)\"[^>]*>15</a>");
            Assert.True(day.Success, "no link for March 15");
            b.PostBack(day.Groups[1].Value, day.Groups[2].Value);
            // The box shows the picked day in month/day/year form, while the labels use
            // year-month-day.
            Assert.Equal("3/15/2026", b.Value("dtpDate_txtDate"));
            Assert.Equal("Picked: 2026-03-15", b.Text("lblPicked"));
            b.Post("btnCheck");
            Assert.Equal("Date: 2026-03-15", b.Text("lblValue"));
        }

        [Fact]
        public void TextThatIsNoDateFailsTheValidator_AnEmptyBoxIsMinValue()
        {
            Browser b = Page().Post("btnCheck", "dtpDate$txtDate", "not a date");
            // Text that does not parse as a date fails the validator, which shows its message.
            Assert.Matches("<span id=\"cvDate\"[^>]*>Not a date</span>", b.Html);

            // An empty box is not an error: the value reads as no date and the validator stays
            // silent.
            b.Post("btnCheck", "dtpDate$txtDate", "");
            Assert.Equal("No date", b.Text("lblValue"));
            Assert.DoesNotContain("Not a date", b.Html);
        }
    }
}

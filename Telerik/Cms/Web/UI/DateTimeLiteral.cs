using System;
using System.ComponentModel;
using System.Web.UI;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Provides simple write-only literal text server control, which can render described Date object.
    /// </summary>
    [ToolboxData("<{0}:DateTimeLiteral runat=\"server\"></{0}:DateTimeLiteral>")]
    public class DateTimeLiteral : Control, ITextControl
    {
        #region Public Properties

        /// <summary>
        /// Get or set the format string applied to the observed Date.
        /// </summary>
        [DefaultValue("")]
        [Category("Appearance")]
        public virtual string DateFormatString
        {
            get
            {
                // The key is "DataFormatString", not the property name. Any code reading this
                // ViewState entry must use the same key.
                object dateFormatString = base.ViewState["DataFormatString"];
                if (dateFormatString != null)
                {
                    return (string)dateFormatString;
                }
                return string.Empty;
            }
            set
            {
                base.ViewState["DataFormatString"] = value;
            }
        }

        /// <summary>
        /// Get or set Text representation of internal Date object.
        /// </summary>
        [DefaultValue("")]
        [Category("Appearance")]
        public virtual string Text
        {
            get
            {
                // DateTime.MinValue stands for "no date" and renders as empty text, so a real
                // MinValue date cannot be shown.
                if (Date == DateTime.MinValue)
                {
                    return String.Empty;
                }

                if (!String.IsNullOrEmpty(DateFormatString))
                {
                    // Uses the current culture. With "d" the output is the culture's short date
                    // pattern.
                    return Date.ToString(DateFormatString);
                }
                return Date.ToString();
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    // Empty or null text clears the date back to the MinValue marker.
                    Date = DateTime.MinValue;
                    return;
                }

                // Parsed with the current culture; text that does not parse throws
                // FormatException.
                Date = DateTime.Parse(value);
            }
        }

        /// <summary>
        /// Get or set observed Date.
        /// </summary>
        [Category("Appearance")]
        public virtual DateTime Date
        {
            get
            {
                object date = base.ViewState["Date"];
                if (date != null)
                {
                    return (DateTime)date;
                }
                return DateTime.MinValue;
            }
            set
            {
                base.ViewState["Date"] = value;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Renders Literal representation of internal Date object.
        /// </summary>
        /// <param name="writer">Provide output stream.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write(this.Text);
        }
    
        #endregion
    }
}

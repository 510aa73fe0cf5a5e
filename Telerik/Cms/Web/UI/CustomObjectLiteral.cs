using System;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// A control which is able to format and write any custom object.
    /// </summary>
    public class CustomObjectLiteral : LiteralControl
    {
        /// <summary>
        /// Lives only for the current request; only Text, the type name and the format string go
        /// into ViewState.
        /// </summary>
        private object data;

        /// <summary>
        /// The type of the underlying object.
        /// </summary>
        /// <remarks>
        /// This type is automatically written to ViewState in order to preserve the object data when Text is not set.
        /// </remarks>
        public virtual Type FormattedObjectType
        {
            get
            {
                object o = base.ViewState["FormattedObjectType"];
                if (o != null)
                {
                    // Only FullName is stored, so Type.GetType finds the type only in the calling
                    // assembly or mscorlib; otherwise it returns null.
                    return Type.GetType((string)o);
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // A null value throws here, because FullName is read before storing.
                base.ViewState["FormattedObjectType"] = value.FullName;
            }
        }

        /// <summary>
        /// A format string that will be applied to the underlying data object.
        /// </summary>
        [DefaultValue("")]
        [Category("Behavior")]
        public virtual string DataFormatString
        {
            get
            {
                object o = base.ViewState["DataFormatString"];
                if (o != null)
                {
                    return (string)o;
                }
                return string.Empty;
            }
            set
            {
                base.ViewState["DataFormatString"] = value;
            }
        }

        /// <summary>
        /// This method formats the data object, according to the provided DataFormatString.
        /// </summary>
        /// <param name="dataValue">The object that will be formatted.</param>
        /// <returns>Returns the object in string format.</returns>
        protected virtual string FormatDataValue(object dataValue)
        {
            if (dataValue == null)
            {
                return string.Empty;
            }

            string dataFormatString = this.DataFormatString;
            if (dataFormatString.Length == 0)
            {
                return dataValue.ToString();
            }
            // The format must contain a placeholder such as "{0:C}", or the value is left out.
            // 12.5 with "{0:C}" gives a currency string in the current culture.
            return string.Format(CultureInfo.CurrentCulture, dataFormatString, new object[] { dataValue });
        }

        /// <summary>
        /// Get or set the underlying data object. Adding data to this object is equivalent to set the Text element.
        /// </summary>
        public virtual object Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        /// <summary>
        /// Perform the appropriate object conversion (if necessary) and start formatting the object.
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(HtmlTextWriter output)
        {
            // Data set in code takes precedence over Text. The converted object is kept in data,
            // so later renders of this instance skip conversion.
            if (data == null)
            {
                data = this.GetObjectFromText(Text);
            }
            if (data != null)
            {
                output.Write(FormatDataValue(data));
            }
        }

        /// <summary>
        /// Attempts to convert the given text input into the declared object.
        /// </summary>
        /// <param name="text">A string value to be converted.</param>
        /// <returns>A converted object.</returns>
        protected virtual object GetObjectFromText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            Type formattedObjectType = this.FormattedObjectType;
            if (formattedObjectType == null)
            {
                // With no declared type the text itself is the data and is formatted as a string.
                return text;
            }

            TypeConverter converter = TypeDescriptor.GetConverter(formattedObjectType);
            object output;
            if (converter.CanConvertFrom(typeof(string)))
            {
                try
                {
                    output = converter.ConvertFromString(text);
                }
                catch
                {
                    output = text;
                }
            }
            else
            {
                // A type with no string converter yields null, so nothing renders even when Text
                // is set.
                return null;
            }
            return output;
        }
    }
}

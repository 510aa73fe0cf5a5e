/*
 * Declares the events a type editor host raises when editing is canceled or about to be saved.
 * Also declares the argument type that carries a changed value with an optional provider name, and
 * a handler delegate for property value changes.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Represents a type editor host
    /// </summary>
    public interface IWebUITypeEditorHost 
    {   
        event EventHandler<EventArgs> Canceled;
        event EventHandler<CancelEventArgs> Saving;
    }

    public class ValueChangedEventArgs : EventArgs
    {
        private string providerName;
        private object value;

        /// <summary>
        /// ProviderName stays null when this constructor is used.
        /// </summary>
        public ValueChangedEventArgs(object value)
        {
            this.value = value;
        }

        public ValueChangedEventArgs(object value, string providerName) 
        {
            this.value = value;
            this.providerName = providerName;
        }

        public object Value
        {
            get { return value; }
        }

        public string ProviderName
        {
            get { return providerName; }
        }
    }

    public delegate void PropertyValueChangedEventHandler(object source, PropertyValueChangedEventArgs e);
}

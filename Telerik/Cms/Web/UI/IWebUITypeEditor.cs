using System;
using System.Drawing.Design;
using System.Web.UI;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Represents a type editor.
    /// </summary>
    public interface IWebUITypeEditor
    {
        System.Drawing.Design.UITypeEditorEditStyle GetEditStyle();
        void EditValue(Object value);

        /// <summary>
        /// The value being edited. Editors report changes through ValueChanged.
        /// </summary>
        object Value 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// The description of the editor used when representing the editor object in the designer.
        /// </summary>
        string Title 
        { 
            get; 
        }

        /// <summary>
        /// Settable context objects for the editor; what they hold is up to the host.
        /// </summary>
        object TypeContainer 
        { 
            get; 
            set; 
        }

        Control HostControl 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Indicates whether to automatically select the current value or not.
        /// </summary>
        bool AutoSelect
        {
            get;
            set;
        }

        event EventHandler<ValueChangedEventArgs> ValueChanged;
    }
}

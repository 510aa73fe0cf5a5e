using System.Collections.Generic;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Represents a control property editor.
    /// </summary>
    public interface IControlPropertyEditor : IWebUITypeEditor
    {
        /// <summary>
        /// Values that other properties depend on, keyed by property name.
        /// </summary>
        IDictionary<string, object> DependentProperties 
        { 
            get; 
        }
    }
}

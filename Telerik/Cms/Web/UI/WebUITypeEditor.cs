using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Web.UI.Design;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Abstract class that willl be used to define web-edit editors that manage value types. Inherits from composite control.
    /// The subclasses will provide UI for editing the values at run time.
    /// </summary>
    /// <typeparam name="T">Specifies the .NET type of the value that the editor will handle</typeparam>
    public abstract class WebUITypeEditor<T> : CompositeControl, IWebUITypeEditor
    {
        #region Properties

        /// <summary>
        /// Get/set the edited value
        /// </summary>
        public abstract T Value
        {
            get;
            set;
        }

        public virtual UITypeEditorEditStyle GetEditStyle()
        {
            // Defaults to no edit style; subclasses override to request a dialog or drop-down.
            return UITypeEditorEditStyle.None;
        }

        object IWebUITypeEditor.Value
        {
            get
            {
                // Non-generic access to Value for callers that work through IWebUITypeEditor.
                return this.Value;
            }
            set
            {
                // The cast throws InvalidCastException when the object is not a T; a null converts
                // only when T is a reference or nullable type.
                this.Value = (T)value;
            }
        }
        /// <summary>
        /// Gets the title of the type editor. This is visualized in "legend" element of the editor user interface.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// A <see cref="T:System.String"/> that is the title of the property editor.
        /// </returns>
        public virtual string Title
        {
            // Empty by default, so the legend shows no title unless a subclass overrides this.
            get { return String.Empty; }
        }

        /// <summary>
        /// Gets or sets container of the edited value.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// A value of type <see cref="T:System.Object"/> that is the container of the
        /// edited value.
        /// </returns>
        public virtual object TypeContainer
        {
            get { return this.typeContainer; }
            set { this.typeContainer = value; }
        }

        /// <summary>
        /// Gets or sets the host control.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// A <see cref="T:System.Web.UI.Control"/> that is the host control.
        /// </returns>
        public virtual Control HostControl
        {
            get { return this.hostControl; }
            set { this.hostControl = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value is automatically selected on focus.
        /// Subclasses can override it to return some flag instead of default false
        /// </summary>
        public virtual bool AutoSelect
        {
            get
            {
                // Always false here and the setter discards the value; subclasses that support
                // auto-select must override both accessors.
                return false;
            }
            set
            {
            }
        }

        #endregion

        /// <summary>
        /// Set the edited value in the control.
        /// </summary>
        /// <param name="value"></param>
        public virtual void EditValue(T value)
        {
        }

        void IWebUITypeEditor.EditValue(object value)
        {
            // Routes the untyped call to the typed overload; the same cast rules as the Value
            // setter apply.
            EditValue((T)value);
        }

        /// <summary>
        /// Raises the ValueChanged event of the type editor.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnValueChanged(ValueChangedEventArgs e)
        {
            // No subscribers means nothing is raised and no exception occurs.
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when the value edited by the web editor is changed.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        private object typeContainer;
        private Control hostControl;
    }

}

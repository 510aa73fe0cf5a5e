/*
 * Shows an in-place editor for one property of an object and reports the edited value back. Show
 * stores the property name, editor type name, initial data and the object being edited, then marks
 * child controls as not created so CreateChildControls rebuilds the dialog. CreateChildControls
 * puts the template into a Container, loads the editor through GetEditor (either an .ascx path or
 * a resolved type), adds it to the editorContainer, and wires the title and buttons. A Submit
 * command, or a value change from an auto-select editor, raises PropertyChanged with a
 * PropertyValueChangedEventArgs and then calls Hide. Hide clears the type name, so the next
 * CreateChildControls builds nothing. Only the type name and property name persist across
 * postbacks, through control state; data and the type container last for the current request only.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Cms.Web.UI.Resources;
using Telerik.Utilities;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// An event args used by the <see cref="PropertyEditorDialog.PropertyChanged"/> event.
    /// </summary>
    public class PropertyValueChangedEventArgs : EventArgs
    {
        private object propertyValue;
        private string propertyName;
        /// <summary>
        /// Null when the two-argument constructor is used; the dialog passes dependent properties
        /// only when its editor implements IControlPropertyEditor.
        /// </summary>
        private IDictionary<string, object> dependentProps;

        /// <summary>
        /// Constructs a new instance of the <see cref="PropertyValueChangedEventArgs"/> class.
        /// </summary>
        /// <param name="propertyName">The <see cref="PropertyName"/>.</param>
        /// <param name="propertyValue">The <see cref="PropertyValue"/>.</param>
        public PropertyValueChangedEventArgs(string propertyName, object propertyValue)
        {
            this.propertyName = propertyName;
            this.propertyValue = propertyValue;
        }


        /// <summary>
        /// Constructs a new instance of the <see cref="PropertyValueChangedEventArgs"/> class.
        /// </summary>
        /// <param name="propertyName">The <see cref="PropertyName"/>.</param>
        /// <param name="propertyValue">The <see cref="PropertyValue"/>.</param>
        /// <param name="dependentProperties">The <see cref="DependentProperties"/>.</param>
        public PropertyValueChangedEventArgs(string propertyName, object propertyValue, IDictionary<string, object> dependentProperties)
        {
            this.propertyName = propertyName;
            this.propertyValue = propertyValue;
            // Keeps the dictionary reference itself, so handlers see the values GetEditor read
            // from the type container.
            this.dependentProps = dependentProperties;
        }

        /// <summary>
        /// Gets the name of changed the property.
        /// </summary>
        public string PropertyName
        {
            get { return this.propertyName; }
        }

        /// <summary>
        /// Gets the value of the changed property.
        /// </summary>
        public object PropertyValue
        {
            get { return this.propertyValue; }
        }
        /// <summary>
        /// Gets the properties dependent on the <see cref="PropertyEditorDialog.TypeContainer"/> 
        /// </summary>
        public IDictionary<string, object> DependentProperties
        {
            // Null unless the three-argument constructor was used.
            get { return this.dependentProps; }
        }
    }

    /// <summary>
    /// In-place dialog which resolves a web-based editor for a specific type and shows/hides it.
    /// The dialog can be templated.
    /// </summary>
    [ToolboxData("<{0}:PropertyEditorDialog runat=\"server\"></{0}:PropertyEditorDialog>")]
    public class PropertyEditorDialog : CompositeControl
    {
        /// <summary>
        /// Does nothing itself; the dialog is configured by Show and built in CreateChildControls.
        /// </summary>
        public PropertyEditorDialog()
        {
        }

        #region Public properties

        /// <summary>
        /// Gets the name of the property being edited.
        /// </summary>
        /// <value>The name of the property.</value>
        public string PropertyName
        {
            get
            {
                // Restored from control state on postback and set to null by Hide.
                return this.propertyName;
            }
        }

        /// <summary>
        /// Gets or sets the template.
        /// </summary>
        /// <value>The template.</value>
        [TemplateContainer(typeof(PropertyEditorDialog), BindingDirection.TwoWay)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue(null)]
        [Browsable(false)]
        public ITemplate ItemTemplate
        {
            get
            {
                // Null until assigned; if it is still null, CreateChildControls substitutes a
                // DefaultTemplate and keeps it in this field.
                return template;
            }
            set
            {
                this.template = value;
            }
        }

        /// <summary>
        /// Gets or sets the object which is propertyName is being edited.
        /// </summary>
        /// <value>The type container.</value>
        public object TypeContainer
        {
            get
            {
                // Not kept in control state, so on a postback it stays null unless Show or this
                // setter supplies it again before child controls are built; GetEditor then skips
                // filling dependent properties.
                return this.typeContainer;
            }
            set
            {
                this.typeContainer = value;
            }
        }

        #endregion

        #region Show and Hide

        /// <summary>
        /// Shows the specified propertyName.<see cref="PropertyName"/> for the specified type.
        /// </summary>
        /// <param name="propertyName">Name of the propertyName.</param>
        /// <param name="typeName">Type of the type.</param>
        public void Show(string propertyName, string typeName)
        {
            // Passes null data, so CreateChildControls leaves the editor's own initial value in
            // place.
            this.Show(propertyName, typeName, null);
        }

        /// <summary>
        /// Shows the specified propertyName.<see cref="PropertyName"/> for the specified type with the specified data.
        /// </summary>
        /// <param name="propertyName">Name of the propertyName.</param>
        /// <param name="typeName">Type of the type.</param>
        /// <param name="data">The data.</param>
        public void Show(string propertyName, string typeName, object data)
        {
            this.Show(propertyName, typeName, data, null);
        }

        /// <summary>
        /// Shows the specified propertyName.<see cref="PropertyName"/> for the specified type with the specified data.
        /// </summary>
        /// <param name="propertyName">Name of the propertyName.</param>
        /// <param name="typeName">Type of the type.</param>
        /// <param name="data">The data.</param>
        /// <param name="typeContainer">The type Container, i.e. the object which is propertyName is being edited.</param>
        public void Show(string propertyName, string typeName, object data, object typeContainer)
        {
            // Only typeName and propertyName reach control state; data and typeContainer apply to
            // this request only.
            this.propertyName = propertyName;
            this.typeName = typeName;
            this.data = data;
            this.typeContainer = typeContainer;

            // Makes the next EnsureChildControls call run CreateChildControls again, so the new
            // editor replaces any previous one.
            this.ChildControlsCreated = false;
        }

        /// <summary>
        /// Hides this instance.
        /// </summary>
        public void Hide()
        {
            // A null typeName makes CreateChildControls return with no children, which is how the
            // dialog disappears.
            this.typeName = null;
            this.propertyName = null;

            this.ChildControlsCreated = false;
        }

        #endregion

        #region Control's lifecycle

        /// <summary>
        /// Renders the begin tag overriden so it does not execute
        /// </summary>
        /// <param name="writer">An <see cref="T:System.Web.UI.HtmlTextWriter"></see> object that receives the control content.</param>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
        }

        /// <summary>
        /// Renders the end tag overriden so it does not execute.
        /// </summary>
        /// <param name="writer">An <see cref="T:System.Web.UI.HtmlTextWriter"></see> object that receives the control content.</param>
        public override void RenderEndTag(HtmlTextWriter writer)
        {
        }

        /// <summary>
        /// Handles the <see cref="E:Init"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            if (this.Page != null)
            {
                // Control state is used so the open editor survives postbacks even when view state
                // is disabled.
                this.Page.RegisterRequiresControlState(this);
            }
        }

        /// <summary>
        /// Loads the control state.
        /// </summary>
        /// <param name="savedState">State of the saved.</param>
        protected override void LoadControlState(object savedState)
        {
            if (savedState != null)
            {
                // Index order must match SaveControlState: 0 is the type name, 1 the property
                // name.
                object[] state = (object[])savedState;
                this.typeName = (string)state[0];
                this.propertyName = (string)state[1];
            }
        }

        /// <summary>
        /// Saves the control state.
        /// </summary>
        /// <returns></returns>
        protected override object SaveControlState()
        {
            object[] state = new object[2];
            state[0] = this.typeName;
            state[1] = this.propertyName;
            return state;
        }

        /// <summary>
        /// Creates the child controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            this.Controls.Clear();
            // With no editor type the dialog is hidden and renders nothing, because the begin and
            // end tags are also suppressed.
            if (string.IsNullOrEmpty(this.typeName)) return;

            // A fresh container each build, so no cached control references carry over from a
            // previous build.
            this.container = new Container(this);

            if (this.template == null) this.template = new DefaultTemplate();
            this.template.InstantiateIn(this.container);

            // The template must be instantiated first, because the editor is placed inside the
            // template's editorContainer.
            this.editorControl = this.GetEditor();
            this.container.EditorContainer.Controls.Add((Control)this.editorControl);

            if (this.container.Title != null)
            {
                // Falls back to the property name; for example, an editor with an empty Title that
                // edits a property named Width shows Width.
                string s = this.editorControl.Title;
                if (string.IsNullOrEmpty(s)) s = this.propertyName;
                this.container.Title.Text = s;
            }

            if (this.container.CancelButton != null)
            {
                // Cancel and Close share the Cancel command, so in Button_Command both only hide
                // the dialog.
                this.container.CancelButton.CommandName = "Cancel";
                this.container.CancelButton.Command += new CommandEventHandler(this.Button_Command);
            }

            if (this.container.CloseButton != null)
            {
                this.container.CloseButton.CommandName = "Cancel";
                this.container.CloseButton.Command += new CommandEventHandler(this.Button_Command);
            }

            if (this.container.SubmitButton != null)
            {
                this.container.SubmitButton.CommandName = "Submit";
                this.container.SubmitButton.Command += new CommandEventHandler(this.Button_Command);
            }

            if (this.container.CommandsHolder != null)
            {
                // Auto-select editors commit through ValueChanged, so the Done and Cancel commands
                // are hidden for them.
                this.container.CommandsHolder.Visible = !this.editorControl.AutoSelect;
            }

            this.Controls.Add(this.container);

            // Initial data comes only from Show in the same request; on later postbacks data is
            // null and the editor keeps the value it has itself.
            if (this.data != null)
            {
                this.editorControl.Value = this.data;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Web.UI.Control.PreRender"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> object that contains the event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if (this.Page != null)
            {
                // Adds a stylesheet link to the page header on every PreRender where Page is set,
                // even while the dialog is hidden; the href is app-relative.
                HtmlLink link = new HtmlLink();
                link.Attributes.Add("rel", "Stylesheet");
                link.Attributes.Add("type", "text/css");
                link.Href = "~/Sitefinity/Admin/Themes/Default/PropertyDlg.css";
                this.Page.Header.Controls.Add(link);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets the editor.
        /// </summary>
        /// <returns></returns>
        private IWebUITypeEditor GetEditor()
        {
            // Returns null when typeName is empty; CreateChildControls checks this before calling.
            IWebUITypeEditor editor = null;
            if (!string.IsNullOrEmpty(this.typeName))
            {
                // A name ending in .ascx, in any letter case, is loaded as a user control from
                // that virtual path; any other name is resolved as a type and loaded as a control
                // of that type.
                if (this.typeName.EndsWith(".ascx", StringComparison.OrdinalIgnoreCase))
                {
                    editor = (IWebUITypeEditor)this.Page.LoadControl(this.typeName);
                }
                else
                {
                    Type type = TypeResolutionService.ResolveType(this.typeName, true, false);

                    editor = (IWebUITypeEditor)this.Page.LoadControl(type, null);
                }

                // The editor gets the object being edited and this dialog as its host before any
                // value is assigned.
                editor.TypeContainer = this.typeContainer;
                editor.HostControl = this;

                // Subscribed on each build because each build loads a new editor instance.
                editor.ValueChanged += new EventHandler<ValueChangedEventArgs>(TypeEditor_ValueChanged);

                // Dependent properties can only be filled when there is an object to read them
                // from.
                if (editor is IControlPropertyEditor && this.typeContainer != null)
                {
                    IControlPropertyEditor propertyEditor = (IControlPropertyEditor)editor;
                    if (propertyEditor.DependentProperties.Count > 0)
                    {
                        PropertyDescriptorCollection allProperties = TypeDescriptor.GetProperties(this.typeContainer);
                        // The keys are copied first, because assigning dictionary entries while
                        // enumerating its Keys can invalidate the enumerator.
                        List<string> keys = new List<string>(propertyEditor.DependentProperties.Keys);
                        foreach (string propName in keys)
                        {
                            // Each key names a property of the type container; for example, the
                            // key Width receives the container's current Width value.
                            PropertyDescriptor descr = allProperties.Find(propName, false);
                            propertyEditor.DependentProperties[propName] = descr.GetValue(this.typeContainer);
                        }
                    }
                }
            }

            return editor;
        }

        /// <summary>
        /// Handles the Submit, Cancel and Close buttons; every command, recognized or not, ends
        /// with Hide.
        /// </summary>
        void Button_Command(object sender, CommandEventArgs e)
        {
            switch (e.CommandName)
            {
                case "Cancel":
                    break;
                case "Submit":
                    // Reads the editor's current value and sends it with the editor's dependent
                    // properties when it has any.
                    object value = this.editorControl.Value;

                    PropertyValueChangedEventArgs args;
                    if (this.editorControl is IControlPropertyEditor)
                        args = new PropertyValueChangedEventArgs(this.propertyName, value, ((IControlPropertyEditor)this.editorControl).DependentProperties);
                    else
                        args = new PropertyValueChangedEventArgs(this.propertyName, value);

                    this.OnPropertyChanged(args);

                    break;
            }

            // Hides after the event, so PropertyChanged handlers still see PropertyName set.
            this.Hide();
        }

        private void TypeEditor_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Editors without AutoSelect ignore value changes here and wait for the Submit button.
            if (this.editorControl.AutoSelect)
            {
                object value = this.editorControl.Value;

                PropertyValueChangedEventArgs args;
                if (this.editorControl is IControlPropertyEditor)
                    args = new PropertyValueChangedEventArgs(this.propertyName, value, ((IControlPropertyEditor)this.editorControl).DependentProperties);
                else
                    args = new PropertyValueChangedEventArgs(this.propertyName, value);

                this.OnPropertyChanged(args);

                // Closes the dialog as soon as an auto-select editor reports a value, as Submit
                // would.
                this.Hide();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Key for the PropertyChanged handler in the control's Events list.
        /// </summary>
        private static readonly object propertyChangedEventKey = new object();
        /// <summary>
        /// Occurs when the value is changed.
        /// </summary>
        [Category("Action")]
        public event PropertyValueChangedEventHandler PropertyChanged
        {
            add
            {
                this.Events.AddHandler(propertyChangedEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(propertyChangedEventKey, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyValueChangedEventArgs e)
        {
            // Null when no handler is attached, in which case nothing is raised.
            PropertyValueChangedEventHandler pc = (PropertyValueChangedEventHandler)this.Events[propertyChangedEventKey];

            if (pc != null)
            {
                pc(this, e);
            }
        }

        #endregion

        #region Template classes

        /// <summary>
        /// The default inline template.
        /// </summary>
        private class DefaultTemplate : ITemplate
        {
            #region ITemplate Members

            /// <summary>
            /// Builds the markup that Container looks up by ID: editorContainer is looked up as
            /// required, while closeButton, title, commandsHolder, submitButton and cancelButton
            /// are looked up as optional.
            /// </summary>
            public void InstantiateIn(Control container)
            {
                // The cover div is a sibling placed before the dialog div, not inside it.
                HtmlGenericControl cover = new HtmlGenericControl("div");
                cover.Attributes.Add("class", "coverDiv");
                container.Controls.Add(cover);

                HtmlGenericControl dialog = new HtmlGenericControl("div");
                dialog.Attributes.Add("class", "Dialog");
                container.Controls.Add(dialog);

                LinkButton closeLink = new LinkButton();
                closeLink.ID = "closeButton";
                closeLink.Text = "Close";
                closeLink.Attributes.Add("class", "close");
                dialog.Controls.Add(closeLink);

                HtmlGenericControl title = new HtmlGenericControl("h3");
                title.Attributes.Add("class", "title");
                dialog.Controls.Add(title);

                Literal label = new Literal();
                label.ID = "title";
                title.Controls.Add(label);

                HtmlGenericControl editorContainer = new HtmlGenericControl("fieldset");
                editorContainer.ID = "editorContainer";
                dialog.Controls.Add(editorContainer);

                PlaceHolder commandsHolder = new PlaceHolder();
                commandsHolder.ID = "commandsHolder";
                dialog.Controls.Add(commandsHolder);

                // The submit button has no Text; its visible label is the strong child that holds
                // the Done message.
                LinkButton lbOk = new LinkButton();
                lbOk.CssClass = "CmsButLeft ok";
                lbOk.ID = "submitButton";
                commandsHolder.Controls.Add(lbOk);

                HtmlGenericControl strong = new HtmlGenericControl("strong");
                strong.Attributes.Add("class", "CmsButRight light");
                strong.InnerText = Resources.Messages.DoneMessage;
                lbOk.Controls.Add(strong);

                // Separator text between the Done and Cancel commands.
                commandsHolder.Controls.Add(new LiteralControl("<span class=\"cmsorlbl\"> " + Resources.Messages.Or + " </span>"));

                LinkButton lbCancel = new LinkButton();
                lbCancel.ID = "cancelButton";
                lbCancel.Text = Resources.Messages.Cancel;
                lbCancel.Attributes.Add("class", "cmscclcmd");
                commandsHolder.Controls.Add(lbCancel);
            }
            #endregion
        }

        /// <summary>
        /// Finds the template's controls by ID and caches them; CreateChildControls creates a new
        /// instance on each build.
        /// </summary>
        private class Container : GenericContainer<PropertyEditorDialog>
        {
            private bool optionalLoaded;
            private PlaceHolder commandsHolder;
            private IButtonControl submitButton, cancelButton, closeButton;
            private ITextControl title;
            private Control editorContainer;

            public Container(PropertyEditorDialog owner)
                : base(owner)
            {
            }

            public Control EditorContainer
            {
                get
                {
                    if (this.editorContainer == null)
                    {
                        // Looked up with FindRequiredControl, unlike the controls looked up in
                        // LoadOptionalControls.
                        this.editorContainer = this.FindRequiredControl<Control>("editorContainer");
                    }

                    return this.editorContainer;
                }
            }
            public PlaceHolder CommandsHolder
            {
                get
                {
                    this.LoadOptionalControls(); return this.commandsHolder;
                }
            }
            public IButtonControl SubmitButton
            {
                get
                {
                    this.LoadOptionalControls(); return this.submitButton;
                }
            }
            public IButtonControl CancelButton
            {
                get
                {
                    this.LoadOptionalControls(); return this.cancelButton;
                }
            }
            public IButtonControl CloseButton
            {
                get
                {
                    this.LoadOptionalControls(); return this.closeButton;
                }
            }
            public ITextControl Title
            {
                get
                {
                    this.LoadOptionalControls(); return this.title;
                }
            }

            private void LoadOptionalControls()
            {
                // Runs every optional lookup once, on first access; CreateChildControls checks
                // each result for null before using it.
                if (!this.optionalLoaded)
                {
                    this.commandsHolder = this.FindOptionalControl<PlaceHolder>("commandsHolder");
                    // If a control found under one of these IDs does not implement IButtonControl,
                    // the cast throws InvalidCastException.
                    this.submitButton = (IButtonControl)this.FindOptionalControl<Control>("submitButton");
                    this.cancelButton = (IButtonControl)this.FindOptionalControl<Control>("cancelButton");
                    this.closeButton = (IButtonControl)this.FindOptionalControl<Control>("closeButton");
                    global::MonitorChanges.BypassButtons(this.submitButton);
                    global::MonitorChanges.BypassButtons(this.cancelButton);
                    global::MonitorChanges.BypassButtons(this.closeButton);
                    // The default template's Literal with the ID title satisfies this cast.
                    this.title = (ITextControl)this.FindOptionalControl<Control>("title");
                    this.optionalLoaded = true;
                }
            }
        }
        #endregion

        #region Private fields and constants

        /// <summary>
        /// A virtual .ascx path or a type name for the editor; null or empty means the dialog is
        /// hidden.
        /// </summary>
        private string typeName;
        private object typeContainer;
        private string propertyName;
        private object data;
        /// <summary>
        /// The editor from the latest CreateChildControls; Button_Command and
        /// TypeEditor_ValueChanged read its Value.
        /// </summary>
        private IWebUITypeEditor editorControl;

        private ITemplate template;
        private Container container;

        #endregion
    }
}

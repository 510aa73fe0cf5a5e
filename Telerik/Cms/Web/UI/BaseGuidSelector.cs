namespace Telerik.Cms.Web.UI
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Telerik.Cms.Web.UI.Resources;
    using Telerik.Framework.Web;

    #endregion

    /// <summary>
    /// This class is the base for all selectors that work with guid ids and require selection between
    /// all or specific. The class organize code for implementing ObjectDataSource, database paging and searching
    /// selected items and enabling/disabling of tree view.
    /// The derived classes such as LibrariesSelector and NavigationNodesSelector have only 
    /// to set the type and the name of the selecting method of the data source and override
    /// GetItemId method.
    /// The template used by this class should have criterial for defining type and selecting method,
    /// holders for select all and select specific message, tree view control as a selector and a PlaceHolder for "empty message".
    /// </summary>
    public class BaseGuidSelector : WebUITypeEditor<Guid[]>
    {
        #region Properties
        /// <summary>
        /// Gets or sets the ids or the selected items.
        /// </summary>
        public override Guid[] Value
        {
            get
            {
                // Reading Value first folds the current checkbox states into selectedIds, so it
                // reflects what was posted, not only what was last assigned. The checkboxes live in
                // the child controls, so those are built first.
                this.EnsureChildControls();
                this.UpdateSelectedIds();
                // Returns a copy; changing the array does not change the selection.
                return this.selectedIds.ToArray();
            }
            set
            {
                // Throws when value is null, since the List constructor requires a collection.
                this.selectedIds = new List<Guid>(value);
                // Forces the child controls to be rebuilt so the radio list and repeater show the
                // new selection.
                this.ChildControlsCreated = false;
            }
        }

        /// <summary>
        /// Gets or sets the path of custom template
        /// </summary>
        public virtual string TemplatePath
        {
            get
            {
                object value = this.ViewState["TemplatePath"];
                if (value != null)
                    return (string)value;
                else
                    return "~/Sitefinity/Admin/ControlTemplates/Selectors/BaseGuidSelectorTamplate.ascx";
            }
            set
            {
                this.ViewState["TemplatePath"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the custom template.
        /// </summary>
        public virtual ITemplate Template
        {
            get
            {
                return this.dialogTemplate;
            }
            set
            {
                this.dialogTemplate = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the provider that provides data for selecting.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        public string ProviderName
        {
            get
            {
                return this.providerName;
            }
            set
            {
                this.providerName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the type used to retrieving the data.
        /// </summary>
        public string TypeName
        {
            get
            {
                return this.typeName;
            }
            set
            {
                this.typeName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the method used to retrieving the data.
        /// </summary>
        public string SelectedMethod
        {
            get
            {
                return this.selectedMethod;
            }
            set
            {
                this.selectedMethod = value;
            }
        }

        /// <summary>
        /// Gets parameters collection that are be provided when the methods are invoked.
        /// </summary>
        public ParameterCollection SelectedParameters
        {
            get
            {
                // Created on first access, so this never returns null.
                if (this.parameters == null)
                    this.parameters = new ParameterCollection();
                return this.parameters;
            }
        }

        /// <summary>
        /// Gets or sets the manager providing the data source.
        /// </summary>
        public object Manager
        {
            get
            {
                return this.manager;
            }
            set
            {
                this.manager = value;
            }
        }

        /// <summary>
        /// Gets or sets the SelectAll text.
        /// </summary>
        public string SelectAllItemsText
        {
            get
            {
                object value = this.ViewState["SelectAllItemsText"];
                if (value != null)
                    return (string)value;
                return string.Empty;
            }
            set
            {
                this.ViewState["SelectAllItemsText"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the SelectSpecific text.
        /// </summary>
        public string SelectSpecificItemsText
        {
            get
            {
                object value = this.ViewState["SelectSpecificItemsText"];
                if (value != null)
                    return (string)value;
                return string.Empty;
            }
            set
            {
                this.ViewState["SelectSpecificItemsText"] = value;
            }
        }

        /// <summary>
        /// Gets or sets empty message text.
        /// </summary>
        public string EmptyMessage
        {
            get
            {
                object value = this.ViewState["EmptyMessage"];
                if (value != null)
                    return (string)value;
                return string.Empty;
            }
            set
            {
                this.ViewState["EmptyMessage"] = value;
            }
        }

        /// <summary>
        /// Gets control that stores all another controls. 
        /// The container object is private and accessible using this property.
        /// </summary>
        protected virtual PropertySelectorContainer Container
        {
            get
            {
                return this.container;
            }
        }
        #endregion

        #region Overriden methods

        /// <summary>
        /// Raises the <see cref="E:System.Web.UI.Control.Init"/> event and call the RegisterRequiresControlState because this class uses FindControl methods during creating of the child controls.
        /// Use to do the initial setup that's required for the rest of the lifetime of the page. 
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> object that contains the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (this.Page != null)
            {
                // Control state must be requested during Init for SaveControlState and
                // LoadControlState to run.
                this.Page.RegisterRequiresControlState(this);
            }
        }

        /// <summary>
        /// Remove begin tag to the control wrapper.
        /// </summary>
        /// <param name="writer"></param>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
        }

        /// <summary>
        /// Remove begin tag to the control wrapper.
        /// </summary>
        /// <param name="writer"></param>
        public override void RenderEndTag(HtmlTextWriter writer)
        {
        }

        protected override void LoadControlState(object savedState)
        {
            if (savedState != null)
            {
                // The array layout must match SaveControlState: index 0 is the provider name,
                // index 1 the selected id list.
                object[] values = (object[])savedState;
                this.providerName = (string)values[0];
                this.selectedIds = (List<Guid>)values[1];
            }
        }
        /// <summary>
        /// The selected ids and the provider name are stored in the ControlState collection.
        /// The ControlState collection is used because we need the ProviderName every time before the OnInit.
        /// During the OnInit, the FindControl method is called, which need the PageManager be already created with the appropriate provider.
        /// During OnInit the ViewState is already filled with the values of the previous request.
        /// </summary>
        /// <returns></returns>
        protected override object SaveControlState()
        {
            // Order here fixes the layout read back by LoadControlState; change both together.
            object[] values = new object[2];
            values[0] = providerName;
            values[1] = this.selectedIds;
            return values;
        }

        /// <summary>
        /// Creates the Control Tree to be used for data binding.
        /// </summary>
        /// <remarks>
        /// Typically this method should not be called by developer code when implementing a custom control.
        /// </remarks>
        protected override void CreateChildControls()
        {
            // Clearing first lets this rerun after ChildControlsCreated is reset without
            // duplicating controls.
            this.Controls.Clear();

            // The template must be instantiated before any container lookup below, because the
            // container finds its controls inside it.
            InitializeTemplate();

            // Guarantees a non-null list for UpdateSelectedIds and SetSelectedListItem even when
            // no value or state was supplied.
            if (this.selectedIds == null)
                this.selectedIds = new List<Guid>();
            // The data source is added to the container, not the selector, so the repeater's
            // DataSourceID resolves within the same naming container.
            ObjectDataSource dataSource = new ObjectDataSource();
            dataSource.ID = "SelectorDataSource";
            dataSource.TypeName = this.typeName;
            dataSource.SelectMethod = this.selectedMethod;
            foreach (Parameter parameter in this.SelectedParameters)
            {
                dataSource.SelectParameters.Add(parameter);
            }
            // The manager instance is supplied at object-creation time, so Manager must be set
            // before data binding.
            dataSource.ObjectCreating += new ObjectDataSourceObjectEventHandler(this.DataSource_ObjectCreating);

            this.container.Controls.Add(dataSource);
            

            if (this.container.List != null)
            {
                // The template's list must hold at least two items: index 0 means select all,
                // index 1 means select specific.
                this.container.List.Items[0].Text = SelectAllItemsText;
                this.container.List.Items[1].Text = SelectSpecificItemsText;
                this.SetSelectedListItem();
                this.container.List.SelectedIndexChanged += new EventHandler(this.List_SelectedIndexChanged);
            }

            container.RepeaterControl.DataSourceID = dataSource.ID;
            if (this.container.View != null)
            {
                (this.container.View as LinkButton).Attributes.Add("onclick", "window.open('" + Page.ResolveUrl("Modules.aspx?module=Libraries") + "', '_blank', '');");
            }
            if (this.container.Upload != null)
            {
                (this.container.Upload as LinkButton).Attributes.Add("onclick", "window.open('" + Page.ResolveUrl("Modules.aspx?module=Libraries&mode=Upload") + "', '_blank', '');");
            }
            this.Controls.Add(this.container);
        }

        /// <summary>
        /// Render the inner html.
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // Visibility is decided at render time, after the repeater has been data-bound, so
            // Items.Count reflects the bound data.
            if (this.container.EmptyHolder != null && this.container.EmptyMessage != null)
            {
                // With no rows, the empty message replaces the repeater.
                if (container.RepeaterControl.Items.Count == 0)
                {
                    this.container.EmptyMessage.Text = this.EmptyMessage;
                    this.container.EmptyHolder.Visible = true;
                    this.container.RepeaterControl.Visible = false;
                }
                else
                {
                    this.container.EmptyHolder.Visible = false;
                    this.container.RepeaterControl.Visible = true;
                }
            }
            // RenderBeginTag and RenderEndTag are empty overrides, so only the container's
            // contents are output without a wrapper element.
            base.Render(writer);
        }
        #endregion

        #region Methods to override

        /// <summary>
        /// Creates <see cref="PropertySelectorContainer"/> object. Override to create a subclass of PropertySelectorContainer instead.
        /// </summary>
        /// <returns>A PropertySelectorContainer object.</returns>
        protected virtual PropertySelectorContainer CreatePropertySelectorContainer()
        {
            return new PropertySelectorContainer(this);
        }

        /// <summary>
        /// Initializes the dialog template. Either the default tamplate 
        /// or the custom template (if it is target _newWindow a user control) is instantiated in a new container.
        /// </summary>
        protected virtual void InitializeTemplate()
        {
            this.container = this.CreatePropertySelectorContainer();

            // TemplatePath is resolved through ControlUtils.GetTemplate; the DefaultDialogTemplate
            // type throws when instantiated, so a loadable template at that path is required.
            this.dialogTemplate = ControlUtils.GetTemplate<DefaultDialogTemplate>(this.TemplatePath);

            this.dialogTemplate.InstantiateIn(this.container);
        }

        /// <summary>
        /// Gets the id of an item.
        /// Mutst be overrriden in the derived classes to define the meaning of the ItemTemplate
        /// parameter.
        /// </summary>
        /// <param name="item">Data item of the GridView</param>
        /// <returns>The Guid of the item.</returns>
        protected virtual Guid GetItemId(object item)
        {
            // Returns Guid.Empty unless a derived class overrides it.
            return Guid.Empty;
        }
        #endregion

        protected class DefaultDialogTemplate : ITemplate
        {
            #region ITemplate Members

            public void InstantiateIn(Control container)
            {
                throw new NotImplementedException("Default template is not yet supported.");
            }

            #endregion
        }

        #region Private methods

        private void SetSelectedListItem()
        {
            this.container.List.ClearSelection();
            int index = 0;
            // A non-empty id list selects "specific" (index 1); null or empty selects "all" (index
            // 0).
            if (this.selectedIds != null && this.selectedIds.Count > 0)
            {
                index = 1;
            }
            container.List.Items[index].Selected = true;
        }

        private void UpdateSelectedIds()
        {
            // Only item and alternating rows hold the checkbox; header, footer and separator rows
            // are skipped.
            if (container.RepeaterControl != null)
            {
                bool hasSelected;
                foreach (RepeaterItem item in container.RepeaterControl.Items)
                {
                    if (item.ItemType == ListItemType.Item || item.ItemType == ListItemType.AlternatingItem)
                    {
                        CheckBox selectedCheckbox = (CheckBox)item.FindControl("selectedCheckbox");
                        if (selectedCheckbox == null)
                            throw new Exception(string.Format(Messages.CannotFindControl, "selectedCheckbox", "repeater ItemTemplate"));

                        // Rows whose checkbox lacks a ParentID attribute are ignored; the
                        // attribute must parse as a Guid or the constructor throws
                        // FormatException.
                        if (((CheckBox)selectedCheckbox).Attributes["ParentID"] != null)
                        {
                            Guid id = new Guid(selectedCheckbox.Attributes["ParentID"]);
                            hasSelected = selectedCheckbox.Checked;

                            // Only ids of rows shown on the current page change; ids chosen on
                            // other pages remain in the list, which is how selection survives
                            // paging.
                            if (hasSelected)
                            {
                                // Contains checks keep the list free of duplicates.
                                if (!this.selectedIds.Contains(id))
                                {
                                    this.selectedIds.Add(id);
                                }
                            }
                            else
                            {
                                if (this.selectedIds.Contains(id))
                                {
                                    this.selectedIds.Remove(id);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void ClearSelectedIds()
        {
            if (container.RepeaterControl != null)
            {
                foreach (RepeaterItem item in container.RepeaterControl.Items)
                {
                    if (item.ItemType == ListItemType.Item || item.ItemType == ListItemType.AlternatingItem)
                    {
                        CheckBox selectedCheckbox = (CheckBox)item.FindControl("selectedCheckbox");
                        if (selectedCheckbox == null)
                            throw new Exception(string.Format(Messages.CannotFindControl, "selectedCheckbox", "repeater ItemTemplate"));

                        // Unchecks only the rows currently bound; selectedIds is not changed here
                        // and is reconciled the next time Value is read.
                        if (selectedCheckbox.Checked)
                        {
                            selectedCheckbox.Checked = false;
                        }
                    }
                }
            }
        }




        private void List_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The repeater panel is enabled only when "select specific" (index 1) is chosen.
            this.container.Panel.Enabled = ((ListControl)sender).Items[1].Selected;
            // Switching to "all" clears the visible checkboxes so they do not add ids on the next
            // read.
            if (!this.container.Panel.Enabled)
                ClearSelectedIds();

        }

        private void DataSource_ObjectCreating(object sender, ObjectDataSourceEventArgs e)
        {
            // Supplying the instance stops ObjectDataSource from constructing TypeName through its
            // default constructor.
            e.ObjectInstance = this.manager;
        }
        #endregion

        #region Nested classes

        /// <summary>
        /// Container class that hides all finding of controls and push these details away from the BaseGuidSelector code.
        /// </summary>
        protected class PropertySelectorContainer : GenericContainer<BaseGuidSelector>
        {
            #region Construction

            /// <summary>
            /// The owner is kept so container logic can reach the selector that created it.
            /// </summary>
            public PropertySelectorContainer(BaseGuidSelector owner)
                : base(owner)
            {
            }
            #endregion

            #region Properties

            public virtual Panel Panel
            {
                get
                {
                    if (this.panel == null)
                    {
                        // Found once and cached; throws if the template has no Panel with ID
                        // "repeaterPanel".
                        this.panel = this.FindRequiredControl<Panel>("repeaterPanel");
                    }

                    return this.panel;
                }
            }

            public virtual Repeater RepeaterControl
            {
                get
                {
                    if (this.repeater == null)
                    {
                        // Cached after the first lookup; the template must contain a Repeater with
                        // ID "repeater".
                        this.repeater = this.FindRequiredControl<Repeater>("repeater");
                    }

                    return this.repeater;
                }
            }

            public ListControl List
            {
                get
                {
                    this.LoadOptionalControls();

                    return this.list;
                }
            }

            public IButtonControl View
            {
                get
                {
                    this.LoadOptionalControls();

                    return this.view;
                }
            }

            public IButtonControl Upload
            {
                get
                {
                    this.LoadOptionalControls();

                    return this.upload;
                }
            }

            public PlaceHolder EmptyHolder
            {
                get
                {
                    this.LoadOptionalControls();

                    return this.emptyMessageHolder;
                }
            }

            public ITextControl EmptyMessage
            {
                get
                {
                    this.LoadOptionalControls();

                    return this.emptyMessage;
                }
            }

            protected bool OptionalControlsLoaded { get { return this.optionalControlsLoadedImpl; } }
            #endregion

            #region Methods

            protected virtual void LoadOptionalControls()
            {
                // The optional lookups run once; a control added to the template afterwards is not
                // picked up, and a missing one stays null.
                if (!this.optionalControlsLoadedImpl)
                {
                    this.list = this.FindOptionalControl<ListControl>("list");
                    this.view = this.FindOptionalControl<Control>("view") as IButtonControl;
                    this.upload = this.FindOptionalControl<Control>("upload") as IButtonControl;

                    this.emptyMessageHolder = this.FindOptionalControl<PlaceHolder>("emptyMessageHolder");
                    // Looked up by interface, so any ITextControl (Label, Literal, TextBox) with
                    // ID "emptyMessage" qualifies.
                    this.emptyMessage = this.FindControl(typeof(ITextControl), "emptyMessage", false) as ITextControl;

                    this.optionalControlsLoadedImpl = true;
                }
            }
            #endregion

            #region Private fields

            private bool optionalControlsLoadedImpl;

            private Repeater repeater;
            private ListControl list;
            private Panel panel;
            private IButtonControl view;
            private IButtonControl upload;
            private PlaceHolder emptyMessageHolder;
            private ITextControl emptyMessage;

            #endregion
        }

        #endregion

        #region Fields
        protected List<Guid> selectedIds;
        private ITemplate dialogTemplate;

        private string providerName;
        private PropertySelectorContainer container;
        private string typeName;
        private string selectedMethod;
        private ParameterCollection parameters;
        private object manager;
        #endregion
    }


    /// <summary>
    /// A generic container class that doesn't have a main data object.
    /// </summary>
    /// <typeparam name="ControlType"></typeparam>
   public abstract class GenericContainer<ControlType> : Control, INamingContainer
        where ControlType : Control
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericContainer&lt;ControlType&gt;"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public GenericContainer(ControlType owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericContainer&lt;ControlType&gt;"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="searchAllNamingContainers">if set to <c>true</c> [search all naming containers].</param>
        public GenericContainer(ControlType owner, bool searchAllNamingContainers)
        {
            this.owner = owner;
            this.searchAllNamingContainers = searchAllNamingContainers;
        }
        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether dataContainer should search recursively all controls in the collection of all controls with naming containers in the page tree.
        /// </summary>
        public bool SearchAllNamingContainers
        {
            get { return this.searchAllNamingContainers; }
            set { this.searchAllNamingContainers = value; }
        }

        /// <summary>
        /// Gets a reference to the control that created the container in its CreateChildControls method.
        /// </summary>
        public ControlType Owner
        {
            get { return owner; }
        }

        /// <summary>
        /// Shows the message with the specified mode.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="mode"></param>
        public void ShowMessage(string message, MessageMode mode)
        {
            MessageControl control = this.FindOptionalControl<MessageControl>("message");
            if (control!=null)
            {
                control.Message = message;
                control.Mode = mode;
            }
        }

        #region Methods to override
        /// <summary>
        /// Gets the container where the instantiated template is located.
        /// If the first child of the container is UserControl use it as a container.
        /// </summary>
        protected virtual Control Container
        {
            get
            {
                // The search root is fixed on first access; controls added before index 0 later do
                // not change it.
                if (this.container == null)
                {
                    // When the template is a user control, its controls live inside that first
                    // child, so searches start there instead.
                    if (this.Controls.Count > 0 && this.Controls[0] is UserControl)
                    {
                        container = this.Controls[0];
                    }
                    else
                    {
                        container = this;
                    }
                }
                return container;
            }
        }
        #endregion

        #region Finding controls
        /// <summary>
        /// Find optional control with type RequiredType. If the control is not found return null.
        /// </summary>
        /// <typeparam name="RequiredType">Type of the control to search for.</typeparam>
        /// <returns>Found control.</returns>
        protected RequiredType FindOptionalControl<RequiredType>()
            where RequiredType : Control
        {
            return (RequiredType)this.FindControl(typeof(RequiredType), null, false);
        }

        /// <summary>
        /// Find optional control with type RequiredType and Id id. If the control is not found return null.
        /// Depends on SearchAllNamingContainers property the search mode is to find the first control that is assignable from the desired
        /// type or to find the first in the page tree that has the specified Id and to check whether it is a control of the desired type.
        /// </summary>
        /// <typeparam name="RequiredType">Type of the control to search for.</typeparam>
        /// <param name="id">Id of the control to find.</param>
        /// <returns>Found control.</returns>
        protected RequiredType FindOptionalControl<RequiredType>(string id)
            where RequiredType : Control
        {
            return (RequiredType)this.FindControl(typeof(RequiredType), id, false);
        }

        /// <summary>
        /// Find required control with type RequiredType. If the control is not found throw exception.
        /// </summary>
        /// <typeparam name="RequiredType">Type of the control to search for.</typeparam>
        /// <returns>Found control.</returns>
        protected RequiredType FindRequiredControl<RequiredType>()
            where RequiredType : Control
        {
            return (RequiredType)this.FindControl(typeof(RequiredType), null, true);
        }

        /// <summary>
        /// Find required control with type RequiredType and Id id. If the control is not found throw exception.
        /// Depends on SearchAllNamingContainers property the search mode is to find the first control that is assignable from the desired
        /// type or to find the first in the page tree that has the specified Id and to check whether it is a control of the desired type.
        /// </summary>
        /// <typeparam name="RequiredType">Type of the control to search for.</typeparam>
        /// <param name="id">Id of the control to find.</param>
        /// <returns>Found control.</returns>
        protected RequiredType FindRequiredControl<RequiredType>(string id)
            where RequiredType : Control
        {
            return (RequiredType)this.FindControl(typeof(RequiredType), id, true);
        }

        /// <summary>
        /// Depending on SearchAllNamingContainers property there are two possibilities:
        /// 1) Optional search(i.e. required : false) for a control of type requiredType in all naming containers. The search is conducted
        /// starting from the Container and continues recursively in the collections of all naming containers within the page tree. When the first match is found
        /// the search is canceled and the control is returned. 
        /// 2) Search only in Container child control collection for a control with the specified Id. If the control is found a check is performed if it is of the especified type.
        /// </summary>
        /// <param name="requiredType">Type of the desired control.</param>
        /// <param name="id">Id of the desired control.</param>
        /// <param name="required">Indicates whether the control is required or not.</param>
        /// <returns>The found control closest to the <see cref="C:Container"/></returns>
        protected Control FindControl(Type requiredType, string id, bool required)
        {
            if (requiredType == null)
                throw new ArgumentNullException("requiredType");

            Control returnControl = null;
            // Recursive search across all naming containers, or only within Container (its own
            // naming scope), depending on the flag.
            if (this.searchAllNamingContainers)
            {
                returnControl = this.SearchAllContainers(id, requiredType);
            }
            else
            {
                returnControl = this.FindTypedControl(id, requiredType);
            }

            if (returnControl == null)
            {
                // Optional lookups return null instead of throwing.
                if (required)
                    throw new System.Web.HttpException(
                                    string.Format(Resources.Messages.RequiredControlNotFound,
                                                        this.GetType().FullName,
                                                        requiredType.FullName,
                                                        id));
            }
            return returnControl;

        }

        private Control SearchAllContainers(string id, Type searchType)
        {
            if (string.IsNullOrEmpty(id))
            {
                // With no id, the first control of the type found wins.
                Control returnControl = ControlHelper.GetControl(this.Container, searchType);
                if (returnControl != null)
                    return returnControl;
            }
            else
            {
                
                Control control = ControlHelper.GetChildControl<Control>(this.Container, id);
                
                // A control with the id but of another type is treated as not found.
                if (control != null && searchType.IsAssignableFrom(control.GetType()))
                    return control;
            }
            return null;
        }

        /// <summary>
        /// Returns the first control of the Container control collection which is of the given type or the control with the given ID is the given type.
        /// If no control is found the method will return null.
        /// </summary>
        /// <param name="id">the id of the required control.</param>
        /// <param name="searchType">The type of the desired control.</param>
        /// <returns>A desired control</returns>
        protected virtual Control FindTypedControl(string id, Type searchType)
        {
            Control control;
            if (string.IsNullOrEmpty(id))
            {
                // Without an id only the direct children are scanned, not nested controls.
                foreach (Control item in this.Container.Controls)
                {
                    if (searchType.IsAssignableFrom(item.GetType()))
                        return item;
                }
            }
            else
            {
                control = this.Container.FindControl(id);
                if (control != null && searchType.IsAssignableFrom(control.GetType()))
                    return control;

            }
            return null;
        }

        /// <summary>
        /// Returns a list of controls with all given controls that are of the given type.
        /// The control container is searched recursively for all child containers. If a control inside the container has already be found the rest of the 
        /// hierarchy is not searched.
        /// </summary>
        /// <typeparam name="RequiredType">The type of the desired controls.</typeparam>
        /// <returns></returns>
        public Dictionary<string, Control> FindControls<RequiredType>()
        {
            Dictionary<string, Control> controlsList = new Dictionary<string, Control>();
            if (this.searchAllNamingContainers)
            {
                FindControls<RequiredType>(this.Container.Controls, ref controlsList);
            }
            else
            {
                foreach (Control c in Container.Controls)
                {
                    // Controls without an ID are skipped since the ID is the dictionary key.
                    if ((c is RequiredType) && !String.IsNullOrEmpty(c.ID))
                        controlsList.Add(c.ID, c);
                }
            }
            return controlsList;

        }

        /// <summary>
        /// Recursively searches the control hierarchy of the given <see cref="Controls"/> for the controls of the specified type.
        /// </summary>
        /// <typeparam name="RequiredType">The type of the required controls.</typeparam>
        /// <param name="controls">The collection.</param>
        /// <returns></returns>
        private void FindControls<RequiredType>(ControlCollection controls, ref Dictionary<string, Control> list)
        {
            foreach (Control c in controls)
            {
                // A duplicate ID in different naming containers makes Dictionary.Add throw
                // ArgumentException.
                if (c is RequiredType && !String.IsNullOrEmpty(c.ID))
                    list.Add(c.ID, c);

                // Recursion continues under every control, matching or not, so nested matches are
                // also collected.
                FindControls<RequiredType>(c.Controls, ref list);// recursion
            }
        }
        #endregion

        #region Bubbe event
        /// <summary>
        /// Defines the Command event.
        /// </summary>
        private static readonly object EventCommand = new object();

        /// <summary>
        /// Bubble events that the sub-controls may send.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            if (args is CommandEventArgs)
            {
                // The following line recursively flows up the control hierarchy
                // This should be commented out if used in a GridView-like scenario.
                this.OnCommand(this, (CommandEventArgs)args);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Raises the <see cref="Command"/> event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnCommand(object sender, CommandEventArgs e)
        {
            // Copying to a local avoids a null reference if a handler is removed between the check
            // and the call.
            CommandEventHandler ceh = this.command;
            if (ceh != null) ceh(this, e);

        }

        /// <summary>
        /// Sent when the new <see cref="CommandEventArgs"/> arrives.
        /// </summary>
        public event CommandEventHandler Command
        {
            // Synchronized accessors lock on the instance while changing the handler list.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.command += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.command -= value;
            }
        }
        #endregion

        private CommandEventHandler command;
        private Control container;
        private ControlType owner;
        private bool searchAllNamingContainers;
    }
}

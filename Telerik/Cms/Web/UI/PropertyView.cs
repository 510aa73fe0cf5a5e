/*
 * Builds an ASP.NET property grid for the control being designed and writes edits back to it.
 * CreateChildControls walks PropertyPath, a dotted path whose first segment is the root type name,
 * down to a nested object. It draws a breadcrumb for that path, then one editor row per browsable,
 * string-convertible property, grouped into one collapsible panel per category. Text boxes and
 * drop-downs write changes through UpdateProperty. Picker buttons open the hidden
 * PropertyEditorDialog, whose PropertyChanged handler sets the values and refreshes the bound
 * editors. Edit and breadcrumb buttons rewrite PropertyPath and rebuild the whole tree, so every
 * handler first re-resolves the current object from that path.
 */
#region Using directives

using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Cms.Web.UI.Resources;
using Telerik.Framework.Configuration;
using Telerik.Framework.Web.Design;
using Telerik.Utilities;
using Telerik.Utilities.Reflection;
using Telerik.Web.UI;

#endregion

namespace Telerik.Cms.Web.UI
{
    public class PropertyView
        : ControlDesignerBase
    {
        /// <summary>
        /// Outer div holding the breadcrumb and the category panels; it is null until
        /// CreateChildControls has run with a designed control, and OnPreRender skips styling while
        /// it is null.
        /// </summary>
        private HtmlGenericControl   container;
        /// <summary>
        /// Maps a category name to the ol list inside that category's DropDownPanel; it is filled
        /// by GetPanel.
        /// </summary>
        private Dictionary<string, Control>   panels;
        /// <summary>
        /// Editors for writable properties; SetProperty searches them by ID, which equals the
        /// property name, to show a new value.
        /// </summary>
        private List<Control>   boundControls;
        /// <summary>
        /// Maps a property name to its text box for properties that have a picker editor;
        /// picker_Command reads the typed text from here.
        /// </summary>
        private Dictionary<string, Control>   editorControls;
        private Dictionary<string, Control>   editableProperties;
        private PropertyEditorDialog editorDialog;

        /// <summary>
        /// Left empty so the control writes no wrapping element of its own; only its child controls
        /// are rendered.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
        }
        
        public override void RenderEndTag(HtmlTextWriter writer)
        {
        }

        /// <summary>
        /// Raises the <see cref="E:System.Web.UI.Control.PreRender"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> object that contains the event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // container and editorDialog are created together in CreateChildControls, so a
            // non-null container means the dialog exists too.
            if (container != null)
            {
                string defClass = string.Empty;
                // The extra "modal" class is added only while the dialog has a property name set;
                // a non-empty CssClass replaces both defaults.
                if (!string.IsNullOrEmpty(editorDialog.PropertyName))
                {
                    defClass = "ctrlProps modal";
                }
                else
                {
                    defClass = "ctrlProps";                
                }
                container.Attributes.Add("class", string.IsNullOrEmpty(CssClass) ? defClass : this.CssClass);
            }
        }

        /// <summary>
        /// Orders descriptors by Category alone, using string.CompareTo; the order of properties
        /// within one category is not set by this comparer.
        /// </summary>
        internal class DescPropComparer : IComparer
        {
            #region IComparer Members

            public int Compare(object x, object y)
            {
                return ((PropertyDescriptor)x).Category.CompareTo(((PropertyDescriptor)y).Category);
            }

            #endregion
        }

        /// <summary>
        /// Rebuilds the whole tree on every call, so every dictionary and list below is replaced,
        /// and rows from a previous path do not survive a navigation.
        /// </summary>
        protected override void CreateChildControls()
        {
            Controls.Clear();

            if (DesignedControl != null)
            {
                object                      component = DesignedControl;

                //Create the hidden editor dialog
                editorDialog = new PropertyEditorDialog();
                // Gives the dialog the object at the current PropertyPath, not always the root
                // control.
                editorDialog.TypeContainer = GetCurrentComponent();
                editorDialog.PropertyChanged += new PropertyValueChangedEventHandler(editorDialog_PropertyChanged);
                this.Controls.Add(editorDialog);

                container = new HtmlGenericControl("div");
                Controls.Add(container);
                Type type = DesignedControl.GetType();

                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(type);

                HtmlGenericControl panel = new HtmlGenericControl("div");
                panel.Attributes.Add("class", "breadCrumb");
                container.Controls.Add(panel);


                // With no path, the breadcrumb shows only the root type name as the selected item.
                if (string.IsNullOrEmpty(PropertyPath))
                {
                    HtmlGenericControl selected = new HtmlGenericControl("span");
                    selected.Attributes.Add("class", "selected");
                    selected.InnerText = type.Name;
                    panel.Controls.Add(selected);
                }
                else
                {
                    string currentpath = string.Empty;
                    panel.Controls.Add(CreateBreadcrumbButton(type.Name, string.Empty));
                    string[] separate = PropertyPath.Split('.');

                    // Index 0 holds the root type name, so walking starts at 1. For
                    // "Page.Style.Font" this gives a root button "Page", a button "Style" with
                    // command "Style", then a selected span "Font (type)".
                    for (int j = 1, n = separate.Length; j < n; j++)
                    {
                        string sub = separate[j];
                        // A trailing dot, as in "Page.Style.", yields an empty last segment and
                        // stops the walk there.
                        if (sub.Length == 0) break;

                        PropertyDescriptor descriptor = properties.Find(sub, false);
                        type = descriptor.PropertyType;
                        component = descriptor.GetValue(component);

                        // From here on, rows are built from the child properties of the nested
                        // value rather than from the root type.
                        properties = descriptor.GetChildProperties();
                        if (currentpath.Length > 0)
                            currentpath += ".";
                        currentpath += descriptor.Name;

                        HtmlGenericControl separator = new HtmlGenericControl("span");
                        separator.Attributes.Add("class", "separator");
                        separator.InnerText = " > ";
                        panel.Controls.Add(separator);
                        if (j == n - 1)
                        {
                            HtmlGenericControl selected = new HtmlGenericControl("span");
                            selected.Attributes.Add("class", "selected");
                            selected.InnerText = string.Format("{0} ({1})", descriptor.Name, descriptor.PropertyType);
                            panel.Controls.Add(selected);
                        }
                        else
                        {
                            // The command holds the cumulative path below the root, such as
                            // "Style", which editBtn_Command uses to cut the path back to this
                            // level.
                            panel.Controls.Add(CreateBreadcrumbButton(descriptor.Name, currentpath));
                        }
                    }
                }



                panels = new Dictionary<string, Control>();
                boundControls = new List<Control>();
                editorControls = new Dictionary<string, Control>();
                editableProperties = new Dictionary<string, Control>();

                //Default properties go always first
                PropertyDescriptor propDesc = TypeDescriptor.GetDefaultProperty(type);

                // A default property named Html is dropped here, and the loop below skips Html
                // too, so it never gets a row.
                if (propDesc != null && propDesc.Name == "Html")
                    propDesc = null;

                if (propDesc != null)
                {
                    TypeConverter typeConverter = null;
                    bool isConvertableToString = false;
                    string stringValue = null;
                    try
                    {
                        typeConverter = propDesc.Converter;
                        if (typeConverter.CanConvertTo(typeof (string)))
                        {
                            isConvertableToString = true;
                            stringValue = typeConverter.ConvertToInvariantString(propDesc.GetValue(component));
                        }
                    }
                    catch (MethodAccessException)
                    {
                        stringValue = Convert.ToString(propDesc.GetValue(component));
                        if (stringValue != null && !stringValue.Equals(propDesc.PropertyType.ToString()))
                        {
                            isConvertableToString = true;
                        }
                    }
                    catch (System.Security.SecurityException)
                    {
                        stringValue = Convert.ToString(propDesc.GetValue(component));
                        if (stringValue != null && !stringValue.Equals(propDesc.PropertyType.ToString()))
                        {
                            isConvertableToString = true;
                        }
                    }
                        


                if (isConvertableToString)
                {
                    HtmlGenericControl defaultProp = CreatePropertyItem(propDesc, component, typeConverter, stringValue);
                    // The default property's row goes into its category panel like any other row;
                    // it is only marked with the extra "default" class.
                    if (defaultProp.Attributes["class"] != null)
                        defaultProp.Attributes["class"] += " default";                    
                    else
                        defaultProp.Attributes.Add("class", "default");                    
                }
            }

                //Sort by category name.
                foreach (PropertyDescriptor descriptor in properties.Sort(new DescPropComparer()))
                {
                    // Non-browsable properties are skipped; the default property above is not
                    // checked for this.
                    if (!descriptor.IsBrowsable)
                        continue;

                    TypeConverter typeConverter = null;
                    bool isConvertableToString = false;
                    string stringValue = null;
                    try
                    {
                        typeConverter = descriptor.Converter;
                        if (typeConverter.CanConvertTo(typeof(string)))
                        {
                            isConvertableToString = true;
                            stringValue = typeConverter.ConvertToInvariantString(descriptor.GetValue(component));
                        }
                    }
                    catch (MethodAccessException)
                    {
                        stringValue = Convert.ToString(descriptor.GetValue(component));
                        if (stringValue != null && !stringValue.Equals(descriptor.PropertyType.ToString()))
                        {
                            isConvertableToString = true;
                        }
                    }
                    catch (System.Security.SecurityException)
                    {
                        stringValue = Convert.ToString(descriptor.GetValue(component));
                        if (stringValue != null && !stringValue.Equals(descriptor.PropertyType.ToString()))
                        {
                            isConvertableToString = true;
                        }
                    }

                    if (
                        isConvertableToString &&
                        // If we already created it, don't do it again, also Html shouldn't be here since it's a param
                        !descriptor.Name.Equals("Html"))
                    {
                        // Skips the default property because it already has a row. This also keeps
                        // editorControls.Add from getting the same name twice.
                        if ((propDesc == null) || !descriptor.Name.Equals(propDesc.Name))
                        {
                            CreatePropertyItem(descriptor, component, typeConverter, stringValue);
                        }
                    }





                }
            }
        }

        /// <summary>
        /// Adds one li row to the category list: a label, an optional help link with tooltip, and
        /// an editor. It returns the li so the caller can add classes to it.
        /// </summary>
        private HtmlGenericControl CreatePropertyItem(PropertyDescriptor desc, object component, TypeConverter typeConverter, string stringValue)
        {
            Control propertyContainer = GetPanel(desc.Category);

            HtmlGenericControl li = new HtmlGenericControl("li");
            propertyContainer.Controls.Add(li);
            FieldLabel label = new FieldLabel();
            // IDs are prefixed by property name, so all rows in one build need distinct property
            // names.
            label.ID = "lbl" + desc.Name;
            label.Text = desc.DisplayName;
            li.Controls.Add(label);

            if (!string.IsNullOrEmpty(desc.Description))
            {
                HtmlAnchor link = new HtmlAnchor();
                link.ID = "link" + desc.Name;
                link.InnerText = " (?) ";
                link.HRef = "#";
                link.Attributes.Add("class", "HelpBox");
                label.Controls.Add(link);

                // The tooltip opens on clicking the " (?) " link, found through its ID, and stays
                // until closed by hand.
                RadToolTip tooltip = new RadToolTip();
                tooltip.TargetControlID = "link" + desc.Name;

                tooltip.ShowEvent = ToolTipShowEvent.OnClick;
                tooltip.RelativeTo = ToolTipRelativeDisplay.Element;
                tooltip.ManualClose = true;
                tooltip.Position = ToolTipPosition.BottomLeft;
                tooltip.Width = Unit.Pixel(200);

                tooltip.Text = desc.Description;
                li.Controls.Add(tooltip);
            }

            WebControl editorControl = null;
            WebControl pickerControl = null;
            // Bool values map to index 0 for true and 1 for false; the item texts "True" and
            // "False" match what the invariant converter writes in SetProperty.
            if (desc.PropertyType == typeof(bool))
            {
                DropDownList ddl = new DropDownList();
                ddl.SelectedIndexChanged += ddl_SelectedIndexChanged;

                ddl.Items.Add(new ListItem("True"));
                ddl.Items.Add(new ListItem("False"));

                ddl.SelectedIndex = (bool)desc.GetValue(component) ? 0 : 1;

                editorControl = ddl;
            }
            else if (desc.PropertyType.IsEnum)
            {
                DropDownList ddl = new DropDownList();
                ddl.SelectedIndexChanged += ddl_SelectedIndexChanged;

                string selectedValue = desc.GetValue(component).ToString();
                string[] names = Enum.GetNames(desc.PropertyType);
                Array valuesAsUnderlyingType = Enum.GetValues(desc.PropertyType);

                for (int i = 0; i < valuesAsUnderlyingType.Length; i++)
                {
                    // Each enum item shows the member name and uses its value as text, for example
                    // a member named Left with value 1 becomes item "Left"/"1"; the current value
                    // is chosen by comparing names.
                    int value = (int)valuesAsUnderlyingType.GetValue(i);
                    ListItem listItem = new ListItem(names[i], value.ToString());
                    if (names[i] == selectedValue)
                    {
                        listItem.Selected = true;
                    }
                    ddl.Items.Add(listItem);
                }

                editorControl = ddl;
            }
            else
            {
                TextBox txt = new TextBox();
                txt.TextChanged += new EventHandler(txt_TextChanged);
                txt.Text = stringValue;
                editorControl = txt;

                string editor = GetEditorType(desc);
		
                if (!string.IsNullOrEmpty(editor))
                {
                    // The button's command carries the editor type name and its argument carries
                    // the property name; picker_Command reads both back.
                    pickerControl = CreatePickerButton(editor, desc.Name);
                    pickerControl.CssClass = "picker";
                    editorControls.Add(desc.Name, txt);
                    editableProperties.Add(desc.Name, li);
                    li.Attributes.Add("class", "editProp");
                }
                // If no editor specified by editor attribute but the property is of type Color, use the color picker
                else if (desc.PropertyType == typeof(System.Drawing.Color))
                {
                    ColorPicker colorPicker = new ColorPicker();
                    colorPicker.AttachTextBox(txt);
                    pickerControl = colorPicker;
                    li.Attributes.Add("class", "colorProp");
                }
                else if (typeConverter != null && typeConverter.GetPropertiesSupported())
                {
                    pickerControl = CreateEditorButton(desc.Name);
                    pickerControl.CssClass = "picker";
                    // Disable the property editor button if the current property is null type
                    if (desc.GetValue(component) == null)
                    {
                        pickerControl.Visible = false;
                        editorControl.Enabled = false;
                    }
                    else
                    {
                        li.Attributes.Add("class", "editProp");
                    }
                }
            }
            // Only writable properties go into boundControls; read-only ones are shown but
            // disabled.
            if (!desc.IsReadOnly)
            {
                boundControls.Add(editorControl);
            }
            else
            {
                editorControl.Enabled = false;
            }

            // The editor's ID is the bare property name, which SetProperty relies on to find it
            // again.
            editorControl.ID = desc.Name;
            li.Controls.Add(editorControl);
            if (pickerControl != null)
            {
                li.Controls.Add(pickerControl);
            }
            return li;
        }

        /// <summary>
        /// Reuses the breadcrumb button with the property name as command, so a click appends that
        /// name to PropertyPath, for example "Page.Style" becomes "Page.Style.Font".
        /// </summary>
        LinkButton CreateEditorButton(string cmdName)
        {
            return CreateBreadcrumbButton(Messages.Edit, cmdName);
        }

        LinkButton CreateBreadcrumbButton(string text, string cmdName)
        {
            LinkButton editBtn = new LinkButton();
            editBtn.Text = text;
            editBtn.CommandName = cmdName;
            editBtn.Command += new CommandEventHandler(editBtn_Command);

            return editBtn;
        }

        /// <summary>
        /// Adds a fallback to the base lookup for URL properties only. The editor type name is cut
        /// at its first comma, so "X.Y, Asm" becomes "X.Y", and looked up among the configured
        /// property selectors. If it is not configured, a name containing "Image" gets the file
        /// manager editor and any other name gets UrlEditorWrapper. Without an EditorAttribute the
        /// base result is returned unchanged.
        /// </summary>
        public override string GetEditorType(PropertyDescriptor desc)
        {
            string editor = base.GetEditorType(desc);
            if (string.IsNullOrEmpty(editor) && desc.Attributes[typeof(UrlPropertyAttribute)] != null)
            {
                EditorAttribute editorAttribute = (EditorAttribute)desc.Attributes[typeof(EditorAttribute)];
                if (editorAttribute != null)
                {
                    string editorName;
                    if (editorAttribute.EditorTypeName.Contains(","))
                    {
                        editorName = editorAttribute.EditorTypeName.Substring(0, editorAttribute.EditorTypeName.IndexOf(','));
                    }
                    else
                    {
                        editorName = editorAttribute.EditorTypeName;
                    }

                    var props = ConfigHelper.Handler.PropertySelectors;
                    if (props.ContainsKey(editorName))
                    {
                        editor = props[editorName].Value;
                    }
                    else
                    {
                        string editorTypeName = editorAttribute.EditorTypeName;
                        if (editorTypeName.IndexOf("Image") != -1)
                        {
                            editor = "Telerik.FileManager.UrlWebEditor, Telerik.FileManager";
                        }
                        else
                        {
                            editor = "Telerik.Cms.Web.UI.UrlEditorWrapper, Telerik.Cms";
                        }
                    }
                }
            }

            return editor;
        }

        /// <summary>
        /// Creates each category panel on first use, so panel order follows the order rows are
        /// first added: the default property's category first, then the sorted ones. The cache
        /// holds the inner ol, not the DropDownPanel.
        /// </summary>
        private Control GetPanel(string name)
        {
            Control panel;
            if (panels.TryGetValue(name, out panel))
            {
                return panel;

            }
            DropDownPanel dropDownPanel = new DropDownPanel();
            // IDs count up as panels are made: pnl0, pnl1, and so on.
            dropDownPanel.ID = "pnl" + panels.Count;
            dropDownPanel.Text = name;
            // Only the first panel created is set to expanded; the others keep the DropDownPanel
            // default.
            if (panels.Count == 0)
            {
                dropDownPanel.Collapsed = false;
            }
            container.Controls.Add(dropDownPanel);

            HtmlGenericControl ol = new HtmlGenericControl("ol");
            dropDownPanel.Controls.Add(ol);
            panels.Add(name, ol);

            return ol;

        }

        /// <summary>
        /// Builds the "Select" button for properties that have a picker editor.
        /// </summary>
        LinkButton CreatePickerButton(string editorType, string propName)
        {
            LinkButton editBtn = new LinkButton();
            editBtn.Text = Messages.Select;
            editBtn.CommandName = editorType;
            editBtn.CommandArgument = propName;
            editBtn.Command += new CommandEventHandler(picker_Command);

            return editBtn;
        }

        /// <summary>
        /// Resolves the object at PropertyPath again from DesignedControl on each call, skipping
        /// the root segment. Event handlers therefore act on the object the grid currently shows.
        /// </summary>
        object GetCurrentComponent()
        {
            object component = DesignedControl;
            string[] separate = null;
            if (!string.IsNullOrEmpty(PropertyPath))
            {
                separate = PropertyPath.Split('.');
            }

            if (separate != null)
            {
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
                // Each step takes property descriptors from the current instance, so a segment
                // must name a property of the value reached so far.
                for (int j = 1, n = separate.Length; j < n; j++)
                {
                    properties = TypeDescriptor.GetProperties(component);
                    PropertyDescriptor descriptor = properties.Find(separate[j], false);
                    component = descriptor.GetValue(component);
                }
            }

            return component;
        }
        

        /// <summary>
        /// A changed text box writes its value to the object at the current path through the base
        /// UpdateProperty.
        /// </summary>
        void txt_TextChanged(object sender, EventArgs e)
        {
            object component = GetCurrentComponent();
            UpdateProperty(sender, component);
        }


        private void ddl_SelectedIndexChanged(object sender, EventArgs e)
        {
            object component = GetCurrentComponent();
            UpdateProperty(sender, component);
        }

        /// <summary>
        /// Rebuilds PropertyPath from the root type name. If the path below the root reaches the
        /// command name, the path is cut there: "Page.Style.Font" with "Style" becomes "Page.Style",
        /// and "Page.A.B.C" with "A.B" becomes "Page.A.B". Otherwise the name is appended:
        /// "Page.Style" with "Font" becomes "Page.Style.Font". An empty command name leaves just
        /// the root.
        /// </summary>
        void editBtn_Command(object sender, CommandEventArgs e)
        {

            string[] separate = null;
            if (!string.IsNullOrEmpty(PropertyPath))
            {
                separate = PropertyPath.Split('.');
            }

            bool addProp = false;

            PropertyPath = DesignedControl.GetType().Name;
            if (
                separate != null
                && !string.IsNullOrEmpty(e.CommandName)
                )
            {
                for (int j = 1, n = separate.Length; j < n; j++)
                {
                    string sub = separate[j];
                    if (!addProp)
                        PropertyPath += "." + sub;

                    // The whole rebuilt path is compared, so a command cuts the path only when it
                    // is a full dotted prefix below the root, such as "A.B"; any other name is
                    // appended.
                    if (PropertyPath == DesignedControl.GetType().Name + "." + e.CommandName)
                    {
                        addProp = true;
                        break;
                    }
                }
            }

            if (!addProp && !string.IsNullOrEmpty(e.CommandName))
            {
                PropertyPath += "." + e.CommandName;
            }

            // Rebuilding runs CreateChildControls again with the new path, so the breadcrumb,
            // panels and editors reflect the new level.
            RecreateChildControls();
        }

        /// <summary>
        /// Opens the editor dialog for one property, seeded with the text the user typed when it
        /// can be parsed, or else with the property's stored value.
        /// </summary>
        void picker_Command(object sender, CommandEventArgs e)
        {
            object val = null;
            string propName = (string)e.CommandArgument;
            object component = GetCurrentComponent();
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
            PropertyDescriptor descriptor = properties.Find(propName, false);
            TextBox txt = (TextBox)editorControls[propName];

            try
            {
                if (descriptor.Converter.CanConvertFrom(typeof(string)))
                {
                    val = ReflectionHelper.GetPropertyValueFromString(descriptor, txt.Text);
                }
                else
                {
                    val = descriptor.GetValue(component);
                }
            }
            catch (MethodAccessException)
            {
                object convertedObj = Convert.ChangeType(txt.Text, descriptor.PropertyType);
                if (convertedObj != null)
                {
                    val = ReflectionHelper.GetPropertyValueFromString(descriptor, txt.Text);
                }
                else
                {
                    val = descriptor.GetValue(component);
                }
            }


            // Passes the property name, the editor type taken from the button's command, the seed
            // value and the owning object.
            editorDialog.Show(propName, e.CommandName, val, component);
        }


        /// <summary>
        /// Applies the dialog's result to the object at the current path: the main property first,
        /// then any dependent properties, all from the same descriptor collection, and then raises
        /// the designer's change event once.
        /// </summary>
        private void editorDialog_PropertyChanged(object source, PropertyValueChangedEventArgs e)
        {
            object cotainer = GetCurrentComponent();
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(cotainer);
            PropertyDescriptor desc;
            SetProperty(cotainer, properties, e.PropertyName, e.PropertyValue, out desc);
            if (e.DependentProperties != null)
            {
                foreach (KeyValuePair<string, object> item in e.DependentProperties)
                {
                    SetProperty(cotainer, properties, item.Key, item.Value, out desc);
                }
            }

            OnPropertyChanged(EventArgs.Empty);
        }

        /// <summary>
        /// After the base assignment, the matching bound editor shows the new value as an invariant
        /// string. The property's editor must be in boundControls, which holds only writable
        /// properties.
        /// </summary>
        public override void SetProperty(object component, PropertyDescriptorCollection properties, string name, object value, out PropertyDescriptor desc)
        {
            base.SetProperty(component, properties, name, value, out desc);
            ITextControl txt = null;
            // Matching is by control ID, which CreatePropertyItem set to the property name;
            // drop-downs are found here as well, because list controls expose Text through
            // ITextControl.
            foreach (Control ctrl in boundControls)
            {
                if (ctrl.ID == desc.Name)
                {
                    txt = (ITextControl)ctrl;
                }
            }
            txt.Text = desc.Converter.ConvertToInvariantString(value);
        }
    }
}

// Stand-in for the framework that the control library 003 runs on (Telerik.Framework.* and
// Telerik.Utilities.*), which is outside code and can't be had here: it is not that framework.
// It holds only the members the library calls, each doing the plain work its callers expect.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Web;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Utilities.Reflection;

namespace Telerik.Framework.Web
{
    public static class ControlUtils
    {
        /// <summary>The template loaded from the .ascx at that virtual path, else a new T.</summary>
        public static ITemplate GetTemplate<T>(string path) where T : ITemplate, new()
        {
            HttpContext context = HttpContext.Current;
            if (!string.IsNullOrEmpty(path) && context != null && File.Exists(context.Server.MapPath(path)))
            {
                Page page = context.Handler as Page;
                return new LoadedTemplate((page ?? (TemplateControl)new UserControl()).LoadTemplate(path), page);
            }
            return new T();
        }

        /// <summary>
        /// An .ascx template whose controls exist as soon as it is instantiated, as its callers
        /// expect: Mono builds them only when the template joins the page.
        /// </summary>
        private sealed class LoadedTemplate : ITemplate
        {
            private readonly ITemplate template;
            private readonly Page page;

            public LoadedTemplate(ITemplate template, Page page)
            {
                this.template = template;
                this.page = page;
            }

            public void InstantiateIn(Control container)
            {
                int first = container.Controls.Count;
                template.InstantiateIn(container);
                for (int i = first; i < container.Controls.Count; i++)
                {
                    UserControl control = container.Controls[i] as UserControl;
                    if (control != null) control.InitializeAsUserControl(page);
                }
            }
        }
    }
}

namespace Telerik.Framework.Web.Design
{
    /// <summary>Names the type that designs the control it is set on.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ControlDesignerAttribute : Attribute
    {
        public ControlDesignerAttribute(string typeName)
        {
            TypeName = typeName;
        }

        public string TypeName { get; private set; }
    }

    /// <summary>
    /// A control that edits the properties of another one, DesignedControl, or of the object that
    /// PropertyPath leads to inside it. An editor control carries the name of its property as ID.
    /// </summary>
    public abstract class ControlDesignerBase : CompositeControl
    {
        public Control DesignedControl { get; set; }

        public string PropertyPath
        {
            get { return (string)ViewState["PropertyPath"]; }
            set { ViewState["PropertyPath"] = value; }
        }

        public event EventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(EventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(this, e);
        }

        /// <summary>Writes the value of the editor control (sender), read by the property's converter, into the component's property of the same name.</summary>
        public virtual void UpdateProperty(object sender, object component)
        {
            ICheckBoxControl checkBox = sender as ICheckBoxControl;
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
            PropertyDescriptor desc = properties.Find(((Control)sender).ID, false);
            object value = checkBox != null ? (object)checkBox.Checked : ReflectionHelper.GetPropertyValueFromString(desc, ((ITextControl)sender).Text);
            SetProperty(component, properties, desc.Name, value, out desc);
        }

        /// <summary>The web editor configured for the property's type (Configuration.ConfigHelper), or null.</summary>
        public virtual string GetEditorType(PropertyDescriptor desc)
        {
            Dictionary<string, Configuration.PropertySelectorElement> selectors = Configuration.ConfigHelper.Handler.PropertySelectors;
            return selectors.ContainsKey(desc.PropertyType.FullName) ? selectors[desc.PropertyType.FullName].Value : null;
        }

        /// <summary>Sets the named property; a string value is converted by the property's converter.</summary>
        public virtual void SetProperty(object component, PropertyDescriptorCollection properties, string name, object value, out PropertyDescriptor desc)
        {
            desc = properties.Find(name, false);
            string text = value as string;
            if (text != null)
                value = ReflectionHelper.GetPropertyValueFromString(desc, text);
            desc.SetValue(component, value);
        }
    }

    /// <summary>The designer of one control type, named by its ControlDesignerAttribute.</summary>
    public abstract class ControlDesigner : ControlDesignerBase
    {
    }
}

namespace Telerik.Framework.Configuration
{
    public static class ConfigHelper
    {
        /// <summary>The section "telerik" of the application's configuration, or an empty one.</summary>
        public static ConfigHandler Handler
        {
            get { return (ConfigHandler)ConfigurationManager.GetSection("telerik") ?? new ConfigHandler(); }
        }
    }

    public class ConfigHandler : ConfigurationSection
    {
        [ConfigurationProperty("propertySelectors")]
        public PropertySelectorCollection Selectors
        {
            get { return (PropertySelectorCollection)this["propertySelectors"]; }
        }

        /// <summary>The property selectors by name: an editor's type, or an .ascx path, for each.</summary>
        public Dictionary<string, PropertySelectorElement> PropertySelectors
        {
            get
            {
                Dictionary<string, PropertySelectorElement> selectors = new Dictionary<string, PropertySelectorElement>();
                foreach (PropertySelectorElement element in Selectors) selectors[element.Name] = element;
                return selectors;
            }
        }
    }

    public class PropertySelectorCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new PropertySelectorElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PropertySelectorElement)element).Name;
        }
    }

    public class PropertySelectorElement : ConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name
        {
            get { return (string)this["name"]; }
        }

        [ConfigurationProperty("value", IsRequired = true)]
        public string Value
        {
            get { return (string)this["value"]; }
        }
    }
}

namespace Telerik.Utilities
{
    public static class TypeResolutionService
    {
        /// <summary>The named type: assembly-qualified, or from any assembly loaded (App_Code and bin included).</summary>
        public static Type ResolveType(string name, bool throwOnError, bool ignoreCase)
        {
            Type type = Type.GetType(name, false, ignoreCase);
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (type != null) break;
                type = assembly.GetType(name, false, ignoreCase);
            }
            if (type == null && throwOnError) throw new TypeLoadException("Could not find the type " + name + ".");
            return type;
        }
    }
}

namespace Telerik.Utilities.Reflection
{
    public static class ReflectionHelper
    {
        /// <summary>The property's value for this text, through the property's converter.</summary>
        public static object GetPropertyValueFromString(PropertyDescriptor descriptor, string value)
        {
            if (descriptor.PropertyType == typeof(string)) return value;
            return descriptor.Converter.ConvertFromInvariantString(value);
        }
    }
}

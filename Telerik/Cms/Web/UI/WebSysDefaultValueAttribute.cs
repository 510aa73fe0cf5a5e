/*
 * Defines a default-value attribute whose given string is a resource key. On the first read of
 * Value, the key is looked up in the Messages resources and, when a type is given, the text is
 * converted from invariant form to that type before it replaces the stored value.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace Telerik.Cms.Web.UI
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class WebSysDefaultValueAttribute : DefaultValueAttribute
    {
        internal WebSysDefaultValueAttribute(string value) : base(value)
        {
        }

        internal WebSysDefaultValueAttribute(Type type, string value) : base(value)
        {
            _type = type;
        }

        public override object TypeId
        {
            get
            {
                // Reporting the base attribute type as the id makes this count as a
                // DefaultValueAttribute wherever attributes are matched by TypeId.
                return typeof(DefaultValueAttribute);
            }
        }

        public override object Value
        {
            get
            {
                // The flag is set before the lookup, so the lookup runs once and is not retried if
                // it fails.
                if (!_localized)
                {
                    _localized = true;
                    string defaultValue = (string)base.Value;

                    if (!string.IsNullOrEmpty(defaultValue))
                    {
                        object resString = Web.UI.Resources.Messages.ResourceManager.GetString(defaultValue);

                        if (_type != null)
                        {
                            try
                            {
                                resString = TypeDescriptor.GetConverter(_type).
                                    ConvertFromInvariantString((string)resString);
                            }
                            catch (NotSupportedException)
                            {
                                // A type whose converter cannot read invariant strings leaves the
                                // default as null.
                                resString = null;
                            }
                        }

                        SetValue(resString);
                    }
                }

                return base.Value;
            }
        }

        private bool _localized; 
        private Type _type;
    }
}

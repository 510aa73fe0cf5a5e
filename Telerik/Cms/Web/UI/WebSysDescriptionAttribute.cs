/*
 * Defines a description attribute whose text is a resource key, swapped once, on first read, for
 * the matching string from the Messages resources.
 */
using System;
using System.ComponentModel;
using System.Web;

namespace Telerik.Cms.Web.UI
{
    [AttributeUsage(AttributeTargets.All)]
    internal class WebSysDescriptionAttribute : DescriptionAttribute
    {
        internal WebSysDescriptionAttribute(string description) : base(description)
        {
        }

        public override string Description
        {
            get
            {
                if (!replaced)
                {
                    replaced = true;
                    // Writing DescriptionValue makes base.Description return the looked-up text on
                    // this read and all later ones.
                    DescriptionValue = Resources.Messages.ResourceManager.GetString(base.Description);
                }

                return base.Description;
            }
        }

        public override object TypeId
        {
            get
            {
                return typeof(DescriptionAttribute);
            }
        }

        private bool replaced;
    }
}

using System.ComponentModel;
using System.Web;
using System.Web.UI;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Every public member takes the same static lock. Monitor locks are re-entrant, so the
    /// recursive calls below do not block themselves, but calls from different threads run one at a
    /// time.
    /// </summary>
    public static class ControlHelper
    {
        /// <summary>
        /// Provides the syncronization of the control resolving methods.
        /// </summary>
        private static object syncRoot = new object();

        /// <summary>
        /// Allows searching of a control nested into another.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="container"></param>
        /// <returns></returns>
        public static T GetChildControl<T>(Control container) where T : Control
        {
            lock (ControlHelper.syncRoot)
            {
                // The cast cannot fail: GetControl returns either a control assignable to T or
                // null.
                return (T)ControlHelper.GetControl(container, typeof(T));
            }
        }

        /// <summary>
        /// Gets the first of the specified type child control in a given control instance.
        /// </summary>
        /// <typeparam name="T">The type of the control.</typeparam>
        /// <param name="container">The container.</param>
        /// <param name="controlID">The ID of the container child control that should be resolved.</param>
        /// <returns>The resolved nested control instance.</returns>
        public static T GetChildControl<T>(Control container, string controlID) where T : Control
        {
            lock (ControlHelper.syncRoot)
            {
                if (container == null)
                    return default(T);

                // The ID search starts at a naming scope: the container itself if it is one,
                // otherwise its naming container, otherwise the container as is.
                Control tempControl;
                // resolve the naming container from which to extract the child controls
                if (container is INamingContainer)
                    tempControl = container;
                else if (container.NamingContainer != null)
                    tempControl = container.NamingContainer;
                else
                    tempControl = container;

                var result = ControlHelper.GetControl(tempControl, controlID);

                // A control found by ID but of another type yields null instead of an invalid
                // cast.
                if (result is T)
                    return (T)result;
                else
                    return default(T);
            }
        }

        /// <summary>
        /// Returns all child controls for a given parent.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static System.Collections.Generic.IList<Control> GetChildControls(Control control, System.Type type)
        {
            lock (ControlHelper.syncRoot)
            {
                System.Collections.Generic.IList<Control> tempList = new System.Collections.Generic.List<Control>();
                // Collects depth-first in tree order; the given control itself is never included.
                // A null control throws.
                ControlHelper.GetChildControls(control.Controls, type, ref tempList);
                return tempList;
            }
        }

        /// <summary>
        /// Returns all child controls for a given parent.
        /// </summary>
        /// <param name="controls">The controls.</param>
        /// <param name="type">The type.</param>
        /// <param name="list">The list.</param>
        public static void GetChildControls(ControlCollection controls, System.Type type, ref System.Collections.Generic.IList<Control> list)
        {
            lock (ControlHelper.syncRoot)
            {
                foreach (Control control in controls)
                {
                    if (type.IsAssignableFrom(control.GetType()))
                        list.Add(control);

                    // Matching controls are still searched, so nested matches are listed after
                    // their parent.
                    ControlHelper.GetChildControls(control.Controls, type, ref list);
                }
            }
        }

        /// <summary>
        /// Provides a mechanism for finding controls well comming in Dynamic Data.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="controlID"></param>
        /// <returns></returns>
        public static Control FindControl(Control control, string controlID)
        {
            lock (ControlHelper.syncRoot)
            {
                Control current = control;
                Control child = null;
                // The page has no naming container, so the loop below would throw; the page is
                // searched directly instead.
                if (control == control.Page) //if current container is the page we need to dig deeper since its nesting container will not find anything.
                    return control.FindControl(controlID);
                while (true)
                {
                    // Walks outward one naming scope at a time until the ID is found or the page
                    // is reached. The result is null if even the page lacks it.
                    current = current.NamingContainer;
                    if (current == null)
                        throw new HttpException(string.Format(Telerik.Cms.Web.UI.Resources.Messages.NoNamingContainer, control.ID));
                    child = current.FindControl(controlID);

                    if (child != null || current == control.Page)
                        break;
                }
                return child;
            }
        }

        /// <summary>
        /// Explicitly clones a given control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        public static Control Clone(Control control)
        {
            lock (ControlHelper.syncRoot)
            {
                // Needs a public parameterless constructor. Only properties are copied, not child
                // controls or event handlers.
                object clone = System.Activator.CreateInstance(control.GetType());

                CopyProperties(control, clone);
                return (Control)clone;
            }
        }

        /// <summary>
        /// Copies the properties.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        public static void CopyProperties(object source, object target)
        {
            lock (ControlHelper.syncRoot)
            {
                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(source);
                foreach (PropertyDescriptor prop in props)
                {
                    // Every property TypeDescriptor reports for the source is set on the target,
                    // so the target must expose the same properties.
                    prop.SetValue(target, prop.GetValue(source));
                }
            }
        }

        /// <summary>
        /// Checks if a control type resides in a given container.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="searchType"></param>
        /// <returns></returns>
        public static Control GetControl(Control container, System.Type searchType)
        {
            foreach (Control control in container.Controls)
            {
                // A direct child always wins over deeper matches. Below that level the search goes
                // one subtree at a time, so a deep match in an earlier subtree beats a shallow one
                // in a later subtree.
                if (searchType.IsAssignableFrom(control.GetType()))
                    return control;
            }

            Control item = null;
            foreach (Control control in container.Controls)
            {
                item = GetControl(control, searchType);
                if (item != null)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Gets a given control by ID.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private static Control GetControl(Control container, string id)
        {
            Control ctrl = null;
            // FindControl only searches this naming scope. If it misses, every child is searched
            // in turn, so IDs inside nested naming containers are found as well.
            if (container is INamingContainer)
                ctrl = container.FindControl(id);

            if (ctrl == null)
            {

                foreach (Control control in container.Controls)
                {
                    ctrl = GetControl(control, id);
                    if (ctrl != null)
                        break;
                }
            }
            return ctrl;
        }
    }
}

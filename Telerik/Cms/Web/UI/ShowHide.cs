/*
 * Switches between two template areas, a "show" holder and a "hide" holder, and raises Show or
 * Hide when the matching link is clicked. The template comes from TemplatePath unless one is set,
 * and is instantiated into ShowHideContainer, which finds the placeholders and links by ID. The
 * link handlers toggle the two holders and pass CommandName and CommandArgument on in the raised
 * event. The Visible property reads and writes that same holder state instead of the control's own
 * visibility.
 */
#region Using directives

using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Framework.Web;

#endregion

namespace Telerik.Cms.Web.UI
{
    public class ShowHide : CompositeControl
    {
        /// <summary>
        /// Static keys into the control's Events list, shared by all instances, so each event costs
        /// no field per control.
        /// </summary>
        public static object EventShowKey = new object();
        public static object EventHideKey = new object();

        private ShowHideContainer container;

        /// <summary>
        /// Raised when the control is shown.
        /// </summary>
        public event CommandEventHandler Show
        {
            add
            {
                this.Events.AddHandler(EventShowKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventShowKey, value);
            }
        }

        /// <summary>
        /// Raised when the control is hidden.
        /// </summary>
        public event CommandEventHandler Hide
        {
            add
            {
                this.Events.AddHandler(EventHideKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventHideKey, value);
            }
        }

        /// <summary>
        /// Hides the inherited Visible. True means the hide holder is shown and the show holder is
        /// not, matching the state after the hide link is clicked. Setting it does not change
        /// whether the control itself renders.
        /// </summary>
        public bool Visible
        {
            get
            {
                EnsureChildControls();
                if (container.HideHolder.Visible)
                    return true;
                else
                    return false;
            }
            set
            {
                EnsureChildControls();
                if (value == true)
                {
                    container.HideHolder.Visible = true;
                    container.ShowHolder.Visible = false;
                }
                else
                {
                    container.HideHolder.Visible = false;
                    container.ShowHolder.Visible = true;                    
                }
            }
        }

        #region properties

        private object commandArgument;

        public object CommandArgument
        {
            get { return commandArgument; }
            set { commandArgument = value; }
        }

        private string commandName;

        public string CommandName
        {
            get { return commandName; }
            set { commandName = value; }
        }

        /// <summary>
        /// Stored in view state, so a path set in markup or code survives postbacks; when unset,
        /// the built-in template path is returned.
        /// </summary>
        public string TemplatePath
        {
            get
            {
                object templatePath = this.ViewState["TemplatePath"];
                if (templatePath == null)
                    return "~/Sitefinity/Admin/ControlTemplates/Common/ShowHide.ascx";
                else
                    return (string)templatePath;
            }
            set
            {
                this.ViewState["TemplatePath"] = value;
            }
        }

        private ITemplate controlTemplate;
        /// <summary>
        /// When no template is assigned, each read loads the template from TemplatePath again
        /// rather than caching it.
        /// </summary>
        public ITemplate ControlTemplate
        {
            get
            {
                if (this.controlTemplate == null)
                    return ControlUtils.GetTemplate<DefaultTemplate>(this.TemplatePath);

                return this.controlTemplate;
            }
        }

        #endregion

        /// <summary>
        /// Creates the child controls of the control.
        /// </summary>
        protected override void CreateChildControls()
        {
            container = new ShowHideContainer(this);

            // The template must supply placeholders showHolder and hideHolder and button controls
            // showLink and hideLink. The handlers are wired right after instantiation, so the
            // links have to exist once the template is in place.
            ControlTemplate.InstantiateIn(container);
            container.ShowLink.Command += new CommandEventHandler(ShowLink_Command);
            container.HideLink.Command += new CommandEventHandler(HideLink_Command);
            Controls.Add(container);
        }

        /// <summary>
        /// Clicking the hide link shows the hide holder and hides the show holder, then raises Hide
        /// with the control's own CommandName and CommandArgument, not those of the clicked link.
        /// </summary>
        private void HideLink_Command(object sender, CommandEventArgs e)
        {
            container.HideHolder.Visible = true;
            container.ShowHolder.Visible = false;

            CommandEventArgs newEvt = new CommandEventArgs(CommandName, CommandArgument);
            OnHide(newEvt);
        }

        /// <summary>
        /// Clicking the show link does the reverse and raises Show with the same arguments.
        /// </summary>
        private void ShowLink_Command(object sender, CommandEventArgs e)
        {
            container.HideHolder.Visible = false;
            container.ShowHolder.Visible = true;

            CommandEventArgs newEvt = new CommandEventArgs(CommandName, CommandArgument);
            OnShow(newEvt);
        }

        /// <summary>
        /// Raises the <see cref="Show"/> event.
        /// </summary>
        /// <param name="args">An object that contains the event data</param>
        protected void OnShow(CommandEventArgs args)
        {
            CommandEventHandler showEvent = (CommandEventHandler)Events[ShowHide.EventShowKey];
            if (showEvent != null)
            {
                showEvent(this, args);
            }
        }

        /// <summary>
        /// Raises the <see cref="Hide"/> event.
        /// </summary>
        /// <param name="args">An object that contains the event data</param>
        protected void OnHide(CommandEventArgs args)
        {
            CommandEventHandler hideEvent = (CommandEventHandler)Events[ShowHide.EventHideKey];
            if (hideEvent != null)
            {
                hideEvent(this, args);
            }
        }

        /// <summary>
        /// Holds the instantiated template and finds its four named parts on first access, caching
        /// each lookup in a field.
        /// </summary>
        protected class ShowHideContainer : GenericContainer<ShowHide>
        {
            public ShowHideContainer(ShowHide owner) : base (owner) { }

            private PlaceHolder showHolder;
            public PlaceHolder ShowHolder
            {
                get
                {
                    if (this.showHolder == null)
                        this.showHolder = this.FindRequiredControl<PlaceHolder>("showHolder");
                    return this.showHolder;
                }
            }

            private PlaceHolder hideHolder;
            public PlaceHolder HideHolder
            {
                get
                {
                    if (this.hideHolder == null)
                        this.hideHolder = this.FindRequiredControl<PlaceHolder>("hideHolder");
                    return this.hideHolder;
                }
            }

            private IButtonControl showLink;
            public IButtonControl ShowLink
            {
                get
                {
                    // The links are looked up as IButtonControl, so any button type with the right
                    // ID works.
                    if (showLink == null)
                        showLink = (IButtonControl)this.FindControl(typeof(IButtonControl), "showLink", true);
                    return showLink;
                }
            }

            private IButtonControl hideLink;
            public IButtonControl HideLink
            {
                get
                {
                    if (hideLink == null)
                        hideLink = (IButtonControl)this.FindControl(typeof(IButtonControl), "hideLink", true);
                    return hideLink;
                }
            }
        }

        /// <summary>
        /// Passed as the type argument when the template is loaded from TemplatePath; its own
        /// InstantiateIn adds nothing.
        /// </summary>
        protected class DefaultTemplate : ITemplate
        {
            #region ITemplate Members

            public void InstantiateIn(Control container)
            {
            }

            #endregion
        }
    }
}

using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// A wizard made of <see cref="CmsWizardStep"/> views, one shown at a time. A button inside a step
    /// with the command NextView moves forward, PrevView moves back when the current step's
    /// AllowReturn allows it; each move raises StepChanging first.
    /// </summary>
    [ParseChildren(typeof(CmsWizardStep))]
    [ToolboxData("<{0}:CmsWizard runat=\"server\"></{0}:CmsWizard>")]
    public class CmsWizard : MultiView
    {
        private static readonly object stepChangingEventKey = new object();

        /// <summary>
        /// Raised before the wizard moves from one step to another.
        /// </summary>
        [Category("Action")]
        public event CmsWizardNavigationEventHandler StepChanging
        {
            add { this.Events.AddHandler(stepChangingEventKey, value); }
            remove { this.Events.RemoveHandler(stepChangingEventKey, value); }
        }

        /// <summary>
        /// Gets the step shown now, or null.
        /// </summary>
        [Browsable(false)]
        public CmsWizardStep ActiveStep
        {
            get { return this.GetActiveView() as CmsWizardStep; }
        }

        /// <summary>
        /// Moves to the next step. Returns false on the last step or when a handler cancels.
        /// </summary>
        public bool MoveNext()
        {
            return this.MoveTo(this.ActiveViewIndex + 1);
        }

        /// <summary>
        /// Moves to the previous step. Returns false on the first step, when the current step does
        /// not allow a return, or when a handler cancels.
        /// </summary>
        public bool MovePrevious()
        {
            CmsWizardStep step = this.ActiveStep;
            if (step != null && !step.AllowReturn)
            {
                return false;
            }
            return this.MoveTo(this.ActiveViewIndex - 1);
        }

        private bool MoveTo(int index)
        {
            if (index < 0 || index >= this.Views.Count)
            {
                return false;
            }
            CmsWizardNavigationEventArgs args = new CmsWizardNavigationEventArgs(this.ActiveViewIndex, index);
            this.OnStepChanging(args);
            if (args.Cancel)
            {
                return false;
            }
            this.ActiveViewIndex = index;
            return true;
        }

        protected virtual void OnStepChanging(CmsWizardNavigationEventArgs e)
        {
            CmsWizardNavigationEventHandler handler = (CmsWizardNavigationEventHandler)this.Events[stepChangingEventKey];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The first step is shown until a move is made.
            if (this.ActiveViewIndex < 0 && this.Views.Count > 0)
            {
                this.ActiveViewIndex = 0;
            }
        }

        /// <summary>
        /// Every step added to the wizard gets it as its owner.
        /// </summary>
        protected override void AddedControl(Control control, int index)
        {
            base.AddedControl(control, index);
            CmsWizardStep step = control as CmsWizardStep;
            if (step != null)
            {
                step.Owner = this;
            }
        }

        /// <summary>
        /// Handles the NextView and PrevView commands of buttons inside the steps.
        /// </summary>
        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            CommandEventArgs command = args as CommandEventArgs;
            if (command != null)
            {
                if (command.CommandName == NextViewCommandName)
                {
                    this.MoveNext();
                    return true;
                }
                if (command.CommandName == PreviousViewCommandName)
                {
                    this.MovePrevious();
                    return true;
                }
            }
            return base.OnBubbleEvent(source, args);
        }
    }
}

using System;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Data of a move between two steps of a <see cref="CmsWizard"/>: the step it moves from and the
    /// step it moves to. A handler that sets Cancel keeps the wizard on the current step.
    /// </summary>
    public class CmsWizardNavigationEventArgs : EventArgs
    {
        private readonly int currentStepIndex;
        private readonly int nextStepIndex;
        private bool cancel;

        public CmsWizardNavigationEventArgs(int currentStepIndex, int nextStepIndex)
        {
            this.currentStepIndex = currentStepIndex;
            this.nextStepIndex = nextStepIndex;
        }

        /// <summary>
        /// Gets the index of the step the wizard moves from.
        /// </summary>
        public int CurrentStepIndex
        {
            get { return this.currentStepIndex; }
        }

        /// <summary>
        /// Gets the index of the step the wizard moves to.
        /// </summary>
        public int NextStepIndex
        {
            get { return this.nextStepIndex; }
        }

        /// <summary>
        /// Gets or sets whether the move is cancelled.
        /// </summary>
        public bool Cancel
        {
            get { return this.cancel; }
            set { this.cancel = value; }
        }
    }
}

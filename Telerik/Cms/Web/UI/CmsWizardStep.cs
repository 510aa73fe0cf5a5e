using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Defines a step in a <see cref="CmsWizard"/> control.
    /// </summary>
    [ControlBuilder(typeof(ControlBuilder))]
    [Bindable(false)]
    public class CmsWizardStep : View
    {
        /// <summary>
        /// Null until something assigns Owner; the public CmsWizard property only reads it back.
        /// </summary>
        private CmsWizard _owner;

        #region properties

        /// <summary>
        /// Gets or sets a value that indicates whether the current step displays a Back button.
        /// </summary>
        /// <returns>true if the current step displays a Back button; otherwise, false. The default is true.</returns>
        [Category("Behavior")]
        [DefaultValue(true)]
        [WebSysDescription("WizardStep_AllowReturn")]
        [Themeable(false)]
        [Filterable(false)]
        public virtual bool AllowReturn
        {
            get
            {
                // A missing ViewState entry counts as true, so only an explicit false hides the
                // Back button.
                object allowReturn = this.ViewState["AllowReturn"];
                return ((allowReturn == null) || ((bool)allowReturn));
            }
            set
            {
                this.ViewState["AllowReturn"] = value;
            }
        }

        [Browsable(true)]
        public override bool EnableTheming
        {
            get
            {
                return base.EnableTheming;
            }
            set
            {
                base.EnableTheming = value;
            }
        }

        /// <summary>
        /// Gets the name of the step.
        /// </summary>
        /// <returns>The title of the step, otherwise its ID, otherwise null.</returns>
        [Category("Appearance")]
        [WebSysDescription("WizardStep_Name")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual string Name
        {
            get
            {
                // The name falls back from Title to ID. A step with neither has a null name, not
                // an empty string.
                if(!String.IsNullOrEmpty(this.Title))
                    return this.Title;
                else if(!String.IsNullOrEmpty(this.ID))
                    return this.ID;

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the type of the wizard step.
        /// </summary>
        /// <returns>One of the <see cref="T:System.Web.UI.WebControls.WizardStepType"></see> values. The default is auto.</returns>
        /// <exception cref="T:System.ArgumentOutOfRangeException">The value assigned is not a <see cref="T:System.Web.UI.WebControls.WizardStepType"></see> value.</exception>
        [Category("Behavior")]
        [WebSysDescription("WizardStep_StepType")]
        [DefaultValue(0)]
        public virtual WizardStepType StepType
        {
            get
            {
                object stepType = this.ViewState["StepType"];
                if (stepType != null)
                {
                    return (WizardStepType)stepType;
                }
                return WizardStepType.Auto;
            }
            set
            {
                // Relies on the WizardStepType values running without gaps from Auto to Step. Any
                // integer cast outside that range throws.
                if (((value < WizardStepType.Auto) || (value > WizardStepType.Step)))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                // Writes only on a real change, so assigning Auto to a step with nothing stored
                // leaves ViewState untouched.
                if (this.StepType != value)
                {
                    this.ViewState["StepType"] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the title of the step.
        /// </summary>
        /// <returns>The title of the step.</returns>
        [DefaultValue("")]
        [Category("Appearance")]
        [WebSysDescription("WizardStep_Title")]
        [Localizable(true)]
        public virtual string Title
        {
            get
            {
                string title = (string)this.ViewState["Title"];
                if (title != null)
                {
                    return title;
                }
                return String.Empty;
            }
            set
            {
                // The getter maps a missing title to an empty string, so assigning "" to an
                // untitled step stores nothing.
                if (this.Title != value)
                {
                    this.ViewState["Title"] = value;
                }
            }
        }

        /// <summary>
        /// Unlike Title, this gives null when no title was ever set, which lets callers tell an
        /// unset title from an empty one.
        /// </summary>
        internal string TitleInternal
        {
            get
            {
                return (string)this.ViewState["Title"];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Category("Appearance")]
        [Browsable(false)]
        public CmsWizard CmsWizard
        {
            get { return this.Owner; }
        }

        internal virtual CmsWizard Owner
        {
            get
            {
                return this._owner;
            }
            set
            {
                this._owner = value;
            }
        }

        #endregion

        // Methods
        #region view management

        /// <summary>
        /// Load a previously saved state representation of the wizard step.
        /// </summary>
        /// <param name="savedState">The state to load into the control.</param>
        protected override void LoadViewState(object savedState)
        {
            // A step that saved nothing gets null back here, and the base class is only handed
            // real state.
            if((savedState != null))
            {
                base.LoadViewState(savedState);
            }
        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
    }
}

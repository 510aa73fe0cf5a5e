/*
 * Base composite control that links an external file into the page head, keeping the file name and
 * kind in view state. CreateChildControls checks the file name and the page head, then leaves a
 * bare element in the protected field for a subclass, such as CssFileLink, to tag, fill and add to
 * the header.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Telerik.Cms.Web.UI
{
    public class FileSelector : CompositeControl
    {
        protected HtmlGenericControl control;

        /// <summary>
        /// The name of the file.
        /// </summary>
        [Category("File Link"), Description("The name of the file.")]
        [DefaultValue("")]
        public string FileName
        {
            get
            {
                return this.ViewState["FileName"] as string;
            }
            set
            {
                this.ViewState["FileName"] = value;
            }
        }

        protected virtual MimeTypes FileType
        {
            get
            {
                MimeTypes type = MimeTypes.CSS;
                // The type test makes a missing entry fall back to CSS instead of failing on the
                // cast.
                if (this.ViewState["FileType"] is MimeTypes)
                    type = (MimeTypes)this.ViewState["FileType"];

                return type;
            }
            set
            {
                this.ViewState["FileType"] = value;
            }
        }

        /// <summary>
        /// Empty, so no wrapping element is written around the control's output.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        { }

        public override void RenderEndTag(HtmlTextWriter writer)
        { }

        /// <summary>
        /// The types of availalbe extenal files.
        /// </summary>
        public enum MimeTypes
        {
            CSS,
            JS
        }

        protected override void CreateChildControls()
        {
            if (string.IsNullOrEmpty(this.FileName))
            {
                throw new ArgumentNullException("FileName", "The name of the linked file cannot be null or empty!");
            }

            HtmlHead head = this.Page.Header;
            // Page.Header is null when the head element lacks runat=server; both checks throw
            // before any element is created.
            if (head == null)
            {
                throw new ArgumentNullException("this.Page.Header", "The <head> tag does not have runat=server!");
            }

            control = new HtmlGenericControl();
        }
    }
}

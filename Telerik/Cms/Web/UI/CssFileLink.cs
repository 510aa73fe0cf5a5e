using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// A simple wrapper for CSS follies.
    /// </summary>
    public class CssFileLink : FileSelector
    {
        /// <summary>
        /// The media attribute of both the import and the link tags.
        /// </summary>
        [Category("File Link"), Description("The media attribute of the CSS link element.")]
        [DefaultValue("")]
        public string Media
        {
            get
            {
                return this.ViewState["Media"] as string;
            }
            set
            {
                this.ViewState["Media"] = value;
            }
        }

        /// <summary>
        /// Represents the supported tags by this class (currently <import> or <link>)
        /// </summary>
        /// <remarks>
        /// This property determines the way tags will be rendered. Currently, the <import> tag is not widely supported by browsers.
        /// </remarks>
        [Category("File Link"), Description("The tag name (import, link) of the CSS link element.")]
        [DefaultValue("")]
        public TagNames CssTagName
        {
            get
            {
                if (this.ViewState["TagName"] != null)
                {
                    return (TagNames)this.ViewState["TagName"];
                }
                // Link is the default when no tag name was set.
                return TagNames.Link;
            }
            set
            {
                this.ViewState["TagName"] = value;
            }
        }

        public enum TagNames
        {
            Import,
            Link
        }

        protected override MimeTypes FileType
        {
            get
            {
                return base.FileType;
            }
            set
            {
                // The assigned value is ignored; a CSS link always stores CSS.
                base.FileType = MimeTypes.CSS;
            }
        }

        /// <summary>
        /// This render method is valid only in the absence of a Page instance. Under normal conditions, the overriden CreateChildControls will be invoked.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // Covers rendering with no Page, where no head is available, by writing the tag
            // straight to the output.
            if (this.Page == null)
            {
                // ResolveUrl maps "~/Styles/site.css" to a path rooted at the application.
                string src = this.ResolveUrl(this.FileName);
                switch (CssTagName)
                {
                    case TagNames.Import:
                        writer.Write("<import ");
                        break;
                    case TagNames.Link:
                        writer.Write("<link ");
                        break;
                }

                writer.Write("type=\"text/css\" ");
                writer.Write("rel=\"stylesheet\" ");

                if (!string.IsNullOrEmpty(this.Media))
                    writer.Write("media=\"" + this.Media + "\" ");

                writer.Write("href=\"" + src + "\"");
                writer.Write("/>");
            }
            else
            {
                base.Render(writer);
            }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // Children are only created with a Page, so ResolveUrl and Page.Header are available
            // here.
            string src = this.ResolveUrl(this.FileName);

            switch (CssTagName)
            {
                case TagNames.Import:
                    control.TagName = "import";
                    break;
                case TagNames.Link:
                    control.TagName = "link";
                    break;
            }

            control.Attributes.Add("href", src);
            control.Attributes.Add("type", "text/css");
            control.Attributes.Add("rel", "stylesheet");
            if (!string.IsNullOrEmpty(this.Media))
                control.Attributes.Add("media", this.Media);

            // The element goes into the page head rather than into this control, so the control's
            // own rendering adds nothing there.
            this.Page.Header.Controls.Add(control);
        }
    }
}

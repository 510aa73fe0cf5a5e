using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Telerik.Cms.Web.UI.Resources;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Provide a UI for selecting web friendly colors.
    /// </summary>
    public class ColorPicker : CompositeControl
    {
        /// <summary>
        /// Holds the selected colour as posted text; Value reads and writes this field.
        /// </summary>
        private HiddenField colorValue;
        private HtmlGenericControl colorValueLabel;

        /// <summary>
        /// Optional external text box, set by AttachTextBox and kept in step with the hidden field
        /// on postback.
        /// </summary>
        private TextBox colorText;

        /// <returns>The selected Color.</returns>
        public Color Color
        {
            get
            {
                // An empty value, or text that names no colour, means no colour is selected and maps
                // to Color.Empty.
                if (this.Value != string.Empty)
                {
                    try
                    {
                        return ColorTranslator.FromHtml(this.Value);
                    }
                    catch (Exception)
                    {
                        return Color.Empty;
                    }
                }
                else
                {
                    return Color.Empty;
                }
            }
            set
            {
                // ColorTranslator.ToHtml gives a name for known colours and hex for others.
                // Color.Red becomes "Red", Color.FromArgb(255, 0, 0) becomes "#FF0000", alpha is
                // dropped, and Color.Empty becomes "".
                this.Value = ColorTranslator.ToHtml(value);
            }
        }

        /// <returns>The selected Hex value.</returns>
        public string Value
        {
            get
            {
                // The hidden field exists only after CreateChildControls, so it is built here
                // before it is read or written.
                this.EnsureChildControls();
                
                return colorValue.Value;
            }
            set
            {
                this.EnsureChildControls();

                colorValue.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the skin used for displaying the web control.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("Default")]
        [Bindable(true)]
        [Description("The skin used by the control.")]
        public virtual string Skin
        {
            get
            {
                if (this.ViewState["Skin"] == null)
                    return "Default";
                else
                    return (string)this.ViewState["Skin"];
            }

            set
            {
                this.ViewState["Skin"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the path to the folder containing all skins available to the control.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("~/Sitefinity/Admin/Themes/Default/Skins/ColorPicker/")]
        [Bindable(true)]
        [Description("The path to the skins folder.")]
        public virtual string SkinsPath
        {
            get
            {
                if (this.ViewState["SkinsPath"] == null)
                    return "~/Sitefinity/Admin/Themes/Default/Skins/ColorPicker/";
                else
                    return (string)this.ViewState["SkinsPath"];
            }

            set
            {
                this.ViewState["SkinsPath"] = value;
            }
        }

        /// <summary>
        /// Allows the control to be bound with a TextBox. 
        /// When the text of the textbox is changed the selected color will be updated.
        /// </summary>
        /// <param name="txtBox"></param>
        public void AttachTextBox(TextBox txtBox)
        {
            this.EnsureChildControls();

            // The box's current text becomes the selected colour at the moment it is attached.
            this.colorText = txtBox;
            this.colorValue.Value = txtBox.Text;
        }

        #region Control Events

        /// <summary>
        /// Raised on the server when the color property changes for the control.
        /// </summary>
        [Category("Action")]
        public event EventHandler ColorChanged
        {
            add
            {
                this.Events.AddHandler(EventColorChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventColorChanged, value);
            }
        }

        /// <summary>
        /// Raises the server ColorChanged event.
        /// </summary>
        /// <param name="e">String changed event arguments</param>
        protected virtual void OnColorChanged(EventArgs e)
        {
            EventHandler eventHandler = (EventHandler)(Events[EventColorChanged]);

            if(eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        /// <summary>
        /// Defines an object that uniquely identifies the Color event.
        /// </summary>
        private static readonly object EventColorChanged = new object();
        #endregion

        #region Render

        /// <summary>
        /// Gets a value that corresponds to a <see cref="T:System.Web.UI.HtmlTextWriterTag"/> value that represents the control to render.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        /// <summary>
        /// Adds HTML attributes and styles that need to be rendered to the specified <see cref="T:System.Web.UI.HtmlTextWriter"/>.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Web.UI.HtmlTextWriter"/> that represents the output stream to render HTML content on the client.</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Falls back to the "sitefinityColorPicker" class when no CssClass is given.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, string.IsNullOrEmpty(this.CssClass) ? "sitefinityColorPicker" : this.CssClass);
        }
        #endregion

        /// <summary>
        /// Called by the ASP.NET page framework to notify server controls that use composition-based implementation to create any child controls they contain in preparation for posting back or rendering.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Clearing first stops a repeated child creation from adding a second hidden field and
            // label.
            this.Controls.Clear();

            //Create hidden field where the color value will be stored
            this.colorValue = new HiddenField();
            this.colorValue.ID = "colorValue";
            // ValueChanged fires on postback only when the posted value differs from the saved
            // one. The handler copies the value to the attached box, then raises ColorChanged.
            this.colorValue.ValueChanged += new EventHandler(colorValue_ValueChanged);
            this.Controls.Add(this.colorValue);

            //Create label to preview the selected color
            this.colorValueLabel = new HtmlGenericControl("span");
            this.colorValueLabel.ID = "colorValueLabel";
            this.Controls.Add(this.colorValueLabel);

            HyperLink colorLink = new HyperLink();
            colorLink.Text = colorLink.ToolTip = Telerik.Cms.Web.UI.Resources.Messages.ColorPicker_PickColor;
            this.colorValueLabel.Controls.Add(colorLink);
        }

        void colorValue_ValueChanged(object sender, EventArgs e)
        {
            // The attached text box is updated before ColorChanged handlers run, so they see both
            // in step.
            if (this.colorText != null)
                this.colorText.Text = this.colorValue.Value;

            OnColorChanged(e);
        }

        /// <summary>
        /// Renders the control and its client-side initialization script.
        /// </summary>
        /// <param name="writer">A <see cref="T:System.Web.UI.HtmlTextWriter"/> that represents the output stream to render HTML content on the client.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            // The init script comes after the div, so the element with this ClientID already
            // exists when the script runs.
            base.Render(writer);
            this.RenderClientObject(writer);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Web.UI.Control.PreRender"/> event, providing an opportunity to perform any actions before the control is rendered.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);

            string skinPath = this.GetResolvedSkinPath();

            // Needs a head with runat=server; Page.Header is null without it.
            HtmlLink link = new HtmlLink();
            // The resolved skin path has no trailing slash. With the defaults it ends
            // ".../Skins/ColorPicker/Default", giving ".../ColorPicker/Default/Styles.css".
            link.Href = string.Format("{0}/Styles.css", skinPath);
            link.Attributes.Add("rel", "stylesheet");
            link.Attributes.Add("type", "text/css");
            this.Page.Header.Controls.Add(link);

            this.Page.ClientScript.RegisterClientScriptResource(this.GetType(), "Telerik.Cms.Web.UI.Resources.ColorPicker.js");
            this.RegisterColorsPalette();

            // One manager per page, bound to the shared palette element id.
            if (!this.Page.ClientScript.IsStartupScriptRegistered(this.GetType(), "createManager"))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "createManager",
    					"ColorPickerManager.Create('colorpickerpalette');", true);
            }

        }

        #region Rendering methods
        private void RenderClientObject(HtmlTextWriter writer)
        {
            writer.WriteBeginTag("script");
            writer.WriteAttribute("type", "text/javascript");
            writer.Write(HtmlTextWriter.TagRightChar);
            writer.Write(this.InitScript);
            writer.WriteEndTag("script");
        }

        protected string InitScript
        {
            get
            {
                StringBuilder initScript = new StringBuilder();
                // Passes the client ID, the skin path and the attached box's client ID, or an
                // empty string when none is attached.
                initScript.AppendFormat("window[\"{0}\"] = new ColorPicker(\"{0}\", \"{1}\", \"{2}\");", this.ClientID, this.GetResolvedSkinPath(), this.colorText != null ? this.colorText.ClientID : string.Empty);

                return initScript.ToString();
            }
        }

        private void RegisterColorsPalette()
        {
            // The palette markup and styles are shared by element id "colorpickerpalette", the id
            // the manager script is created with.
            if (!this.Page.ClientScript.IsClientScriptBlockRegistered("colorpickerpalette"))
            {

                StringBuilder paletteContent = new StringBuilder();
                paletteContent.Append("<style>\n");
                paletteContent.Append("#colorpickerpalette {display:none;border:solid 1px #58747a;width:160px;height: auto;padding:1px;background: #f7f3e9;position:absolute;z-index:999;filter:progid:DXImageTransform.Microsoft.Alpha(opacity=90);mozOpacity:0.9;opacity:0.9}\n");
                paletteContent.Append("#colorpickerpalette ul {padding: 0;margin: 0;list-style: none;clear: both;}\n");
                paletteContent.Append("#colorpickerpalette ul li {float: left;}\n");
                paletteContent.Append("#colorpickerpalette ul li a {display:block;height:16px;width:16px;border:solid 1px #58747a;margin:1px;text-indent: -9999px;}\n");
                paletteContent.Append("#colorpickerpalette ul li a:hover {border: solid 1px black;}\n");
                paletteContent.Append("#colorpickerpalette a.cancelButton {float: right;color: #58747a;}\n");
                paletteContent.Append("#colorpickerpalette a.cancelButton:hover {color: black;}\n");
                paletteContent.Append("</style>\n");

                paletteContent.Append("<div id=\"colorpickerpalette\">");
                paletteContent.Append("<ul>\n");

                string[] paletteColors = {
                                                  "#ffff7f", "#80ff80", "#00ff80", 
                                                  "#80ffff", "#0080ff", "#ff80c0", 
                                                  "#ff80ff", "#ff0000", "#ffff00", 
                                                  "#80ff00", "#00ff40", "#00ffff", 
                                                  "#0080c0", "#8080c0", "#ff00ff", 
                                                  "#804040", "#ff8040", "#00ff00", 
                                                  "#008080", "#004080", "#8080ff", 
                                                  "#800040", "#ff0080", "#800000", 
                                                  "#ff8000", "#008000", "#008040", 
                                                  "#0000ff", "#0000a0", "#800080", 
                                                  "#8000ff", "#400000", "#804000", 
                                                  "#004000", "#004040", "#000080", 
                                                  "#000040", "#400040", "#400080", 
                                                  "#000000", "#808000", "#808040", 
                                                  "#808080", "#408080", "#c0c0c0", 
                                                  "#400040", "#ffffff"
                                              };

                // The first swatch is the "No Color" entry, drawn from Nocolor.gif in the skin
                // folder.
                paletteContent.AppendFormat("<li><a href=\"#\" title=\"No Color\" style=\"background: transparent url('{0}/Nocolor.gif') -3px -3px;\">No Color</a></li>\n", this.GetResolvedSkinPath());

                foreach (string color in paletteColors)
                {
                    // The hex string serves as title, background and link text. The text is pushed
                    // off screen by the negative text-indent in the styles above.
                    paletteContent.AppendFormat("<li><a href=\"#\" title=\"{0}\" style=\"background-color:{0}\">{0}</a></li>\n", color);
                }

                paletteContent.Append("</ul>\n");

                paletteContent.Append("<a href=\"#\" class=\"cancelButton\" title=\"Cancel\">Cancel</a>");

                paletteContent.Append("</div>\n");

                this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "colorpickerpalette", paletteContent.ToString());
            }
        }

        private string GetResolvedSkinPath()
        {
            // ResolveUrl turns the "~/" path into an application-rooted one. A slash is forced
            // before the skin name, so "Skins/ColorPicker" and "Skins/ColorPicker/" both give
            // ".../ColorPicker/Default".
            string path = this.ResolveUrl(this.SkinsPath);

            if (!path.EndsWith("/"))
                path += "/";

            return path + this.Skin;
        }
        #endregion
    }
}

/*
 * Renders a div of letter links, one LinkButton per string in Letters, each followed by a
 * non-breaking space, and raises OnLetterClick with the clicked letter. The buttons are built once
 * from Letters when child controls are created.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Cms.Web.UI
{
    [ParseChildren(true)]
    public class LetterSelector : CompositeControl
    {
        string[] _letters;
        public string[] Letters
        {
            get
            {
                return _letters;
            }
            set
            {
                _letters = value;
            }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        /// <summary>
        /// Creates and adds the link buttons for each letter
        /// </summary>
        protected override void CreateChildControls()
        {
            // When Letters is null the div renders empty. The setter does not rebuild the buttons,
            // so Letters has to be assigned before child controls are created.
            if (_letters != null)
            {
                foreach (string letter in _letters)
                {
                    LinkButton lb = new LinkButton();
                    // The letter is trimmed for command name, argument and text alike, so " A "
                    // becomes "A" in all three.
                    lb.CommandName = letter.Trim();
                    lb.CommandArgument = letter.Trim();
                    lb.Click += new EventHandler(LetterButton_Click);
                    lb.Text = letter.Trim();
                    this.Controls.Add(lb);
                    this.Controls.Add(new LiteralControl("&nbsp;"));
                }
            }
        }

        /// <summary>
        /// Raises the OnLetterClick event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LetterButton_Click(object sender, EventArgs e)
        {
            // The handler gets this control as sender and the button's trimmed text, for example
            // "A". With no subscribers a click does nothing.
            if (OnLetterClick != null)
                OnLetterClick((this), ((LinkButton)sender).Text.Trim());
        }

        public event ButtonEventHandler OnLetterClick;
    }
}

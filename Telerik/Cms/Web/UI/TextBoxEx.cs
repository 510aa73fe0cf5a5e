using System;
using System.Web;
using System.Web.UI;
using System.Collections.Specialized;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Descrition
    /// </summary>
    public class TextBoxEx : System.Web.UI.WebControls.TextBox
    {
        /// <summary>
        /// Occurs when Validate
        /// </summary>
        public event EventHandler<EventArgs> Validate;
        /// <summary>
        /// Descrition
        /// </summary>
        /// <param name="e"></param>
        protected void OnValidate(EventArgs e)
        {
            // Raised on every postback load, after base.LoadPostData has updated Text, whether or
            // not the text changed.
            if (this.Validate != null)
            {
                Validate(this, e);
            }
        }
        /// <summary>
        /// Descrition
        /// </summary>
        /// <param name="postDataKey"></param>
        /// <param name="postCollection"></param>
        /// <returns></returns>
        protected override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // The return value of the base is kept, so TextChanged still fires only on real
            // change.
            bool value = base.LoadPostData(postDataKey, postCollection);
            OnValidate(EventArgs.Empty);
            return value;
        }
    }
}

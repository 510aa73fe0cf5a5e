using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections;
using System.Data.Common;
using System.Collections.Generic;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Descrition
    /// </summary>
    public class RadioButtonItemEventArgs : EventArgs
    {
        /// <summary>
        /// Descrition
        /// </summary>
        /// <param name="item"></param>
        public RadioButtonItemEventArgs(TemplatedRadioButtonList.RadioButtonItem item)
        {
            this.currentItem = item;
        }

        private TemplatedRadioButtonList.RadioButtonItem currentItem;

        /// <summary>
        /// Descrition
        /// </summary>
        public TemplatedRadioButtonList.RadioButtonItem CurrentItem
        {
            get 
            {
                return currentItem;
            }
        }
    }
    /// <summary>
    /// Descrition
    /// </summary>
    public partial class TemplatedRadioButtonList : CompositeDataBoundControl
    {
        /// <summary>
        /// Descrition
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="dataBinding"></param>
        /// <returns></returns>
        protected override int CreateChildControls(System.Collections.IEnumerable dataSource, bool dataBinding)
        {
            this.Controls.Clear();
            int count = 0;
            if (dataSource != null)
            {
                if (headerTemplate != null)
                {
                    headerTemplate.InstantiateIn(this);
                }

                IEnumerator i = dataSource.GetEnumerator();

                // A rebuild starts both lists anew, so no button or id of an earlier build stays.
                radioButtons = new List<HtmlInputRadioButton>();
                divElements = null;

                while (i.MoveNext())
                {

                    if (itemHeaderTemplate != null)
                    {
                        itemHeaderTemplate.InstantiateIn(this);
                    }

                    HtmlInputRadioButton radioButton = new HtmlInputRadioButton();
                    if (count == this.SelectedIndex)
                    {
                        radioButton.Checked = true;
                    } 
                    radioButton.Name = this.ID;
                    // Each button posts its index, so the chosen one is found again on postback
                    // (Mono gives a button without an ID no value of its own).
                    radioButton.Value = count.ToString();
                    radioButtons.Add(radioButton);
                    this.Controls.Add(radioButton);

                    RadioButtonItem item = new RadioButtonItem(i.Current, count, this.toggleTemplate, radioButton);
                    this.Controls.Add(item);
                    if (this.itemTemplate != null)
                    {
                        this.itemTemplate.InstantiateIn(item);
                    }
                    if (this.toggleTemplate != null)
                    {
                        if (divElements == null)
                        {
                            divElements = new List<string>();
                        }
                        divElements.Add(item.DivClientID);
                    }
                    item.DataBind();
                    RadioButtonItemEventArgs e = new RadioButtonItemEventArgs(item);
                    this.OnItemDataBound(e);

                    if (itemFooterTemplate != null)
                    {
                        itemFooterTemplate.InstantiateIn(this);
                    }
                    count += 1;
                }

                for (int x = 0; x < radioButtons.Count; x++)
                {
                    if (radioButtons[x].Checked)
                    {
                        this.SelectedIndex = x;
                    }
                }

                if (footerTemplate != null)
                {
                    footerTemplate.InstantiateIn(this);
                }
            }
            return count;
        }
        /// <summary>
        /// Descrition
        /// </summary>
        public override void RenderBeginTag(System.Web.UI.HtmlTextWriter writer)
        {
            // Don't render.
        }
        /// <summary>
        /// Descrition
        /// </summary>
        public override void RenderEndTag(System.Web.UI.HtmlTextWriter writer)
        {
            // Don't render.
        }

        /// <summary>
        /// Descrition
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (this.toggleTemplate != null && divElements != null)
            {
                Page.ClientScript.RegisterClientScriptBlock(this.GetType(), this.GetType().ToString(), @"
var divElements = new Array('" + string.Join("','", divElements.ToArray()) + @"');
function ShowDiv(divId)
{
	for (i = 0; i < divElements.length; i++)
	{
		var element = document.getElementById(divElements[i]);
		element.style.display = 'none';
	}
	document.getElementById(divId).style.display = 'block';
}
", true);
            }
        }
    }
}

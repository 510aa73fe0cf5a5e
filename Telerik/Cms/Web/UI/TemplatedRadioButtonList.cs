/*
 * Holds the templates, selection state and ItemDataBound event of a data-bound list that renders
 * one radio button per data item, each followed by a RadioButtonItem container holding that item's
 * template. Building the children from the data source fills radioButtons and, when a toggle
 * template exists, fills divElements with the client id of each item's hidden div. OnPreRender
 * then emits script that shows only the div of the clicked button. SelectedIndex is kept in view
 * state under "selIn" and, when unset, is read back from the first checked button.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Data.Common;
using System.Collections.Generic;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Descrition
    /// </summary>
    
    public partial class TemplatedRadioButtonList : CompositeDataBoundControl
    {
        /// <summary>
        /// Client ids of the toggle divs, one per item in item order. Null when no toggle template
        /// is set or before the first build; OnPreRender writes these into the script's array.
        /// </summary>
        private List<string> divElements;
        /// <summary>
        /// Buttons made by the last build, in data item order; SelectedIndex scans this list when
        /// view state holds no selection.
        /// </summary>
        private List<HtmlInputRadioButton> radioButtons;
        private ITemplate itemTemplate;
        private ITemplate headerTemplate;
        private ITemplate footerTemplate;
        private ITemplate itemHeaderTemplate;
        private ITemplate itemFooterTemplate;
        private ITemplate toggleTemplate;

        /// <summary>
        /// Key of the ItemDataBound event in the event handler list.
        /// </summary>
        public static object EventItemDataBoundKey = new object();

        /// <summary>
        /// Template instantiated for every data item.
        /// </summary>
        [Browsable(false)]
        [DefaultValue((string)null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate ItemTemplate
        {
            get { return itemTemplate; }
            set { itemTemplate = value; }
        }

        /// <summary>
        /// Template instantiated before all items.
        /// </summary>
        [Browsable(false)]
        [DefaultValue((string)null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate HeaderTemplate
        {
            get { return headerTemplate; }
            set { headerTemplate = value; }
        }

        /// <summary>
        /// Template instantiated after all items.
        /// </summary>
        [Browsable(false)]
        [DefaultValue((string)null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate FooterTemplate
        {
            get { return footerTemplate; }
            set { footerTemplate = value; }
        }

        /// <summary>
        /// Template instantiated before every item.
        /// </summary>
        [Browsable(false)]
        [DefaultValue((string)null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate ItemHeaderTemplate
        {
            get { return itemHeaderTemplate; }
            set { itemHeaderTemplate = value; }
        }

        /// <summary>
        /// Template instantiated after every item.
        /// </summary>
        [Browsable(false)]
        [DefaultValue((string)null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate ItemFooterTemplate
        {
            get { return itemFooterTemplate; }
            set { itemFooterTemplate = value; }
        }

        /// <summary>
        /// Template shown when the radio button of an item is clicked.
        /// </summary>
        [Browsable(false)]
        [DefaultValue((string)null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate ToggleTemplate
        {
            get { return toggleTemplate; }
            set { toggleTemplate = value; }
        }

        /// <summary>
        /// Index of the checked radio button, or -1 if none is checked.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                // A stored value, even -1, wins over the buttons' Checked flags.
                object value = this.ViewState["selIn"];
                if (value == null)
                {
                    // The first checked button's position becomes the selection and is cached in
                    // view state, so later reads skip the scan; for example, buttons [unchecked,
                    // checked, checked] give 1.
                    if (radioButtons != null)
                    {
                        int index = 0;
                        foreach (HtmlInputRadioButton radioButton in radioButtons)
                        {
                            if (radioButton.Checked)
                            {
                                this.ViewState["selIn"] = index;
                                return index;
                            }
                            index++;
                        }
                    }
                    // Reached before any build (radioButtons null) or when no button is checked;
                    // nothing is cached, so a later build can still supply a value.
                    return -1;
                }
                return (int)value;
            }
            set
            {
                // The next build checks the button at this index, counting from 0.
                this.ViewState["selIn"] = value;
            }
        }

        /// <summary>
        /// Occurs after an item has been data bound.
        /// </summary>
        public event EventHandler<RadioButtonItemEventArgs> ItemDataBound
        {
            add
            {
                // Handlers are kept in the control's Events list under the shared static key, not
                // in a field.
                this.Events.AddHandler(EventItemDataBoundKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventItemDataBoundKey, value);
            }
        }

        private void OnItemDataBound(RadioButtonItemEventArgs e)
        {
            // Called once per item during the build, after the item's templates are instantiated
            // and DataBind has run, so handlers see bound child controls.
            EventHandler<RadioButtonItemEventArgs> handler = (EventHandler<RadioButtonItemEventArgs>)this.Events[EventItemDataBoundKey];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #region RadioButtonItem Class
        /// <summary>
        /// Descrition
        /// </summary>
        public class RadioButtonItem : System.Web.UI.Control, IDataItemContainer, INamingContainer
        {
            /// <summary>
            /// Descrition
            /// </summary>
            /// <param name="item"></param>
            /// <param name="index"></param>
            /// <param name="toggleTemplate"></param>
            /// <param name="button"></param>
            public RadioButtonItem(object item, int index, ITemplate toggleTemplate, System.Web.UI.HtmlControls.HtmlInputRadioButton button)
            {
                this.item = item;
                this.index = index;
                this.button = button;
                this.toggleTemplate = toggleTemplate;
            }

            /// <summary>
            /// Created only when a toggle template is given; without it DivClientID returns an
            /// empty string.
            /// </summary>
            private HtmlGenericControl div;
            private System.Web.UI.HtmlControls.HtmlInputRadioButton button;
            private object item;
            private int index;
            private ITemplate toggleTemplate;
            
            /// <summary>
            /// Descrition
            /// </summary>
            public object DataItem
            {
                get
                {
                    return item;
                }
            }

            /// <summary>
            /// Descrition
            /// </summary>
            public int DataItemIndex
            {
                get
                {
                    return index;
                }
            }

            /// <summary>
            /// Descrition
            /// </summary>
            public int DisplayIndex
            {
                // Same value as DataItemIndex: the item's position in the data source.
                get
                {
                    return index;
                }
            }
            /// <summary>
            /// Descrition
            /// </summary>
            public string DivClientID
            {
                get
                {
                    // Builds the div if needed before its ClientID is read. The list reads this
                    // only after adding the item to its Controls, so the id carries the item's
                    // naming-container path.
                    EnsureChildControls();
                    if (this.div != null)
                    {
                        return this.div.ClientID;
                    }
                    return string.Empty;
                }
            }
            /// <summary>
            /// Descrition
            /// </summary>
            protected override void CreateChildControls()
            {
                if (this.toggleTemplate != null)
                {
                    // Starts hidden; the client ShowDiv function sets every listed div to none and
                    // then the clicked button's div to block.
                    this.div = new HtmlGenericControl("div");
                    this.div.Style.Add(HtmlTextWriterStyle.Display, "none");
                    this.toggleTemplate.InstantiateIn(this.div);
                    this.Controls.Add(this.div);
                    // Wires the item's radio button to show this div; the ShowDiv script itself is
                    // registered by the list's OnPreRender only when divElements is not null.
                    this.button.Attributes.Add("onclick", "ShowDiv('" + div.ClientID + "');");
                }
            }
        }
        #endregion
    }
}

/*
 * A drop-down that can group its options under optgroup headings. AddGroup inserts a marker
 * ListItem carrying an "optgroup" attribute. RenderContents turns each marker into an optgroup tag
 * and nests the options after it until the next marker. SaveViewState and LoadViewState keep every
 * item's attributes across postbacks, so the markers survive.
 */
using System.Web.UI;
using System.Web;
using System.Web.UI.WebControls;

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Represents a DropDownList that renders a XHTML 1.1 compliant dropdown list.
    /// </summary>
    /// <remarks>
    /// Internally uses the <i>optgroup</i> HTML element. This way a list of group-specific items will be disabled.
    /// </remarks>
    public class OptgroupDropDownList : System.Web.UI.WebControls.DropDownList
    {
        private const string optGroupAttributeKey = "optgroup";

        /// <summary>
        /// Slot 0 holds the base list state, and slot i+1 holds item i's attributes as a flat
        /// key/value array. For example, a group at index 1 gives states[2] = {"optgroup", "1"}.
        /// </summary>
        protected override object SaveViewState()
        {
            object[] states = new object[Items.Count + 1];
            object listState = base.SaveViewState();
            states[0] = listState;
            bool itemHasAttributes = false;
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Attributes.Count > 0)
                {
                    itemHasAttributes = true;
                    object[] attributeData = new object[Items[i].Attributes.Count * 2];
                    int j = 0;
                    foreach (string key in Items[i].Attributes.Keys)
                    {
                        attributeData[j++] = key;
                        attributeData[j++] = Items[i].Attributes[key];
                    }
                    states[i + 1] = attributeData;
                }
            }

            // If no item has attributes, the plain base state is returned. LoadViewState tells the
            // two forms apart by checking whether it got an object array.
            if (itemHasAttributes)
                return states;
            else
                return listState;
        }

        protected override void LoadViewState(object savedState)
        {
            if (savedState == null)
                return;

            if (savedState is object[])
            {
                object[] states = (object[])savedState;
                //add all items to itemlist
                base.LoadViewState(states[0]);
                // The base state is loaded first so the items exist before index i-1 is used. A
                // null slot means that item had no attributes to restore.
                for (int i = 1; i < states.Length; i++)
                {
                    if (states[i] != null)
                    {
                        object[] attributeData = (object[])states[i];
                        for (int j = 0; j < attributeData.Length; j += 2)
                        {
                            Items[i - 1].Attributes.Add(attributeData[j].ToString(), attributeData[j + 1].ToString());
                        }
                    }
                }
                return;
            }
            else
                base.LoadViewState(savedState);
        }

        /// <summary>
        /// overridden the order of rendered all items in the list. The optgroup was rendered into the list after all items we present there.
        /// </summary>
        /// <param name="writer"></param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (Items.Count > 0)
            {
                bool selectedItemFound = false, optGroupIsDisplayed = false;
                for (int i = 0; i < Items.Count; i++)
                {
                    ListItem li = Items[i];

                    // Disabled items are skipped completely, group markers included, so a disabled
                    // group's options join the previous open group.
                    if (li.Enabled)
                    {
                        //Handle the optgroup attribute 
                        if (li.Attributes[optGroupAttributeKey] != null)
                        {
                            // HTML does not allow nested optgroups, so any open group is closed
                            // before a new one starts. Options that come before the first marker
                            // render outside any group.
                            if (optGroupIsDisplayed)
                            {
                                //end the previous optgroup
                                writer.WriteEndTag(optGroupAttributeKey);
                            }
                            writer.WriteBeginTag(optGroupAttributeKey);
                            writer.WriteAttribute("label", li.Text, true);
                            writer.Write(HtmlTextWriter.TagRightChar);
                            writer.WriteLine();
                            optGroupIsDisplayed = true;
                        }
                        else
                        {
                            writer.WriteBeginTag("option");
                            if (li.Selected)
                            {
                                // A second selected option triggers the base multi-selection
                                // check.
                                if (selectedItemFound)
                                {
                                    VerifyMultiSelect();
                                }
                                selectedItemFound = true;
                                writer.WriteAttribute("selected", "selected");
                            }
                            writer.WriteAttribute("value", li.Value, true);
                            if (li.Attributes.Count > 0)
                            {
                                li.Attributes.Render(writer);
                            }
                            if (Page != null)
                            {
                                // Each rendered value is registered for event validation, so a
                                // posted-back value from this list is accepted.
                                Page.ClientScript.RegisterForEventValidation(this.UniqueID, li.Value);
                            }
                            writer.Write(HtmlTextWriter.TagRightChar);
                            HttpUtility.HtmlEncode(li.Text, writer);
                            writer.WriteEndTag("option");
                            writer.WriteLine();
                        }
                    }
                }

                //end the last opened optgroup
                if (optGroupIsDisplayed)
                    writer.WriteEndTag(optGroupAttributeKey);
            }
        }

        /// <summary>
        /// Adds a new OptGroup element to the DropDown.
        /// </summary>
        /// <param name="text">The text.</param>
        public void AddGroup(string text)
        {
            // Only the presence of the attribute is checked when rendering, so the value "1" is
            // just a marker. Because the group is an item, it also counts in Items.Count. For
            // example, AddGroup("Fruits") followed by adding "Apple" renders an optgroup labelled
            // Fruits that contains an Apple option.
            System.Web.UI.WebControls.ListItem group = new System.Web.UI.WebControls.ListItem();
            group.Text = text;
            group.Attributes[optGroupAttributeKey] = "1";
            Items.Add(group);
        }
    }
}

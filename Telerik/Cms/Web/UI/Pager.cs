using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Framework.Web;
namespace Telerik.Cms.Web.UI
{

    /// <summary>
    /// Provides paging support for items, which may be relatively long.
    /// </summary>
    public class Pager : CompositeControl
    {
        #region Fields

        /// <summary>
        /// Key into the control's Events list for SelectedPageChanged.
        /// </summary>
        private static readonly object SelectedPageChangedKey = new object();
        /// <summary>
        /// Query string parameter name used by GetPageUrl for page links.
        /// </summary>
        public const string PageUrlKey = "Page";
        int pageCount;
        int selectedPage = 0;
        private bool _renderPageLinkAsUrl;
        private List<string> pages;
        private ITemplate layoutTemplate;
        private PagerContainer container;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether to render page links as links or link buttons.
        /// </summary>
        /// <value>true to render page links as URLs; otherwise, false.</value>
        [Category("Appearance")]
        public bool RenderPageLinkAsUrl
        {
            get
            {
                return this._renderPageLinkAsUrl;
            }
            set
            {
                this._renderPageLinkAsUrl = value;
            }
        }


        /// <summary>
        /// Gets or sets the Css class for the selected item.
        /// </summary>
        /// <value>A Css class name as string value.</value>
        [Category("Appearance")]
        [WebSysDescriptionAttribute("Pager_SelectedItemCssClass")]
        [DefaultValue("sf_PagerSelItem")]
        public string SelectedItemCssClass
        {
            get
            {
                object s = this.ViewState["SelectedItemCssClass"];
                return s != null ? (string)s : "sf_PagerSelItem";
            }
            set
            {
                this.ViewState["SelectedItemCssClass"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the Css class for the pager items.
        /// </summary>
        /// <value>A Css class name as string value.</value>
        [DefaultValue("sf_PagerItem")]
        [Category("Appearance")]
        [WebSysDescriptionAttribute("Pager_ItemCssClass")]
        public string ItemCssClass
        {
            get
            {
                object s = this.ViewState["ItemCssClass"];
                return s != null ? (string)s : "sf_PagerItem";
            }
            set
            {
                this.ViewState["ItemCssClass"] = value;
            }
        }
        /// <summary>
        /// Gets or sets the pager range.
        /// </summary>
        /// <value>The range of the pager.</value>
        [WebSysDescriptionAttribute("Pager_PagesRange")]
        [DefaultValue(10)]
        [Category("Behavior")]
        public int PagesRange
        {
            get
            {
                object s = this.ViewState["PagesRange"];
                return s != null ? (int)s : 10;
            }
            set
            {
                this.ViewState["PagesRange"] = value;
                // Clearing ChildControlsCreated makes the next EnsureChildControls rebuild the
                // page window with the new range.
                ChildControlsCreated = false;
            }
        }

        /// <summary>
        /// Gets or sets the selected page.
        /// </summary>
        /// <value>The selected page.</value>

        [WebSysDescriptionAttribute("Pager_SelectedPage")]
        [DefaultValue(1)]
        [Category("Behavior")]
        public int SelectedPage
        {
            get
            {
                // The field defaults to 0, so the public value is 1-based. SaveControlState still
                // sees the raw 0 until SetDataSource has read this property.
                if (this.selectedPage == 0)
                {
                    this.selectedPage = 1;
                }

                return this.selectedPage;
            }
            set
            {
                this.selectedPage = value;
                ChildControlsCreated = false;
            }
        }

        /// <summary>
        /// Gets or sets the total amount of pages. 
        /// The pager's settings are based on PageCount, PagesRange and SelectedPage.
        /// </summary>
        /// <value>The total amount of pages.</value>
        [DefaultValue(0)]
        [WebSysDescriptionAttribute("Pager_PageCount")]
        [Category("Behavior")]
        public int PageCount
        {
            get
            {
                return this.pageCount;
            }
            set
            {
                this.pageCount = value;
                ChildControlsCreated = false;
            }
        }

        /// <summary>
        /// Gets or sets the template used to create the layout of the pager.
        /// </summary>
        /// <value>The template.</value>
        [Browsable(false)]
        [TemplateContainer(typeof(Pager))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate LayoutTemplate
        {
            get
            {
                if (this.layoutTemplate == null)
                {
                    // Loads the template from LayoutTemplatePath. The DefaultPagerTemplate
                    // fallback throws when instantiated, so a path or an inline template is in
                    // practice required.
                    this.layoutTemplate = ControlUtils.GetTemplate<DefaultPagerTemplate>(this.LayoutTemplatePath);
                }

                return this.layoutTemplate;
            }
            set
            {
                this.layoutTemplate = value;
            }
        }



        /// <summary>
        /// Gets or sets the path to the .ascx template containing the pager layout.
        /// </summary>
        /// <value>The path to the .ascx template.</value>
        [Category("Appearance")]
        [DefaultValue("")]
        [WebSysDescriptionAttribute("Pager_LayoutTemplatePath")]
        public string LayoutTemplatePath
        {
            get
            {
                object res = this.ViewState["LayoutTemplatePath"];
                return (res == null ? string.Empty : (string)res);
            }
            set
            {
                this.ViewState["LayoutTemplatePath"] = value;
            }
        }

        /// <summary>
        /// Gets the Pager Repeater Hyper Link.
        /// </summary>
        /// <value>The Pager Repeater Hyper Link.</value>
        [Category("Behavior")]
        [WebSysDescriptionAttribute("Pager_PagerRepeaterHyperLink")]
        public Repeater PagerRepeaterHyperLink
        {
            // Dereferences the container, which is null until child controls have been created
            // with more than one page.
            get { return this.container.PageRepeaterHyperLink; }
        }

        /// <summary>
        /// Gets the Pager Repeater Link Button
        /// </summary>
        /// <value>The Pager Repeater Link Button.</value>
        [Category("Behavior")]
        [WebSysDescriptionAttribute("Pager_PagerRepeaterLinkButton")]
        public Repeater PagerRepeaterLinkButton
        {
            get { return this.container.PagerRepeaterLinkButton; }
        }

        #endregion

        #region Containers

        /// <summary>
        /// Contains the tags from the <see cref="Pager.LayoutTemplate"/>.
        /// </summary>
        public class PagerContainer : GenericContainer<Pager>
        {
            #region Construction

            public PagerContainer(Pager owner)
                : base(owner)
            {
            }

            #endregion

            #region Container's fields

            Repeater pageButtonRepeater;
            Repeater pageHyperRepeater;
            #endregion

            #region Container's properties

            /// <summary>
            /// Gets a reference to the underlying <see cref="Repeater"/> control.
            /// </summary>
            /// <value>The repeater link button.</value>
            public Repeater PagerRepeaterLinkButton
            {
                get
                {
                    if (this.pageButtonRepeater == null)
                    {
                        this.pageButtonRepeater = this.FindRequiredControl<Repeater>("PageRepeaterLinkButton");
                    }
                    return pageButtonRepeater;
                }
            }

            /// <summary>
            /// Gets a reference to the underlying <see cref="Repeater"/> control.
            /// </summary>
            /// <value>The repeater hyper link.</value>
            public Repeater PageRepeaterHyperLink
            {
                get
                {
                    if (this.pageHyperRepeater == null)
                    {
                        this.pageHyperRepeater = this.FindRequiredControl<Repeater>("PageRepeaterHyperLink");
                    }
                    return pageHyperRepeater;
                }
            }

            #endregion

            public virtual Control GetControl(Type requiredType, string id)
            {
                return this.FindControl(requiredType, id, false);
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Renders the begin tag overriden so it does not execute
        /// </summary>
        /// <param name="writer">An <see cref="T:System.Web.UI.HtmlTextWriter"></see> object that receives the control content.</param>
        public override void RenderBeginTag(HtmlTextWriter writer) { }

        /// <summary>
        /// Renders the end tag overriden so it does not execute.
        /// </summary>
        /// <param name="writer">An <see cref="T:System.Web.UI.HtmlTextWriter"></see> object that receives the control content.</param>
        public override void RenderEndTag(HtmlTextWriter writer) { }

        /// <summary>
        /// Handles the <see cref="E:Init"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            if (this.Page != null)
            {
                // Page count, selected page and link mode are kept in control state, so paging
                // survives postbacks even when view state is disabled.
                this.Page.RegisterRequiresControlState(this);
            }
        }

        /// <summary>
        /// Saves the control state.
        /// </summary>
        /// <returns></returns>
        protected override object SaveControlState()
        {
            // The order of this array must match LoadControlState: count, then selected page, then
            // the URL flag.
            object[] savedState = new object[3];

            savedState[0] = pageCount;
            savedState[1] = selectedPage;
            savedState[2] = this._renderPageLinkAsUrl;

            return savedState;
        }

        /// <summary>
        /// Loads the control state.
        /// </summary>
        /// <param name="savedState">State of the saved.</param>
        protected override void LoadControlState(object savedState)
        {
            if (savedState != null)
            {
                // Expects exactly the three-element array written by SaveControlState; any other
                // shape fails the casts.
                object[] state = (object[])savedState;
                pageCount = (int)state[0];
                selectedPage = (int)state[1];
                this._renderPageLinkAsUrl = (bool)state[2];

            }
        }

        /// <summary>
        /// Sets the data source for the Pages.
        /// </summary>
        public void SetDataSource()
        {
            // Rebuilds the list of page numbers, as strings, that are bound to the repeater. Both
            // ItemDataBound handlers index this list by ItemIndex, so it must be filled before
            // DataBind.
            this.pages = new List<string>();

            int currentPageSize = this.PagesRange;
            int currentPage = 0;
            // A page that was never set is page 1: the getter stores that in the field, which the
            // window below and both ItemDataBound handlers read.
            this.selectedPage = this.SelectedPage;

            // Picks the first page of the visible window. With PagesRange 10 and PageCount 50:
            // SelectedPage 3 gives 1, SelectedPage 20 gives 20 - (5 - 1) = 16, and SelectedPage 48
            // gives 50 - 10 + 1 = 41.
            if (selectedPage < currentPageSize / 2)
            {
                currentPage = 1;
            }
            else if (selectedPage + currentPageSize / 2 < pageCount)
            {
                currentPage = selectedPage - (currentPageSize / 2 - 1);
            }
            else
            {
                currentPage = pageCount - currentPageSize + 1;
            }

            int lastPage = 0;

            // Picks the exclusive end of the window, using the same three branches as the start.
            // With the numbers above it gives 11, 26 and 51, which yields pages 1..10, 16..25 and
            // 41..50.
            if (selectedPage < currentPageSize / 2)
            {
                lastPage = currentPageSize + 1;
            }
            else if (selectedPage + currentPageSize / 2 < pageCount)
            {
                lastPage = selectedPage + currentPageSize / 2 + 1;
            }
            else
            {
                lastPage = pageCount + 1;
            }

            // When PageCount is smaller than PagesRange, the last branch can push the start below
            // 1, so the whole window is shifted right by the same amount. For example, PageCount
            // 6, SelectedPage 5 and range 10 give start -3 and end 7, which become start 1 and end
            // 11.
            if (currentPage < 1)
            {
                lastPage = lastPage + (1 - currentPage);
                currentPage = 1;
            }

            for (; currentPage < lastPage; currentPage++)
            {
                this.pages.Add(currentPage.ToString());

                // Stops at the last real page, so the window never lists pages beyond PageCount
                // even when the computed end lies past it. In the example above only pages 1..6
                // are added.
                if (this.pageCount == currentPage)
                {
                    return;
                }
            }

        }
        /// <summary>
        /// Creates the child controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Drops any earlier container, so the next Container access instantiates the template
            // again. Without this a rebuild after SelectedPage or PageCount changes would reuse
            // stale repeater items.
            this.Controls.Clear();
            this.container = null;

            // With zero or one page nothing is created, so no pager markup is rendered at all.
            if (this.PageCount > 1)
            {
                SetDataSource();
                Repeater pageRepeater = null;

                // Only one repeater is shown. URL mode navigates with a query string, while button
                // mode posts back through Repeater_Command.
                if (RenderPageLinkAsUrl)
                {
                    this.Container.PagerRepeaterLinkButton.Visible = false;
                    pageRepeater = this.Container.PageRepeaterHyperLink;
                    pageRepeater.ItemDataBound += new RepeaterItemEventHandler(this.pageRepeaterHyperLink_ItemDataBound);
                }
                else
                {
                    this.Container.PageRepeaterHyperLink.Visible = false;
                    pageRepeater = this.Container.PagerRepeaterLinkButton;
                    pageRepeater.ItemDataBound += new RepeaterItemEventHandler(this.pageRepeaterLinkButton_ItemDataBound);
                }
                pageRepeater.DataSource = this.pages;
                
                // The container is added to the control tree before DataBind, so the items created
                // by binding get their IDs inside this control and can route command events back
                // on postback.
                this.Controls.Add(this.Container);

                pageRepeater.DataBind();
            }
        }

        #endregion

        #region Protected properties

        /// <summary>
        /// Gets the container.
        /// </summary>
        /// <value>The container.</value>
        protected virtual PagerContainer Container
        {
            get
            {
                // Reads the LayoutTemplate property, which loads the template from
                // LayoutTemplatePath when none was assigned.
                if (this.container == null)
                {
                    this.container = new PagerContainer(this);
                    this.LayoutTemplate.InstantiateIn(this.container);
                }

                return this.container;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the selected page changes.
        /// </summary>
        [Category("Action")]
        public event EventHandler<EventArgs> SelectedPageChanged
        {
            add { this.Events.AddHandler(SelectedPageChangedKey, value); }
            remove { this.Events.RemoveHandler(SelectedPageChangedKey, value); }
        }

        /// <summary>
        /// Raises the <see cref="SelectedPageChanged"/> event.
        /// </summary>
        protected virtual void OnSelectedPageChanged(EventArgs e)
        {
            EventHandler<EventArgs> handler = (EventHandler<EventArgs>)this.Events[SelectedPageChangedKey];
            if (handler != null)
            {
                handler(this, e);
            }

        }

        /// <summary>
        /// Called when [link clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.CommandEventArgs"/> instance containing the event data.</param>
        private void Repeater_Command(object sender, CommandEventArgs e)
        {
            bool recognizedCommand = true;
            switch (e.CommandName)
            {
                case "JumpPage":
                    // The argument is the page number text written in
                    // pageRepeaterLinkButton_ItemDataBound. PreviousPage and NextPage move
                    // relative to the current field value and are not clamped here. The buttons
                    // are hidden at the first and last page instead.
                    this.selectedPage = int.Parse((string)e.CommandArgument);
                    break;
                case "PreviousPage":
                    this.selectedPage--;
                    break;
                case "NextPage":
                    this.selectedPage++;
                    break;
                default:
                    recognizedCommand = false;
                    break;
            }

            if (recognizedCommand)
            {
                // Forces the window to be rebuilt around the new page before rendering, and does
                // so before listeners are notified.
                ChildControlsCreated = false;
                this.OnSelectedPageChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the url of the specified page.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        private string GetPageUrl(int index)
        {
            // Every query string parameter of the current request is dropped and replaced by
            // Page=index alone. For example, /list.aspx?a=1&Page=2 becomes /list.aspx?Page=3.
            string url = Context.Request.Url.ToString();

            // A URL that starts with '?' has index 0 and is left as is.
            if (url.IndexOf('?') > 0)
            {
                url = url.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries)[0];
            }

            return url + "?" + PageUrlKey + "=" + index;
        }

        #endregion

        #region Private default template

        /// <summary>
        /// The default layout template.
        /// </summary>
        private class DefaultPagerTemplate : ITemplate
        {
            /// <summary>
            /// Layout initializer
            /// </summary>
            /// <param name="container"></param>
            void ITemplate.InstantiateIn(Control container)
            {
                // Reached when LayoutTemplatePath is empty and no inline template was given.
                throw new NotImplementedException("Default template is not yet supported.");
            }
        }

        #endregion

        #region Private event handlers

        


        /// <summary>
        /// Handles the <see cref="E:System.Web.UI.WebControls.Repeater.ItemDataBound"/> event of the PageRepeaterLinkButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.RepeaterItemEventArgs"/> instance containing the event data.</param>
        protected void pageRepeaterLinkButton_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                IButtonControl btnPage = e.Item.FindControl("SingleItem") as IButtonControl;
                if (btnPage != null)
                {
                    int index = e.Item.ItemIndex;
                    WebControl wPage = (WebControl)btnPage;

                    // Compares text, so the current page is matched by its string form. The
                    // current page is rendered disabled, gets no command, and so cannot post back.
                    if (this.pages[index] == this.selectedPage.ToString())
                    {
                        wPage.Enabled = false;
                        wPage.CssClass = this.SelectedItemCssClass;
                        btnPage.Text = this.pages[index];
                    }
                    else
                    {
                        btnPage.CommandName = "JumpPage";
                        btnPage.CommandArgument = this.pages[index];
                        // The handler is attached during binding. It works on postback only
                        // because child controls are recreated, and bound again, before the event
                        // is raised.
                        btnPage.Command += new CommandEventHandler(Repeater_Command);
                        btnPage.Text = this.pages[index];
                        wPage.CssClass = this.ItemCssClass;
                    }
                }
            }
            else if (e.Item.ItemType == ListItemType.Header)
            {
                Control controlPreviousPage = e.Item.FindControl("PreviousPage");
                if (controlPreviousPage != null)
                {
                    // Hidden on the first page. The control must implement IButtonControl or the
                    // casts below throw.
                    controlPreviousPage.Visible = this.selectedPage > 1;
                    ((IButtonControl)controlPreviousPage).Command += new CommandEventHandler(Repeater_Command);
                    ((IButtonControl)controlPreviousPage).CommandName = "PreviousPage";
                }
            }
            else if (ListItemType.Footer == e.Item.ItemType)
            {
                Control controlNextPage = e.Item.FindControl("NextPage");
                if (controlNextPage != null)
                {
                    // Hidden on the last page, and also when the pager has no pages.
                    controlNextPage.Visible = this.selectedPage < this.pageCount;
                    ((IButtonControl)controlNextPage).Command += Repeater_Command;
                    ((IButtonControl)controlNextPage).CommandName = "NextPage";

                }
            }
        }

        /// <summary>
        /// Handles the <see cref="E:System.Web.UI.WebControls.Repeater.ItemDataBound"/> event of the PageRepeaterHyperLink control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.RepeaterItemEventArgs"/> instance containing the event data.</param>
        protected void pageRepeaterHyperLink_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                HyperLink hpPage = e.Item.FindControl("SingleItem") as HyperLink;
                if (hpPage != null)
                {
                    int index = e.Item.ItemIndex;

                    if (this.pages[index] == this.selectedPage.ToString())
                    {
                        hpPage.Enabled = false;
                        hpPage.CssClass = this.SelectedItemCssClass;
                        hpPage.Text = this.pages[index];
                    }
                    else
                    {
                        // Page numbers in the list are always digit strings produced by
                        // int.ToString, so parsing them back cannot fail.
                        hpPage.NavigateUrl = GetPageUrl(int.Parse(this.pages[index]));
                        hpPage.Text = this.pages[index];
                        hpPage.CssClass = this.ItemCssClass;
                    }
                }
            }
            else if (e.Item.ItemType == ListItemType.Header)
            {
                HyperLink hpPage = e.Item.FindControl("PreviousPage") as HyperLink;
                if (hpPage != null)
                {
                    // Only a visible link gets a URL. Page 1 has no previous link.
                    hpPage.Visible = this.selectedPage > 1;

                    if (hpPage.Visible)
                    {
                        int page = this.selectedPage - 1;
                        hpPage.NavigateUrl = GetPageUrl(page);
                    }
                }
            }
            else if (ListItemType.Footer == e.Item.ItemType)
            {
                HyperLink hpPage = e.Item.FindControl("NextPage") as HyperLink;
                if (hpPage != null)
                {
                    hpPage.Visible = this.selectedPage < this.pageCount;

                    if (hpPage.Visible)
                    {
                        int page = this.selectedPage + 1;
                        hpPage.NavigateUrl = GetPageUrl(page);
                    }
                }
            }
        }

        #endregion

    }
}

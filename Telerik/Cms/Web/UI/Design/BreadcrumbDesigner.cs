/*
 * Design-time rendering for the breadcrumb control, inheriting the site map path designer and
 * passing normal and error HTML straight through to it.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;

namespace Telerik.Cms.Web.UI.Design
{
    public class BreadcrumbDesigner : SiteMapPathDesigner
    {
        public override string GetDesignTimeHtml()
        {
            return base.GetDesignTimeHtml();
        }

        protected override string GetErrorDesignTimeHtml(Exception e)
        {
            return base.GetErrorDesignTimeHtml(e);
        }
    }
}

namespace Telerik.Cms.Web.UI
{
    /// <summary>
    /// Represents the wizard navigation event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void CmsWizardNavigationEventHandler(object sender, CmsWizardNavigationEventArgs e);
}

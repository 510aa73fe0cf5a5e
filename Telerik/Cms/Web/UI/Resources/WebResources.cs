using System.Web.UI;

// The scripts and images the controls register by name; each is embedded under that name.
[assembly: WebResource("Telerik.Cms.Web.UI.Resources.monitorChanges.js", "text/javascript")]
[assembly: WebResource("Telerik.Cms.Web.UI.Resources.ColorPicker.js", "text/javascript")]
[assembly: WebResource("Telerik.Cms.Web.UI.Resources.common.js", "text/javascript")]
[assembly: WebResource("Telerik.Cms.Web.UI.Resources.Dialog.js", "text/javascript")]
[assembly: WebResource("Telerik.Cms.Web.UI.Resources.Library.sitefinity.js", "text/javascript")]
[assembly: WebResource("Telerik.Cms.Web.UI.Resources.Library.colorLibrary.js", "text/javascript")]
[assembly: WebResource("Telerik.Cms.Web.UI.Resources.fadeFromYellow.js", "text/javascript")]
[assembly: WebResource("Telerik.Cms.Web.UI.Resources.Images.Help.gif", "image/gif")]

<%@ Page Language="C#" %>
<script runat="server">
  /// <summary>The designer's own default, an empty template, for a template path that is missing.</summary>
  class EmptyTemplate : ITemplate
  {
    public void InstantiateIn(Control container)
    {
    }
  }

  void Page_Init(object sender, EventArgs e)
  {
    pvLink.DesignedControl = hlDesigned;
    pvLink.PropertyChanged += delegate { lblChanged.Text = "Property changed"; };
    sdSpam.DesignedControl = spDesigned;
    // Mono builds the controls of an .ascx template only when they join the page, after the
    // designer looks for them: its default template is loaded through the framework instead,
    // which builds them at once.
    sdSpam.ItemTemplate = Telerik.Framework.Web.ControlUtils.GetTemplate<EmptyTemplate>(sdSpam.ItemTemplatePath);
  }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
  <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
  <title>Designers of control library 003</title>
</head>
<body>
  <form id="form1" runat="server">
    <h1>PropertyView</h1>
    <p><asp:HyperLink ID="hlDesigned" runat="server" NavigateUrl="http://127.0.0.1/" Text="Designed link" /></p>
    <cms:PropertyView ID="pvLink" runat="server" />
    <asp:Button ID="btnApply" runat="server" Text="Apply" CausesValidation="false" />
    <asp:Label ID="lblChanged" runat="server" />

    <h1>SpamProtectorControlDesigner</h1>
    <spam:SpamProtector ID="spDesigned" runat="server" EnableCaptcha="true" />
    <design:SpamProtectorControlDesigner ID="sdSpam" runat="server" />
  </form>
</body>
</html>

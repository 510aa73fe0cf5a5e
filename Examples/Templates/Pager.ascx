<%@ Control Language="C#" %>
<asp:Repeater ID="PageRepeaterLinkButton" runat="server">
  <HeaderTemplate><asp:LinkButton ID="PreviousPage" runat="server" Text="&laquo; Previous" /></HeaderTemplate>
  <ItemTemplate><asp:LinkButton ID="SingleItem" runat="server" /></ItemTemplate>
  <FooterTemplate><asp:LinkButton ID="NextPage" runat="server" Text="Next &raquo;" /></FooterTemplate>
</asp:Repeater>
<asp:Repeater ID="PageRepeaterHyperLink" runat="server">
  <HeaderTemplate><asp:HyperLink ID="PreviousPage" runat="server" Text="&laquo; Previous" /></HeaderTemplate>
  <ItemTemplate><asp:HyperLink ID="SingleItem" runat="server" /></ItemTemplate>
  <FooterTemplate><asp:HyperLink ID="NextPage" runat="server" Text="Next &raquo;" /></FooterTemplate>
</asp:Repeater>

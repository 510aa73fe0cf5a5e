<%@ Control Language="C#" %>
<asp:RadioButtonList ID="list" runat="server" AutoPostBack="true">
  <asp:ListItem Value="all" />
  <asp:ListItem Value="specific" />
</asp:RadioButtonList>
<asp:Panel ID="repeaterPanel" runat="server">
  <asp:Repeater ID="repeater" runat="server">
    <ItemTemplate>
      <asp:CheckBox ID="selectedCheckbox" runat="server" Text='<%# Eval("Title") %>' ParentID='<%# Eval("Id") %>' /><br />
    </ItemTemplate>
  </asp:Repeater>
  <asp:PlaceHolder ID="emptyMessageHolder" runat="server"><asp:Literal ID="emptyMessage" runat="server" /></asp:PlaceHolder>
</asp:Panel>
<asp:LinkButton ID="view" runat="server" Text="View library" />
<asp:LinkButton ID="upload" runat="server" Text="Upload" />

<%@ Control Language="C#" %>
<asp:PlaceHolder ID="hideHolder" runat="server">
  <asp:LinkButton ID="showLink" runat="server" Text="Show details" />
</asp:PlaceHolder>
<asp:PlaceHolder ID="showHolder" runat="server" Visible="false">
  <asp:LinkButton ID="hideLink" runat="server" Text="Hide details" />
  <div class="details">The details that ShowHide shows.</div>
</asp:PlaceHolder>

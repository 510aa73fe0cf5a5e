<%@ Control Language="C#" %>
<strong><asp:Literal ID="messageText" runat="server" /></strong>
<asp:PlaceHolder ID="controlsHolder" runat="server" />

<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="App.aspx.cs" Inherits="App_Default" Title="Aplikace" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p><asp:LinkButton ID="lbtnDelete" runat="server" OnClick="lbtnDelete_Click" OnClientClick="return confirm('Smazat všechny uložené polohy?');">Smazat všechny uložené polohy</asp:LinkButton></p>
</asp:Content>

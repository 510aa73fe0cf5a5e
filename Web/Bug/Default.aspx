<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Default.aspx.cs" Inherits="App_Default" Title="BUG Report" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>Popište problém e-mailem správci portálu.</p>
</asp:Content>

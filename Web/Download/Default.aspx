<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Default.aspx.cs" Inherits="App.UI.Pages.Download.App_Default" Title="Download" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>Seznam souborů portálu poskytuje služba <a href="../Service1.asmx">Service1.asmx</a>.</p>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Default.aspx.cs" Inherits="News_Default" Title="News - Default" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>News: Default</p>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Articles.aspx.cs" Inherits="News_Articles" Title="News - Articles" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>News: Articles</p>
</asp:Content>

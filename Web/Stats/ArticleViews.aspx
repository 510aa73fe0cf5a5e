<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="ArticleViews.aspx.cs" Inherits="Stats_ArticleViews" Title="Stats - ArticleViews" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>Stats: ArticleViews</p>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Polls.aspx.cs" Inherits="News_Polls" Title="News - Polls" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>News: Polls</p>
</asp:Content>

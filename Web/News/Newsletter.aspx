<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Newsletter.aspx.cs" Inherits="News_Newsletter" Title="News - Newsletter" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>News: Newsletter</p>
</asp:Content>

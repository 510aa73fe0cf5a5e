<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Default.aspx.cs" Inherits="Stats_Default" Title="Stats - Default" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>Stats: Default</p>
</asp:Content>

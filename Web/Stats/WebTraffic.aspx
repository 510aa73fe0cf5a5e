<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="WebTraffic.aspx.cs" Inherits="Stats_WebTraffic" Title="Stats - WebTraffic" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>Stats: WebTraffic</p>
</asp:Content>

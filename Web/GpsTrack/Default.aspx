<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Default.aspx.cs" Inherits="App_Default" Title="GpsTrack" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>Sledování polohy: <a href="gpstrack.aspx">poslední poloha a trasa</a>.</p>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="gpstrack.aspx.cs" Inherits="App_Default" Title="GpsTrack - trasa" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>Poslední poloha: <asp:HyperLink ID="hlCurrentPosition" runat="server" Target="_blank" Text="zobrazit na mapě" /></p>
  <p>Trasa (zeměpisná šířka, délka):</p>
  <textarea id="tracedata" runat="server" rows="20" cols="40" readonly="readonly"></textarea>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Default.aspx.cs" Inherits="App_Default" Title="Dokumentace" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>Klient gps2 posílá polohy z GPS na službu <a href="../gps.asmx">gps.asmx</a>; portál je ukazuje v sekci GpsTrack.</p>
</asp:Content>

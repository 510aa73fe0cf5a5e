<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Default.aspx.cs" Inherits="App_Default" Title="Portal" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>Portál systému GPS Tracker: sledované polohy, ukázky, dokumentace a správa.</p>
</asp:Content>

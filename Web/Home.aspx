<%@ Page Language="C#" MasterPageFile="~/Page.master" Title="GPS Tracker" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p>Vítejte v systému GPS Tracker. Sekce, ke kterým máte oprávnění, najdete v menu.</p>
</asp:Content>

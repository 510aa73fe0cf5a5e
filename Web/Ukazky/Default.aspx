<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Default.aspx.cs" Inherits="App_Default" Title="Ukázky" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">

</asp:Content>

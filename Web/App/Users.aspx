<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Users.aspx.cs" Inherits="App_Users" Title="Uživatelé" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p><asp:Literal ID="tbLinks" runat="server" />
    Hledat: <asp:TextBox ID="tName" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Hledat" OnClick="btnSearch_Click" /></p>
  <asp:Literal ID="lMsg" runat="server" Visible="false" />
  <asp:GridView ID="dg" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" OnPageIndexChanging="dg_PageIndexChanging">
    <Columns>
      <asp:TemplateField HeaderText="#"><ItemTemplate><%# x++ %></ItemTemplate></asp:TemplateField>
      <asp:BoundField DataField="Login" HeaderText="Login" />
      <asp:BoundField DataField="FirstName" HeaderText="Jméno" />
      <asp:BoundField DataField="LastName" HeaderText="Příjmení" />
      <asp:BoundField DataField="Email" HeaderText="E-mail" />
      <asp:HyperLinkField DataNavigateUrlFields="UserID" DataNavigateUrlFormatString="UserEdit.aspx?id={0}" Text="upravit" />
      <asp:HyperLinkField DataNavigateUrlFields="UserID" DataNavigateUrlFormatString="UserEdit.aspx?id={0}&amp;action=delete" Text="smazat" />
    </Columns>
  </asp:GridView>
  <p>Záznamů: <%= rowCount %></p>
</asp:Content>

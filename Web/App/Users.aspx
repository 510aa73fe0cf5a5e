<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Users.aspx.cs" Inherits="App_Users" Title="Uživatelé" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p><asp:Literal ID="tbLinks" runat="server" />
    Hledat: <asp:TextBox ID="tName" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Hledat" OnClick="btnSearch_Click" /></p>
  <asp:Literal ID="lMsg" runat="server" Visible="false" />
  <asp:GridView ID="dg" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" OnPageIndexChanging="dg_PageIndexChanging">
    <Columns>
      <asp:TemplateField HeaderText="#"><ItemTemplate><%# rowNumber++ %></ItemTemplate></asp:TemplateField>
      <asp:BoundField DataField="Login" HeaderText="Login" />
      <asp:BoundField DataField="FirstName" HeaderText="Jméno" />
      <asp:BoundField DataField="LastName" HeaderText="Příjmení" />
      <asp:BoundField DataField="Email" HeaderText="E-mail" />
      <asp:TemplateField><ItemTemplate><a href="UserEdit.aspx?id=<%# Eval("UserID") %>">upravit</a>
        <a href="UserEdit.aspx?id=<%# Eval("UserID") %>&amp;action=delete&amp;token=<%# GpsLocator.Security.SessionToken() %>">smazat</a></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <p>Záznamů: <%= rowCount %></p>
</asp:Content>

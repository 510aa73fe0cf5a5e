<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="UserEdit.aspx.cs" Inherits="App_UserEdit" Title="Uživatel" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <h2><asp:Literal ID="lTitle" runat="server" /></h2>
  <table>
    <tr><td>Login:</td><td><asp:TextBox ID="tLogin" runat="server" />
      <asp:RequiredFieldValidator ID="rfvLogin" runat="server" ControlToValidate="tLogin" ErrorMessage="(!) Zadejte login" /></td></tr>
    <tr><td>Heslo:</td><td><asp:TextBox ID="tPassword" runat="server" TextMode="Password" />
      <asp:RequiredFieldValidator ID="rfvPassword" runat="server" ControlToValidate="tPassword" ErrorMessage="(!) Zadejte heslo" />
      <asp:RegularExpressionValidator ID="revPassword" runat="server" ControlToValidate="tPassword" ValidationExpression=".{4,}" ErrorMessage="(!) Heslo musí mít aspoň 4 znaky" /></td></tr>
    <tr><td>Heslo znovu:</td><td><asp:TextBox ID="tPwdRetyped" runat="server" TextMode="Password" />
      <asp:RequiredFieldValidator ID="rfvPwdRetyped" runat="server" ControlToValidate="tPwdRetyped" ErrorMessage="(!) Zopakujte heslo" />
      <asp:CompareValidator ID="cvPwdRetyped" runat="server" ControlToValidate="tPwdRetyped" ControlToCompare="tPassword" ErrorMessage="(!) Hesla se liší" /></td></tr>
    <tr><td>Jméno:</td><td><asp:TextBox ID="tFirstName" runat="server" /></td></tr>
    <tr><td>Příjmení:</td><td><asp:TextBox ID="tLastName" runat="server" /></td></tr>
    <tr><td>E-mail:</td><td><asp:TextBox ID="tEmailAddr" runat="server" /></td></tr>
    <tr><td>Výchozí sekce:</td><td><asp:DropDownList ID="ddlTabs" runat="server" /></td></tr>
    <tr><td>Práva:</td><td><asp:Literal ID="htmlFunctions" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="btnOK" runat="server" OnClick="btnOK_Click" /></td></tr>
  </table>
  <p><asp:Label ID="lError" runat="server" ForeColor="Red" /></p>
</asp:Content>

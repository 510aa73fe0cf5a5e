<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Function.aspx.cs" Inherits="App_Function" Title="Funkce" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <table>
    <tr><td>ID funkce:</td><td><asp:TextBox ID="tbFunctionID" runat="server" />
      <asp:RequiredFieldValidator ID="rfvFunctionID" runat="server" ControlToValidate="tbFunctionID" ErrorMessage="(!) Zadejte ID" /></td></tr>
    <tr><td>Sekce:</td><td><asp:DropDownList ID="ddlSection" runat="server">
      <asp:ListItem Value="Admin">Admin</asp:ListItem>
      <asp:ListItem Value="Portal">Portal</asp:ListItem>
    </asp:DropDownList></td></tr>
    <tr><td>Popis:</td><td><asp:TextBox ID="tbDescription" runat="server" /></td></tr>
    <tr><td>Název odkazu:</td><td><asp:TextBox ID="tbName" runat="server" /></td></tr>
    <tr><td>URL:</td><td><asp:TextBox ID="tbUrl" runat="server" /></td></tr>
    <tr><td>Kategorie:</td><td><asp:DropDownList ID="ddlCategory" runat="server" /></td></tr>
    <tr><td>Pořadí:</td><td><asp:TextBox ID="tbSequence" runat="server" /></td></tr>
    <tr><td>Aktivní:</td><td><asp:CheckBox ID="chbActive" runat="server" Checked="true" /></td></tr>
  </table>
  <p><asp:Label ID="lblError" runat="server" ForeColor="Red" Visible="false" Text="(!) Název odkazu a URL musí být vyplněny oba, nebo ani jeden." /></p>
  <p><asp:Button ID="btnSave" runat="server" Text="Uložit" OnClick="btnSave_Click" />
    <asp:Button ID="btnList" runat="server" Text="Seznam" OnClick="btnList_Click" CausesValidation="false" />
    <asp:Button ID="btnNewFunction" runat="server" Text="Nová funkce" OnClick="btnNewFunction_Click" CausesValidation="false" Visible="false" /></p>
</asp:Content>

<%@ Page Language="C#" CodeFile="Login.aspx.cs" Inherits="Admin_Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
  <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
  <title>GPS Tracker - přihlášení</title>
</head>
<body>
  <form id="form1" runat="server">
    <h1>GPS Tracker</h1>
    <table>
      <tr><td>Login:</td><td><asp:TextBox ID="tLogin" runat="server" /></td></tr>
      <tr><td>Heslo:</td><td><asp:TextBox ID="tPassword" runat="server" TextMode="Password" /></td></tr>
      <tr><td></td><td><asp:Button ID="btnLogin" runat="server" Text="Přihlásit" OnClick="btnLogin_Click" /></td></tr>
    </table>
    <p><asp:Label ID="lError" runat="server" ForeColor="Red" /></p>
  </form>
</body>
</html>

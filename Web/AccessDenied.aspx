<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
  <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
  <title>GPS Tracker - přístup odepřen</title>
</head>
<body>
  <h1>Přístup odepřen</h1>
  <p>K této stránce nemáte oprávnění.</p>
  <p><a href="Home.aspx">Domů</a> | <a href="Logout.aspx">Přihlásit jako jiný uživatel</a></p>
</body>
</html>

<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>Control library examples</title></head>
<body>
  <h1>Control library examples</h1>
  <ul>
    <li><a href="DateTimePicker.aspx">RalriTix DateTimePicker (017)</a></li>
    <li><a href="Controls.aspx">Controls of library 003</a></li>
    <li><a href="Designer.aspx">PropertyView and SpamProtectorControlDesigner (003)</a></li>
    <li><a href="Spam.aspx">SpamProtector (003)</a></li>
  </ul>
</body>
</html>

<%@ Page Language="C#" %>
<script runat="server">
  void Page_Init(object sender, EventArgs e)
  {
    // ?use= names the strategies to use: captcha, hidden (text box) and time (minimum time).
    string use = Request.QueryString["use"] ?? "captcha,hidden,time";
    spProtect.EnableCaptcha = use.Contains("captcha");
    spProtect.EnableAutoDiscovery = use.Contains("hidden") || use.Contains("time");
    spProtect.EnableHiddenTextBox = use.Contains("hidden");
    spProtect.EnableMinTimeout = use.Contains("time");
  }

  void btnSend_Click(object sender, EventArgs e)
  {
    lblResult.Text = Page.IsValid ? "Accepted" : "Refused: " + spProtect.ErrorMessage;
  }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
  <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
  <title>SpamProtector</title>
</head>
<body>
  <form id="form1" runat="server">
    <h1>SpamProtector</h1>
    <spam:SpamProtector ID="spProtect" runat="server" MinTimeout="2" CaptchaMaxTimeout="5" />
    <p><asp:Button ID="btnSend" runat="server" Text="Send" OnClick="btnSend_Click" />
      <asp:Label ID="lblResult" runat="server" /></p>
    <p><a href="BotTrap.axd?guid=example" style="display:none">trap</a></p>
  </form>
</body>
</html>

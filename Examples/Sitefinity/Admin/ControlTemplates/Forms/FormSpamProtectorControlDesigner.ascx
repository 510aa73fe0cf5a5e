<%@ Control Language="C#" %>
<ul class="spamProtectorDesigner">
  <li id="CaptchaListItem" runat="server" class="spamOption">
    <asp:CheckBox ID="EnableCaptcha" runat="server" Text="CAPTCHA" />
    <asp:Image ID="CaptchaImage" runat="server" AlternateText="CAPTCHA preview" />
    <asp:Button ID="CaptchaRefreshButton" runat="server" Text="More settings" CausesValidation="false" />
    <br />Width <asp:TextBox ID="CaptchaImageWidth" runat="server" /> Height <asp:TextBox ID="CaptchaImageHeight" runat="server" />
    <br />Timeout (minutes) <asp:TextBox ID="CaptchaMaxTimeout" runat="server" />
    <br />Length <asp:DropDownList ID="CaptchaLength" runat="server"><asp:ListItem Value="3" /><asp:ListItem Value="4" /><asp:ListItem Value="5" /><asp:ListItem Value="6" /><asp:ListItem Value="7" /><asp:ListItem Value="8" /><asp:ListItem Value="9" /><asp:ListItem Value="10" /></asp:DropDownList> Characters <asp:DropDownList ID="CaptchaPossibleChars" runat="server"><asp:ListItem Value="LettersAndDigits" /><asp:ListItem Value="Letters" /><asp:ListItem Value="Digits" /></asp:DropDownList>
    <br />Font <asp:DropDownList ID="CaptchaFontFamilyName" runat="server"><asp:ListItem Value="Random" /><asp:ListItem Value="SansSerif" /><asp:ListItem Value="Serif" /><asp:ListItem Value="Monospace" /></asp:DropDownList> Warp <asp:DropDownList ID="CaptchaFontWarp" runat="server"><asp:ListItem Value="None" /><asp:ListItem Value="Low" /><asp:ListItem Value="Medium" /><asp:ListItem Value="High" /><asp:ListItem Value="Extreme" /></asp:DropDownList>
    <br />Background noise <asp:DropDownList ID="CaptchaBackgroundNoise" runat="server"><asp:ListItem Value="None" /><asp:ListItem Value="Low" /><asp:ListItem Value="Medium" /><asp:ListItem Value="High" /><asp:ListItem Value="Extreme" /></asp:DropDownList> Line noise <asp:DropDownList ID="CaptchaLineNoise" runat="server"><asp:ListItem Value="None" /><asp:ListItem Value="Low" /><asp:ListItem Value="Medium" /><asp:ListItem Value="High" /><asp:ListItem Value="Extreme" /></asp:DropDownList>
  </li>
  <li class="spamOption">
    <asp:CheckBox ID="EnableAutoDiscovery" runat="server" Text="Bot discovery" />
    <br /><asp:CheckBox ID="EnableMinTimeout" runat="server" Text="Minimum time (seconds)" /> <asp:TextBox ID="MinTimeout" runat="server" />
    <br /><asp:CheckBox ID="EnableHiddenTextBox" runat="server" Text="Hidden text box, label:" /> <asp:TextBox ID="HiddenTextBoxLabel" runat="server" />
  </li>
</ul>

<%@ Page Language="C#" %>
<%@ Register TagPrefix="rt" Namespace="RalriTix.DateTimePicker" Assembly="RalriTix.DateTimePicker" %>
<script runat="server">
  void dtpDate_SelectionChanged(object sender, EventArgs e)
  {
    lblPicked.Text = "Picked: " + dtpDate.DateValue.ToString("yyyy-MM-dd");
  }

  void btnCheck_Click(object sender, EventArgs e)
  {
    lblValue.Text = dtpDate.DateValue == DateTime.MinValue ? "No date" : "Date: " + dtpDate.DateValue.ToString("yyyy-MM-dd");
  }
</script>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>DateTimePicker</title></head>
<body>
  <form id="form1" runat="server">
    <h1>RalriTix DateTimePicker</h1>
    <rt:DateTimePicker ID="dtpDate" runat="server" OnSelectionChanged="dtpDate_SelectionChanged" />
    <asp:CompareValidator ID="cvDate" runat="server" ControlToValidate="dtpDate" Operator="DataTypeCheck"
      Type="Date" ErrorMessage="Not a date" EnableClientScript="false" />
    <p><asp:Button ID="btnCheck" runat="server" Text="Check" OnClick="btnCheck_Click" /></p>
    <p><asp:Label ID="lblPicked" runat="server" /> <asp:Label ID="lblValue" runat="server" /></p>
  </form>
</body>
</html>

<%@ Page Language="C#" %>
<%@ Import Namespace="Telerik.Cms.Web.UI" %>
<script runat="server">
  void Page_PreInit(object sender, EventArgs e)
  {
    // Mono does not read the adapters of App_Browsers/Adapters.browser; it looks them up here.
    Request.Browser.Adapters[typeof(RadioButtonList)] = typeof(Telerik.Cms.Web.UI.Adapters.RadioButtonListAdapter);
  }

  void Page_Init(object sender, EventArgs e)
  {
    lsLetters.OnLetterClick += lsLetters_OnLetterClick;
    gsCities.Manager = new ExampleItems();
    HintBox hint = new HintBox(3, new Hint());
    hint.ID = "hbHint";
    Label hintText = new Label();
    hintText.ID = "lblHintText";
    hint.Controls.Add(hintText);
    phHints.Controls.Add(hint);
    hintText.Text = "Hint number " + hint.DisplayIndex;
  }

  void Page_Load(object sender, EventArgs e)
  {
    MonitorChanges.AssignCheckChangesScript(this, "You haven't saved the changes.");
    dtlDate.Date = new DateTime(2026, 12, 14, 10, 30, 0);
    colPrice.Data = 12.5m;
    if (!IsPostBack)
    {
      ogCities.AddGroup("Bohemia");
      ogCities.Items.Add(new ListItem("Prague", "PRG"));
      ogCities.Items.Add(new ListItem("Pilsen", "PLS"));
      ogCities.AddGroup("Moravia & Silesia");
      ogCities.Items.Add(new ListItem("Brno", "BRQ"));
      trblCities.DataSource = new ExampleItems().GetItems();
      trblCities.DataBind();
    }
  }

  void cpColor_ColorChanged(object sender, EventArgs e)
  {
    lblColor.Text = "Color: " + cpColor.Value;
  }

  void lsLetters_OnLetterClick(object source, string clickedLetter)
  {
    lblLetter.Text = "Letter: " + clickedLetter;
  }

  void pgrList_SelectedPageChanged(object sender, EventArgs e)
  {
    lblPage.Text = "Page: " + pgrList.SelectedPage;
  }

  void shDetails_Show(object sender, CommandEventArgs e)
  {
    lblShowHide.Text = "Shown";
  }

  void shDetails_Hide(object sender, CommandEventArgs e)
  {
    lblShowHide.Text = "Hidden";
  }

  void tbxCode_Validate(object sender, EventArgs e)
  {
    lblCode.Text = "Checked: " + tbxCode.Text;
  }

  void wzSteps_StepChanging(object sender, CmsWizardNavigationEventArgs e)
  {
    lblStep.Text = "From step " + (e.CurrentStepIndex + 1) + " to step " + (e.NextStepIndex + 1);
  }

  void btnMessage_Click(object sender, EventArgs e)
  {
    msgInfo.Mode = MessageMode.Success;
    msgInfo.Message = "Saved.";
  }

  void btnFind_Click(object sender, EventArgs e)
  {
    Label found = (Label)ControlHelper.FindControl(phHints.FindControl("hbHint"), "lblColor");
    lblHelper.Text = "Found " + found.ID + ". ";
    try
    {
      ControlHelper.FindControl(new Label { ID = "detached" }, "lblColor");
    }
    catch (HttpException ex)
    {
      lblHelper.Text += ex.Message;
    }
  }

  void btnSave_Click(object sender, EventArgs e)
  {
    lblCities.Text = "Cities: " + string.Join(",", gsCities.Value);
    lblChoice.Text = "Size: " + rblSize.SelectedValue;
  }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
  <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
  <title>Control library 003</title>
  <cms:CssFileLink ID="cssExample" runat="server" FileName="~/Styles/example.css" />
  <cms:JsFileLink ID="jsExample" runat="server" FileName="~/Scripts/example.js" />
</head>
<body>
  <form id="form1" runat="server">
    <h1>Control library 003</h1>

    <fieldset><legend>ColorPicker</legend>
      <cms:ColorPicker ID="cpColor" runat="server" OnColorChanged="cpColor_ColorChanged" />
      <asp:Label ID="lblColor" runat="server" />
    </fieldset>

    <fieldset><legend>Help</legend>
      <cms:HelpBox ID="hbHelp" runat="server" AlternateText="Help"><p>HelpBox shows this text.</p></cms:HelpBox>
      <cms:LabelHelpBox ID="lhbName" runat="server" Text="Name" TargetID="tbName" HelpText="Your full name." />
      <asp:TextBox ID="tbName" runat="server" />
      <cms:FormItemHelp ID="fihName" runat="server" Text="The name as written in your ID card." />
      <cms:LabelToolTip ID="lttCity" runat="server" LabelMode="true" LabelText="City" LabelTargetID="tbCity"
        ToolTipTitle="City" ToolTipText="The city you live in." AlternateText="Help" />
      <asp:TextBox ID="tbCity" runat="server" />
    </fieldset>

    <fieldset><legend>Dialog and MessageControl</legend>
      <a href="#" id="openDialog" onclick="DialogManager.GetInstance().Open('dlgInfo');return false;">Open the dialog</a>
      <cms:Dialog ID="dlgInfo" runat="server" Text="Information">The dialog's content.</cms:Dialog>
      <asp:Button ID="btnMessage" runat="server" Text="Show a message" OnClick="btnMessage_Click" />
      <cms:MessageControl ID="msgInfo" runat="server" ItemTemplatePath="~/Templates/Message.ascx" />
    </fieldset>

    <fieldset><legend>LetterSelector and Pager</legend>
      <cms:LetterSelector ID="lsLetters" runat="server" Letters="A,B,C" />
      <asp:Label ID="lblLetter" runat="server" />
      <cms:Pager ID="pgrList" runat="server" PageCount="5" LayoutTemplatePath="~/Templates/Pager.ascx"
        OnSelectedPageChanged="pgrList_SelectedPageChanged" />
      <asp:Label ID="lblPage" runat="server" />
    </fieldset>

    <fieldset><legend>ShowHide</legend>
      <cms:ShowHide ID="shDetails" runat="server" OnShow="shDetails_Show" OnHide="shDetails_Hide" />
      <asp:Label ID="lblShowHide" runat="server" />
    </fieldset>

    <fieldset><legend>Lists</legend>
      <cms:OptgroupDropDownList ID="ogCities" runat="server" />
      <cms:TemplatedRadioButtonList ID="trblCities" runat="server">
        <ItemTemplate><%# Eval("Title") %></ItemTemplate>
      </cms:TemplatedRadioButtonList>
      <asp:RadioButtonList ID="rblSize" runat="server">
        <asp:ListItem Value="S">Small</asp:ListItem>
        <asp:ListItem Value="M">Medium</asp:ListItem>
        <asp:ListItem Value="L">Large</asp:ListItem>
      </asp:RadioButtonList>
      <cms:BaseGuidSelector ID="gsCities" runat="server" TypeName="ExampleItems" SelectedMethod="GetItems"
        SelectAllItemsText="All cities" SelectSpecificItemsText="Chosen cities" EmptyMessage="No cities" />
      <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
      <asp:Label ID="lblCities" runat="server" /> <asp:Label ID="lblChoice" runat="server" />
    </fieldset>

    <fieldset><legend>Text and literals</legend>
      <cms:TextBoxEx ID="tbxCode" runat="server" OnValidate="tbxCode_Validate" />
      <asp:Label ID="lblCode" runat="server" />
      <cms:DateTimeLiteral ID="dtlDate" runat="server" DateFormatString="yyyy-MM-dd HH:mm" />
      <cms:CustomObjectLiteral ID="colPrice" runat="server" DataFormatString="{0:C}" />
      <asp:PlaceHolder ID="phHints" runat="server" />
      <asp:Button ID="btnFind" runat="server" Text="Find" OnClick="btnFind_Click" />
      <asp:Label ID="lblHelper" runat="server" />
    </fieldset>

    <fieldset><legend>CmsWizard</legend>
      <cms:CmsWizard ID="wzSteps" runat="server" OnStepChanging="wzSteps_StepChanging">
        <cms:CmsWizardStep ID="step1" runat="server" Title="Start">
          Step 1 <asp:Button ID="next1" runat="server" Text="Next" CommandName="NextView" />
        </cms:CmsWizardStep>
        <cms:CmsWizardStep ID="step2" runat="server" Title="No way back" AllowReturn="false">
          Step 2 <asp:Button ID="back2" runat="server" Text="Back" CommandName="PrevView" />
          <asp:Button ID="next2" runat="server" Text="Next" CommandName="NextView" />
        </cms:CmsWizardStep>
        <cms:CmsWizardStep ID="step3" runat="server" Title="End">
          Step 3 <asp:Button ID="back3" runat="server" Text="Back" CommandName="PrevView" />
        </cms:CmsWizardStep>
      </cms:CmsWizard>
      <asp:Label ID="lblStep" runat="server" />
    </fieldset>
  </form>
</body>
</html>

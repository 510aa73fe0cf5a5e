<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="Functions.aspx.cs" Inherits="App_Functions" Title="Funkce" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <p><asp:Button ID="btnNewFunction" runat="server" Text="Nová funkce" OnClick="btnNewFunction_Click" CausesValidation="false" /></p>
  <asp:GridView ID="gvMain" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" OnPageIndexChanging="dg_PageIndexChanging">
    <Columns>
      <asp:TemplateField HeaderText="#"><ItemTemplate><%# rowNumber++ %></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Funkce"><ItemTemplate><a href="Function.aspx?ID=<%# HttpUtility.UrlEncode((string)Eval("FunctionID")) %>"><%# HttpUtility.HtmlEncode((string)Eval("FunctionID")) %></a></ItemTemplate></asp:TemplateField>
      <asp:BoundField DataField="Section" HeaderText="Sekce" />
      <asp:BoundField DataField="Description" HeaderText="Popis" />
      <asp:BoundField DataField="Name" HeaderText="Odkaz" />
      <asp:BoundField DataField="URL" HeaderText="URL" />
      <asp:BoundField DataField="Active" HeaderText="Aktivní" />
    </Columns>
  </asp:GridView>
  <p>Záznamů: <%= rowCount %></p>
</asp:Content>

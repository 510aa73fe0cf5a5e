<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="AppLog.aspx.cs" Inherits="App_AppLog" Title="Log aplikace" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <asp:SqlDataSource ID="sdsLog" runat="server" ConnectionString="<%$ ConnectionStrings:GpsDb %>" SelectCommand="uspCom_Log" SelectCommandType="StoredProcedure" />
  <asp:GridView ID="gvLog" runat="server" DataSourceID="sdsLog" AllowPaging="true" PageSize="20" AutoGenerateColumns="true" />
</asp:Content>

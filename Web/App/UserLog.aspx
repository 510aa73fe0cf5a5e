<%@ Page Language="C#" MasterPageFile="~/Page.master" CodeFile="UserLog.aspx.cs" Inherits="App_UserLog" Title="Log přihlášení" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
  <asp:SqlDataSource ID="sdsLog" runat="server" ConnectionString="<%$ ConnectionStrings:GpsDb %>" SelectCommand="uspApp_UserLog" SelectCommandType="StoredProcedure" />
  <asp:GridView ID="gvLog" runat="server" DataSourceID="sdsLog" AllowPaging="true" PageSize="20" AutoGenerateColumns="true" />
</asp:Content>

<%@ Control Language="C#" CodeFile="Top.ascx.cs" Inherits="Controls_Top" %>
<asp:Literal ID="menu" runat="server" />

<%@ Control Language="C#" CodeFile="Bottom.ascx.cs" Inherits="Controls_Bottom" %>
<asp:Literal ID="menu" runat="server" />

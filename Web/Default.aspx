<%@ Page Language="C#" CodeFile="Default.aspx.cs" Inherits="_Default" %>

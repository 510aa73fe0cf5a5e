<%@ WebService Language="C#" Class="WebService.Service1" %>

<%@ WebService Language="C#" Class="SynchroFilesWS.Files" %>

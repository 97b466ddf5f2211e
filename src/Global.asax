<%@ Application Codebehind="Global.asax.cs" Inherits="prj.MvcApplication" Language="C#" %>

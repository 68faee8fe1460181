<%@ Application Codebehind="Global.asax.cs" Inherits="VelnoLia.MvcApplication" Language="C#" %>

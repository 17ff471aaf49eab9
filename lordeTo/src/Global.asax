<%@ Application Inherits="lordeTo.MvcApplication" Language="C#" %>

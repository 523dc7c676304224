<%-- Example host site: the CMS application that loads the module (code in Global.asax.cs). --%>
<%@ Application Inherits="ExampleSite.MvcApplication" Language="C#" %>

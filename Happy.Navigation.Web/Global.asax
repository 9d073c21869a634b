<%@ Application Language="C#" Inherits="Happy.Navigation.Web.Global" %>

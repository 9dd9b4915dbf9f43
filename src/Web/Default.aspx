<%@ Page Language="C#" Inherits="Web.DefaultPage" %>
<!DOCTYPE html>
<html>
<head><title>Corporate site</title></head>
<body>
    <p id="language"><%: Managers.PageHelper.CurrentLanguageText %> <%: System.Globalization.CultureInfo.CurrentCulture.Name %></p>
</body>
</html>

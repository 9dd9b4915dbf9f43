<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>Yönetim</title></head>
<body>
    <p id="user"><%: Managers.SiteInfo.CurrentUser?.UserName %></p>
</body>
</html>

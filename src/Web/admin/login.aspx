<%@ Page Language="C#" Inherits="Web.Admin.LoginPage" %>
<!DOCTYPE html>
<html>
<head><title>Yönetim girişi</title></head>
<body>
    <form runat="server">
        <asp:TextBox ID="userName" runat="server" />
        <asp:TextBox ID="password" runat="server" TextMode="Password" />
        <asp:Button ID="login" runat="server" Text="Giriş" OnClick="Login_Click" />
    </form>
</body>
</html>

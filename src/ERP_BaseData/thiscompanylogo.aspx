<%@ Page Language="C#" AutoEventWireup="true" Inherits="BRADELOR_BaseData_ThisCompanyLogo" %>
<!DOCTYPE html>
<html>
<head>
    <title>公司标志</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Image ID="Image1" runat="server" />
        <asp:FileUpload ID="FileUpload1" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="上传" OnClick="Button1_Click" />
        <asp:Button ID="Button5" runat="server" Text="删除" OnClick="Button5_Click" />
    </form>
</body>
</html>

<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="WPFPerf._Default" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>WPFPerf</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        The performance service answers at <a href="PerfSvc.svc">PerfSvc.svc</a>.
    </div>
    </form>
</body>
</html>

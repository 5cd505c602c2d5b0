<%@ Page Language="C#" Inherits="WPT_AlarmDetailsPopUp" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Alarm Details</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="Panel1" runat="server">
            <asp:Label ID="Label1" runat="server" Text="Node ID: " />
            <asp:Label ID="lblNodeID" runat="server" />
            <h4><asp:Label ID="Label3" runat="server" Text="Setpoint Details" /></h4>
            <asp:GridView ID="gvSetPointDetails" runat="server" />
            <asp:Label ID="lblNoSetPoint" runat="server" Text="No setpoint details for this node." Visible="false" />
            <h4><asp:Label ID="Label4" runat="server" Text="Node Details" /></h4>
            <asp:GridView ID="gvNodeDetails" runat="server" />
            <asp:Label ID="lblNoNodeDetails" runat="server" Text="No node details for this node." Visible="false" />
            <h4><asp:Label ID="Label5" runat="server" Text="Alarms" /></h4>
            <asp:GridView ID="gvAlarmDetails" runat="server" />
        </asp:Panel>
    </form>
</body>
</html>

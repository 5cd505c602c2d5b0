<%@ Control Language="C#" Inherits="SetUpTab_NetworkSettings" %>
<%@ Register Src="~/WPT_DisplayMessage.ascx" TagName="WPT_DisplayMessage" TagPrefix="uc1" %>
<uc1:WPT_DisplayMessage ID="objWPT_DisplayMessage" runat="server" />
<table>
    <tr>
        <th colspan="2">Valid Setpoint</th>
    </tr>
    <tr>
        <td><asp:Label ID="Label1" runat="server" Text="Min.Value(°F)" /></td>
        <td>
            <asp:TextBox ID="txtSetTempMinVal" runat="server" />
            <asp:RangeValidator ID="RangeValidator1" runat="server" ControlToValidate="txtSetTempMinVal" Type="Integer" MinimumValue="55" MaximumValue="85" Display="Dynamic" ErrorMessage="Valid Setpoint should be between 55°F and 85°F" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="Label2" runat="server" Text="Max.Value(°F)" /></td>
        <td>
            <asp:TextBox ID="txtSetTempMaxVal" runat="server" />
            <asp:RangeValidator ID="RangeValidator6" runat="server" ControlToValidate="txtSetTempMaxVal" Type="Integer" MinimumValue="55" MaximumValue="85" Display="Dynamic" ErrorMessage="Valid Setpoint should be between 55°F and 85°F" />
        </td>
    </tr>
    <tr>
        <th colspan="2">Ambient Temperature Alarm</th>
    </tr>
    <tr>
        <td><asp:Label ID="Label5" runat="server" Text="LowLimit(°F):" /></td>
        <td>
            <asp:TextBox ID="txtTempLowLimit" runat="server" />
            <asp:RangeValidator ID="RangeValidator4" runat="server" ControlToValidate="txtTempLowLimit" Type="Integer" MinimumValue="2" MaximumValue="9" Display="Dynamic" ErrorMessage="Valid Setpoint should be between 2°F and 9°F" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="Label6" runat="server" Text="HighLimit(°F):" /></td>
        <td>
            <asp:TextBox ID="txtTempHighLimit" runat="server" />
            <asp:RangeValidator ID="RangeValidator3" runat="server" ControlToValidate="txtTempHighLimit" Type="Integer" MinimumValue="2" MaximumValue="9" Display="Dynamic" ErrorMessage="Valid Setpoint should be between 2°F and 9°F" />
        </td>
    </tr>
    <tr>
        <td>Battery Alarm Limit (%):</td>
        <td>
            <asp:DropDownList ID="ddlBatteryLimit" runat="server">
                <asp:ListItem Value="10">10</asp:ListItem>
                <asp:ListItem Value="15">15</asp:ListItem>
                <asp:ListItem Value="20">20</asp:ListItem>
                <asp:ListItem Value="25">25</asp:ListItem>
                <asp:ListItem Value="30">30</asp:ListItem>
                <asp:ListItem Value="35">35</asp:ListItem>
                <asp:ListItem Value="40">40</asp:ListItem>
                <asp:ListItem Value="45">45</asp:ListItem>
                <asp:ListItem Value="50">50</asp:ListItem>
            </asp:DropDownList>
        </td>
    </tr>
    <tr>
        <td colspan="2"><asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" /></td>
    </tr>
</table>

<%@ Control Language="C#" Inherits="NodeMonitorTab_SetPointSettings" %>
<table>
    <tr>
        <th>Time</th>
        <th>Temperature</th>
    </tr>
    <tr>
        <td><asp:DropDownList ID="ddlTime1" runat="server" /></td>
        <td><asp:TextBox ID="txtTemperature1" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:DropDownList ID="ddlTime2" runat="server" /></td>
        <td><asp:TextBox ID="txtTemperature2" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:DropDownList ID="ddlTime3" runat="server" /></td>
        <td><asp:TextBox ID="txtTemperature3" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:DropDownList ID="ddlTime4" runat="server" /></td>
        <td><asp:TextBox ID="txtTemperature4" runat="server" /></td>
    </tr>
</table>

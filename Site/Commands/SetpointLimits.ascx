<%@ Control Language="C#" Inherits="Commands_SetpointLimits" %>
<%@ Register Src="~/Commands/CommandSettings.ascx" TagName="CommandSettings" TagPrefix="uc1" %>
<%@ Register Src="~/WPT_DisplayMessage.ascx" TagName="WPT_DisplayMessage" TagPrefix="uc1" %>
<uc1:CommandSettings ID="CommandSettings1" runat="server" />
<asp:Panel ID="panelCmdSetpoint" runat="server" Visible="false">
    <table>
        <tr>
            <td><asp:Label ID="Label3" runat="server" Text="Current Setpoint Low Limit (°F)" /></td>
            <td><asp:Label ID="lblSetpointLowLimit" runat="server" Text="N/A" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label4" runat="server" Text="Current Setpoint High Limit (°F)" /></td>
            <td><asp:Label ID="lblSetpointHighLimit" runat="server" Text="N/A" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label8" runat="server" Text="Setpoint Low Limit (°F)" /></td>
            <td><asp:TextBox ID="txtSetpointMinVal" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label9" runat="server" Text="Setpoint High Limit (°F)" /></td>
            <td><asp:TextBox ID="txtSetpointMaxVal" runat="server" /></td>
        </tr>
    </table>
    <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
</asp:Panel>
<uc1:WPT_DisplayMessage ID="objWPT_DisplayMessage" runat="server" />

<%@ Control Language="C#" Inherits="Commands_AutoCalibration" %>
<%@ Register Src="~/Commands/CommandSettings.ascx" TagName="CommandSettings" TagPrefix="uc1" %>
<%@ Register Src="~/WPT_DisplayMessage.ascx" TagName="WPT_DisplayMessage" TagPrefix="uc1" %>
<uc1:CommandSettings ID="CommandSettings1" runat="server" />
<asp:Panel ID="panelCmdTempOffset" runat="server" Visible="false">
    <table>
        <tr>
            <td><asp:Label ID="Label5" runat="server" Text="Setpoint Offset(°F)" /></td>
            <td><asp:Label ID="lblCurrentOffsetTemp" runat="server" Text="N/A" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label10" runat="server" Text="Last Offset Time" /></td>
            <td><asp:Label ID="lblLastOffsetTempTime" runat="server" Text="N/A" /></td>
        </tr>
    </table>
    <asp:Panel ID="panelNode0" runat="server">
        <table>
            <tr>
                <td><asp:Label ID="Label11" runat="server" Text="Control Pressure" /></td>
                <td><asp:TextBox ID="txtControlPressure" runat="server" /></td>
                <td><asp:Button ID="btnCalculateOffset" runat="server" Text="Calculate" OnClick="btnCalculateOffset_Click" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label7" runat="server" Text="Recommended Setpoint Offset (°F)" /></td>
                <td><asp:TextBox ID="txtCalcOffset" runat="server" ReadOnly="true" /></td>
                <td><asp:Button ID="btnSetOffset" runat="server" Text="Set" OnClick="btnSetOffset_Click" /></td>
            </tr>
        </table>
    </asp:Panel>
</asp:Panel>
<uc1:WPT_DisplayMessage ID="objWPT_DisplayMessage" runat="server" />

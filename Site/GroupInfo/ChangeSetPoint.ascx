<%@ Control Language="C#" Inherits="GroupInfo_ChangeSetPoint" %>
<%@ Register Src="~/WPT_DisplayMessage.ascx" TagName="WPT_DisplayMessage" TagPrefix="uc1" %>
<asp:Panel ID="Panel1" runat="server">
    <uc1:WPT_DisplayMessage ID="objWPT_DisplayMessage" runat="server" />
    <table>
        <tr>
            <td><asp:Label ID="lblGroupName" runat="server" Text="Group Name" /></td>
            <td><asp:Label ID="lblGroupValue" runat="server" Text="ALL" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblSetPointTemp0" runat="server" Text="Current Setpoint (°F)" /></td>
            <td><asp:Label ID="lblSetPoint" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblSetPointTemp1" runat="server" Text="Current Zone Temp. (°F)" /></td>
            <td><asp:Label ID="lblZoneTemp" runat="server" /></td>
        </tr>
        <tr>
            <td colspan="2">
                <asp:RadioButton ID="rbtnFixedOption" runat="server" GroupName="SetpointOption" Text="Fixed" Checked="true" />
                <asp:RadioButton ID="rbtnDeltaOption" runat="server" GroupName="SetpointOption" Text="Delta" />
            </td>
        </tr>
    </table>
    <asp:Panel ID="panelNode0" runat="server">
        <asp:Label ID="lblSetPointTemp" runat="server" Text="Setpoint Temperature (°F)" />
        <asp:TextBox ID="txtSetPointTemp" runat="server" MaxLength="4" />
        <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </asp:Panel>
</asp:Panel>

<%@ Control Language="C#" Inherits="Commands_PGandESettings" %>
<%@ Register Src="~/WPT_DisplayMessage.ascx" TagName="WPT_DisplayMessage" TagPrefix="uc1" %>
<table>
    <tr>
        <td><asp:Label ID="Label9" runat="server" Text="DRAS Host" /></td>
        <td><asp:TextBox ID="txtDRASHost" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="Label5" runat="server" Text="Username" /></td>
        <td><asp:TextBox ID="txtUsername" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="Label6" runat="server" Text="Password" /></td>
        <td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td>
    </tr>
</table>
<asp:RadioButton ID="rbtnDeltaOption" runat="server" GroupName="SetTempOption" Text="Delta Setpoint" Checked="true" AutoPostBack="true" OnCheckedChanged="rbtnDeltaOption_CheckedChanged" />
<asp:RadioButton ID="rbtnFixedOption" runat="server" GroupName="SetTempOption" Text="Fixed Setpoint" AutoPostBack="true" OnCheckedChanged="rbtnFixedOption_CheckedChanged" />
<asp:Panel ID="panelNode0" runat="server">
    <asp:Panel ID="panelDelta" runat="server">
        <table>
            <tr>
                <td><asp:Label ID="Label1" runat="server" Text="Moderate Price Delta" /></td>
                <td><asp:TextBox ID="txtModDeltaValue" runat="server" Text="2" /></td>
                <td><asp:Label ID="Label12" runat="server" Text="(°F)" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label7" runat="server" Text="High Price Delta" /></td>
                <td><asp:TextBox ID="txtHighDeltaValue" runat="server" Text="2" /></td>
                <td><asp:Label ID="Label10" runat="server" Text="(°F)" /></td>
            </tr>
        </table>
    </asp:Panel>
    <asp:Panel ID="panelFixed" runat="server" Visible="false">
        <table>
            <tr>
                <td><asp:Label ID="Label2" runat="server" Text="Price 1 Setpoint" /></td>
                <td><asp:TextBox ID="txtPrice1" runat="server" /></td>
                <td><asp:Label ID="Label13" runat="server" Text="(°F)" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label3" runat="server" Text="Price 3 Setpoint" /></td>
                <td><asp:TextBox ID="txtPrice3" runat="server" /></td>
                <td><asp:Label ID="Label14" runat="server" Text="(°F)" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label4" runat="server" Text="Price 5 Setpoint" /></td>
                <td><asp:TextBox ID="txtPrice5" runat="server" /></td>
                <td><asp:Label ID="Label15" runat="server" Text="(°F)" /></td>
            </tr>
        </table>
    </asp:Panel>
</asp:Panel>
<table>
    <tr>
        <td><asp:Label ID="Label8" runat="server" Text="DR Event" /></td>
        <td>
            <asp:Label ID="lblIsDREventPending" runat="server" Text="No pending event" />
            <asp:HiddenField ID="hdnNoPendingEvent" runat="server" Value="No pending event" />
            <asp:HiddenField ID="hdnPendingEvent" runat="server" Value="Event pending since " />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="Label11" runat="server" Text="Participate in DR events" /></td>
        <td>
            <asp:RadioButton ID="rbtnYes" runat="server" GroupName="Participation" Text="Yes" />
            <asp:RadioButton ID="rbtnNo" runat="server" GroupName="Participation" Text="No" Checked="true" />
        </td>
    </tr>
</table>
<asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
<uc1:WPT_DisplayMessage ID="objWPT_DisplayMessage" runat="server" />

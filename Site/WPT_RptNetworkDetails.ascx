<%@ Control Language="C#" Inherits="WPT_RptNetworkDetails" %>
<table>
    <tr>
        <td><asp:Label ID="Label1" runat="server" Text="Temperature Display" /></td>
        <td>
            <asp:DropDownList ID="TempDisplay_DropDownList" runat="server">
                <asp:ListItem Value="°F">°F</asp:ListItem>
                <asp:ListItem Value="°C">°C</asp:ListItem>
            </asp:DropDownList>
        </td>
        <td><asp:Button ID="Update_Button" runat="server" Text="Update" OnClick="Update_Button_Click" /></td>
    </tr>
</table>
<asp:Button ID="btnViewChart" runat="server" Text="View Network Details" OnClick="btnViewChart_Click" />
<CR:CrystalReportViewer ID="CrystalReportViewer1" runat="server" />
<CR:CrystalReportSource ID="CrystalReportSource1" runat="server" />

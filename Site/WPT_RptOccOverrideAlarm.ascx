<%@ Control Language="C#" Inherits="WPT_RptOccOverrideAlarm" %>
<table>
    <tr>
        <td><asp:Label ID="Label1" runat="server" Text="Node Group" /></td>
        <td>
            <asp:DropDownList ID="ddlNodeGroup" runat="server" DataSourceID="SqlDataSource1" DataTextField="NodeGroupName" DataValueField="NodeGroupID" AppendDataBoundItems="true">
                <asp:ListItem Value="0">All</asp:ListItem>
            </asp:DropDownList>
        </td>
        <td><asp:Label ID="Label3" runat="server" Text="Start Date" /></td>
        <td>
            <asp:TextBox ID="txtStartDate" runat="server" />
            <asp:ImageButton ID="btnFromDate" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Calendar" />
            <cc1:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="txtStartDate" PopupButtonID="btnFromDate" Format="M/d/yyyy" />
        </td>
        <td><asp:Label ID="Label4" runat="server" Text="End Date" /></td>
        <td>
            <asp:TextBox ID="txtEndDate" runat="server" />
            <asp:ImageButton ID="btnEndDate" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Calendar" />
            <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDate" PopupButtonID="btnEndDate" Format="M/d/yyyy" />
        </td>
        <td><asp:Button ID="btnViewChart" runat="server" Text="View" OnClick="btnViewChart_Click" /></td>
    </tr>
</table>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT NodeGroupID, NodeGroupName FROM WPT_NodeGroup ORDER BY NodeGroupID" />
<CR:CrystalReportViewer ID="CrystalReportViewer1" runat="server" />
<CR:CrystalReportSource ID="CrystalReportSource1" runat="server" />

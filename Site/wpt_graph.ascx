<%@ Control Language="C#" Inherits="WPT_Graph" %>
<table>
    <tr>
        <td><asp:Label ID="Label1" runat="server" Text="Node" /></td>
        <td>
            <asp:DropDownList ID="ddlNodeGroup" runat="server" DataSourceID="SqlDataSource1" DataTextField="NodeHexID" DataValueField="ID" AppendDataBoundItems="true">
                <asp:ListItem Value="0">Select</asp:ListItem>
            </asp:DropDownList>
            <asp:ImageButton ID="imgbtnSelect" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Select" OnClick="imgbtnSelect_Click" />
        </td>
        <td colspan="2"><asp:TextBox ID="txtNodeIDs" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="Label3" runat="server" Text="Start" /></td>
        <td>
            <asp:TextBox ID="txtStartDate" runat="server" />
            <asp:ImageButton ID="btnFromDate" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Calendar" />
            <cc1:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="txtStartDate" PopupButtonID="btnFromDate" Format="M/d/yyyy" />
            <asp:DropDownList ID="StartTime_DropDownList" runat="server">
                <asp:ListItem>12:00 AM</asp:ListItem>
                <asp:ListItem>1:00 AM</asp:ListItem>
                <asp:ListItem>2:00 AM</asp:ListItem>
                <asp:ListItem>3:00 AM</asp:ListItem>
                <asp:ListItem>4:00 AM</asp:ListItem>
                <asp:ListItem>5:00 AM</asp:ListItem>
                <asp:ListItem>6:00 AM</asp:ListItem>
                <asp:ListItem>7:00 AM</asp:ListItem>
                <asp:ListItem>8:00 AM</asp:ListItem>
                <asp:ListItem>9:00 AM</asp:ListItem>
                <asp:ListItem>10:00 AM</asp:ListItem>
                <asp:ListItem>11:00 AM</asp:ListItem>
                <asp:ListItem>12:00 PM</asp:ListItem>
                <asp:ListItem>1:00 PM</asp:ListItem>
                <asp:ListItem>2:00 PM</asp:ListItem>
                <asp:ListItem>3:00 PM</asp:ListItem>
                <asp:ListItem>4:00 PM</asp:ListItem>
                <asp:ListItem>5:00 PM</asp:ListItem>
                <asp:ListItem>6:00 PM</asp:ListItem>
                <asp:ListItem>7:00 PM</asp:ListItem>
                <asp:ListItem>8:00 PM</asp:ListItem>
                <asp:ListItem>9:00 PM</asp:ListItem>
                <asp:ListItem>10:00 PM</asp:ListItem>
                <asp:ListItem>11:00 PM</asp:ListItem>
            </asp:DropDownList>
        </td>
        <td><asp:Label ID="Label4" runat="server" Text="End" /></td>
        <td>
            <asp:TextBox ID="txtEndDate" runat="server" />
            <asp:ImageButton ID="btnEndDate" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Calendar" />
            <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDate" PopupButtonID="btnEndDate" Format="M/d/yyyy" />
            <asp:DropDownList ID="EndTime_DropDownList" runat="server">
                <asp:ListItem>12:00 AM</asp:ListItem>
                <asp:ListItem>1:00 AM</asp:ListItem>
                <asp:ListItem>2:00 AM</asp:ListItem>
                <asp:ListItem>3:00 AM</asp:ListItem>
                <asp:ListItem>4:00 AM</asp:ListItem>
                <asp:ListItem>5:00 AM</asp:ListItem>
                <asp:ListItem>6:00 AM</asp:ListItem>
                <asp:ListItem>7:00 AM</asp:ListItem>
                <asp:ListItem>8:00 AM</asp:ListItem>
                <asp:ListItem>9:00 AM</asp:ListItem>
                <asp:ListItem>10:00 AM</asp:ListItem>
                <asp:ListItem>11:00 AM</asp:ListItem>
                <asp:ListItem>12:00 PM</asp:ListItem>
                <asp:ListItem>1:00 PM</asp:ListItem>
                <asp:ListItem>2:00 PM</asp:ListItem>
                <asp:ListItem>3:00 PM</asp:ListItem>
                <asp:ListItem>4:00 PM</asp:ListItem>
                <asp:ListItem>5:00 PM</asp:ListItem>
                <asp:ListItem>6:00 PM</asp:ListItem>
                <asp:ListItem>7:00 PM</asp:ListItem>
                <asp:ListItem>8:00 PM</asp:ListItem>
                <asp:ListItem>9:00 PM</asp:ListItem>
                <asp:ListItem>10:00 PM</asp:ListItem>
                <asp:ListItem>11:00 PM</asp:ListItem>
            </asp:DropDownList>
        </td>
    </tr>
    <tr>
        <td colspan="4">
            <asp:CheckBox ID="Tooltip_CheckBox" runat="server" Text="Show tooltips" />
            <asp:Button ID="ResetZoom_Button" runat="server" Text="Reset Zoom" OnClick="ResetZoom_Button_Click" />
            <asp:Button ID="btnViewChart" runat="server" Text="View" OnClick="btnViewChart_Click" />
        </td>
    </tr>
</table>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT ID, LPAD(HEX(ID), 4, '0') AS NodeHexID FROM WPT_Nodes ORDER BY ID" />
<syncfusion:ChartWebControl ID="ChartWebControl1" runat="server" OnChartRegionClick="ChartWebControl1_ChartRegionClick" OnRefreshCallback="ChartWebControl1_RefreshCallback" OnDrillUpDownClick="ChartWebControl1_DrillUpDownClick" />

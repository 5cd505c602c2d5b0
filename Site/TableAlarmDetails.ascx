<%@ Control Language="C#" Inherits="WPT_TableAlarmDetails" %>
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
<asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT LPAD(HEX(a.NodeID), 4, '0') AS NodeID, n.NodeName, n.Location, a.AlarmTime, CASE WHEN @TempUnitF = 0 THEN ROUND((a.AlarmValue - 32) / 1.8) ELSE a.AlarmValue END AS AlarmValue FROM WPT_Alarms a LEFT JOIN WPT_Nodes n ON n.ID = a.NodeID WHERE a.AlarmTypeID = @p_AlarmTypeID AND (@p_NodeGroupID = 0 OR a.NodeID IN (SELECT NodeID FROM WPT_NodeGroupDetails WHERE NodeGroupID = @p_NodeGroupID)) AND DATE(a.AlarmTime) BETWEEN DATE(@p_AlarmStartDate) AND DATE(@p_AlarmEndDate) ORDER BY a.AlarmTime, a.NodeID">
    <SelectParameters></SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource3" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT LPAD(HEX(a.NodeID), 4, '0') AS NodeID, n.NodeName, n.Location, a.AlarmTime FROM WPT_Alarms a LEFT JOIN WPT_Nodes n ON n.ID = a.NodeID WHERE a.AlarmTypeID = @p_AlarmTypeID AND (@p_NodeGroupID = 0 OR a.NodeID IN (SELECT NodeID FROM WPT_NodeGroupDetails WHERE NodeGroupID = @p_NodeGroupID)) AND DATE(a.AlarmTime) BETWEEN DATE(@p_AlarmStartDate) AND DATE(@p_AlarmEndDate) ORDER BY a.AlarmTime, a.NodeID">
    <SelectParameters></SelectParameters>
</asp:SqlDataSource>
<asp:SqlDataSource ID="SqlDataSource4" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT LPAD(HEX(a.NodeID), 4, '0') AS NodeID, n.NodeName, n.Location, a.AlarmTime, a.AlarmValue FROM WPT_Alarms a LEFT JOIN WPT_Nodes n ON n.ID = a.NodeID WHERE a.AlarmTypeID = @p_AlarmTypeID AND (@p_NodeGroupID = 0 OR a.NodeID IN (SELECT NodeID FROM WPT_NodeGroupDetails WHERE NodeGroupID = @p_NodeGroupID)) AND DATE(a.AlarmTime) BETWEEN DATE(@p_AlarmStartDate) AND DATE(@p_AlarmEndDate) ORDER BY a.AlarmTime, a.NodeID">
    <SelectParameters></SelectParameters>
</asp:SqlDataSource>
<asp:Panel ID="Panel1" runat="server">
    <asp:Label ID="Label5" runat="server" Text="Temperature Alarms" />
    <asp:Button ID="TempAlarmExport_Button" runat="server" Text="Export" OnClick="TempAlarmExport_Button_Click" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" EmptyDataText="No alarms">
        <Columns>
            <asp:BoundField DataField="NodeID" HeaderText="Node ID" />
            <asp:BoundField DataField="NodeName" HeaderText="Node Name" />
            <asp:BoundField DataField="Location" HeaderText="Location" />
            <asp:BoundField DataField="AlarmTime" HeaderText="Alarm Time" />
            <asp:BoundField DataField="AlarmValue" HeaderText="Temperature" DataFormatString="{0:0.#}" />
        </Columns>
    </asp:GridView>
</asp:Panel>
<asp:Panel ID="Panel2" runat="server">
    <asp:Label ID="Label6" runat="server" Text="Defective Node Alarms" />
    <asp:Button ID="DefectiveNodeLAlarm_Button" runat="server" Text="Export" OnClick="DefectiveNodeLAlarm_Button_Click" />
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" EmptyDataText="No alarms">
        <Columns>
            <asp:BoundField DataField="NodeID" HeaderText="Node ID" />
            <asp:BoundField DataField="NodeName" HeaderText="Node Name" />
            <asp:BoundField DataField="Location" HeaderText="Location" />
            <asp:BoundField DataField="AlarmTime" HeaderText="Alarm Time" />
        </Columns>
    </asp:GridView>
</asp:Panel>
<asp:Panel ID="Panel3" runat="server">
    <asp:Label ID="Label7" runat="server" Text="Battery Alarms" />
    <asp:Button ID="BatteryAlarm_Button0" runat="server" Text="Export" OnClick="BatteryAlarm_Button0_Click" />
    <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" EmptyDataText="No alarms">
        <Columns>
            <asp:BoundField DataField="NodeID" HeaderText="Node ID" />
            <asp:BoundField DataField="NodeName" HeaderText="Node Name" />
            <asp:BoundField DataField="Location" HeaderText="Location" />
            <asp:BoundField DataField="AlarmTime" HeaderText="Alarm Time" />
            <asp:BoundField DataField="AlarmValue" HeaderText="Battery Level" DataFormatString="{0:0.#}" />
        </Columns>
    </asp:GridView>
</asp:Panel>

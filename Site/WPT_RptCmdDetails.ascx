<%@ Control Language="C#" Inherits="WPT_RptCmdDetails" %>
<asp:Button ID="btnViewChart" runat="server" Text="Refresh" OnClick="btnViewChart_Click" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT LPAD(HEX(c.NodeID), 4, '0') AS NodeID, n.NodeName, CASE c.CommandTypeID WHEN 1 THEN 'Setpoint' WHEN 2 THEN 'Setpoint Limit' WHEN 3 THEN 'Temperature Offset' ELSE 'Unknown' END AS Command, CASE WHEN @TempUnitF = 0 AND c.CommandTypeID IN (1, 2) THEN ROUND((c.Value1 - 32) / 1.8) WHEN @TempUnitF = 0 AND c.CommandTypeID = 3 THEN ROUND(c.Value1 / 1.8) ELSE c.Value1 END AS Value1, CASE WHEN @TempUnitF = 0 AND c.CommandTypeID = 2 THEN ROUND((c.Value2 - 32) / 1.8) ELSE c.Value2 END AS Value2, CASE WHEN c.IsSent = 1 THEN 'Yes' ELSE 'No' END AS Sent, c.CreatedTime, c.CreatedBy FROM WPT_BackChannelCommands c LEFT JOIN WPT_Nodes n ON n.ID = c.NodeID ORDER BY c.ID DESC">
    <SelectParameters></SelectParameters>
</asp:SqlDataSource>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" EmptyDataText="No commands.">
    <Columns>
        <asp:BoundField DataField="NodeID" HeaderText="Node ID" />
        <asp:BoundField DataField="NodeName" HeaderText="Node Name" />
        <asp:BoundField DataField="Command" HeaderText="Command" />
        <asp:BoundField DataField="Value1" HeaderText="Value / Low Limit" />
        <asp:BoundField DataField="Value2" HeaderText="High Limit" />
        <asp:BoundField DataField="Sent" HeaderText="Sent" />
        <asp:BoundField DataField="CreatedTime" HeaderText="Time" />
        <asp:BoundField DataField="CreatedBy" HeaderText="User" />
    </Columns>
</asp:GridView>

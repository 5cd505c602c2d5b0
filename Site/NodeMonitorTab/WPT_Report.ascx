<%@ Control Language="C#" Inherits="NodeMonitorTab_WPT_Report" %>
<%@ Register Src="~/TableAlarmDetails.ascx" TagName="WPT_TableAlarmDetails" TagPrefix="uc1" %>
<%@ Register Src="~/WPT_RptOccOverrideAlarm.ascx" TagName="WPT_RptOccOverrideAlarm" TagPrefix="uc2" %>
<%@ Register Src="~/wpt_graph.ascx" TagName="WPT_Graph" TagPrefix="uc3" %>
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Panel ID="Panel1" runat="server">
    <asp:Menu ID="Menu3" runat="server" Orientation="Horizontal" OnMenuItemClick="Menu3_MenuItemClick">
        <Items>
            <asp:MenuItem Text="Daily Performance" Value="0" />
            <asp:MenuItem Text="Alarm Tables" Value="1" />
            <asp:MenuItem Text="Occupancy Override" Value="2" />
            <asp:MenuItem Text="Trend Graph" Value="3" />
        </Items>
    </asp:Menu>
    <asp:MultiView ID="MultiView1" runat="server">
        <asp:View ID="Tab1" runat="server"></asp:View>
        <asp:View ID="Tab2" runat="server">
            <uc1:WPT_TableAlarmDetails ID="WPT_TableAlarmDetails1" runat="server" />
        </asp:View>
        <asp:View ID="Tab3" runat="server">
            <uc2:WPT_RptOccOverrideAlarm ID="WPT_RptOccOverrideAlarm1" runat="server" />
        </asp:View>
        <asp:View ID="View1" runat="server">
            <uc3:WPT_Graph ID="TrendReport1" runat="server" />
        </asp:View>
    </asp:MultiView>
</asp:Panel>

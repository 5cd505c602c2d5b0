<%@ Control Language="C#" Inherits="GroupInfo_Scheduler" %>
<%@ Register Src="~/WPT_DisplayMessage.ascx" TagName="WPT_DisplayMessage" TagPrefix="uc1" %>
<%@ Register Src="~/NodeMonitorTab/SetPointSettings.ascx" TagName="SetPointSettings" TagPrefix="uc1" %>
<%@ Register TagPrefix="wpt" Namespace="WPTControls" Assembly="WPT" %>
<uc1:WPT_DisplayMessage ID="objWPT_DisplayMessage" runat="server" />
<asp:SqlDataSource ID="SqlDataSourceNodeGroup" runat="server"
    ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>"
    ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT NodeGroupID, NodeGroupName FROM WPT_NodeGroup ORDER BY NodeGroupName" />
<table>
    <tr>
        <td>Node Group</td>
        <td>
            <asp:DropDownList ID="ddlNodeGroup" runat="server" DataSourceID="SqlDataSourceNodeGroup" DataTextField="NodeGroupName" DataValueField="NodeGroupID"
                AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlNodeGroup_SelectedIndexChanged">
                <asp:ListItem Value="0">--Select Node Group--</asp:ListItem>
            </asp:DropDownList>
            <asp:Button ID="btnScheduleGo" runat="server" Text="Go" OnClick="btnScheduleGo_Click" />
        </td>
    </tr>
</table>
<asp:Menu ID="Menu1" runat="server" Orientation="Horizontal" OnMenuItemClick="Menu1_MenuItemClick">
    <Items>
        <asp:MenuItem Text="Temperature Scheme" Value="0" />
        <asp:MenuItem Text="Week Day" Value="1" />
        <asp:MenuItem Text="Week End" Value="2" />
        <asp:MenuItem Text="Holiday" Value="3" />
        <asp:MenuItem Text="Special Days" Value="4" />
    </Items>
</asp:Menu>
<asp:HiddenField ID="hdnProfileID" runat="server" Value="0" />
<asp:MultiView ID="MultiView1" runat="server" OnActiveViewChanged="MultiView1_ActiveViewChanged">
    <asp:View ID="ViewTemperatureScheme" runat="server">
        <table>
            <tr>
                <td><asp:Label ID="Label5" runat="server" Text="Occupied Setpoint (°F)" /></td>
                <td><asp:TextBox ID="txtOccupancy" runat="server" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label6" runat="server" Text="Unoccupied Setpoint (°F)" /></td>
                <td><asp:TextBox ID="txtUnOccupancy" runat="server" /></td>
            </tr>
            <tr>
                <td colspan="2"><asp:CheckBox ID="chkIsToDEnabled" runat="server" Text="Enable Time of Day Schedule" /></td>
            </tr>
            <tr>
                <td colspan="2"><asp:Button ID="btnUpdateSetPoint" runat="server" Text="Update" OnClick="btnUpdateSetPoint_Click" /></td>
            </tr>
        </table>
    </asp:View>
    <asp:View ID="ViewWeekDay" runat="server">
        <uc1:SetPointSettings ID="SetPoints1" runat="server" />
        <asp:Button ID="btnUpdateWeekDay" runat="server" Text="Update" OnClick="btnUpdateWeekDay_Click" />
        <asp:Button ID="btnCancelWeekDay" runat="server" Text="Clear" OnClick="btnCancelWeekDay_Click" />
    </asp:View>
    <asp:View ID="ViewWeekEnd" runat="server">
        <uc1:SetPointSettings ID="SetPoints2" runat="server" />
        <asp:Button ID="btnUpdateWeekEnd" runat="server" Text="Update" OnClick="btnUpdateWeekEnd_Click" />
        <asp:Button ID="btnCancelWeekend" runat="server" Text="Clear" OnClick="btnCancelWeekend_Click" />
    </asp:View>
    <asp:View ID="ViewHoliday" runat="server">
        <table>
            <tr>
                <td>Date</td>
                <td><asp:TextBox ID="txtHolidayDay" runat="server" /></td>
            </tr>
            <tr>
                <td>Remarks</td>
                <td><asp:TextBox ID="txtHolidayRemarks" runat="server" /></td>
            </tr>
            <tr>
                <td colspan="2"><asp:Button ID="btnAddHoliday" runat="server" Text="Add" OnClick="btnAddHoliday_Click" /></td>
            </tr>
        </table>
        <wpt:WPTGridView ID="gvHoliday" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowPaging="true" PageSize="10"
            OnRowDataBound="gvHoliday_RowDataBound" OnRowCommand="gvHoliday_RowCommand" OnRowDeleting="gvHoliday_OnRowDeleting"
            OnPageIndexChanging="gvHoliday_PageIndexChanging">
            <Columns>
                <asp:CommandField ShowSelectButton="true" />
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:ImageButton ID="linkbtnDelete" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Delete" CommandName="Delete" CommandArgument='<%# Eval("ID") %>' />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Remarks" HeaderText="Remarks" />
                <asp:BoundField DataField="HolidayDate" HeaderText="Date" DataFormatString="{0:d}" />
            </Columns>
        </wpt:WPTGridView>
    </asp:View>
    <asp:View ID="ViewSpecialDays" runat="server">
        <table>
            <tr>
                <td>Date</td>
                <td><asp:TextBox ID="txtSpecialDay" runat="server" /></td>
            </tr>
            <tr>
                <td>Remarks</td>
                <td><asp:TextBox ID="txtSpecialDayRemarks" runat="server" /></td>
            </tr>
        </table>
        <uc1:SetPointSettings ID="SetPoints3" runat="server" />
        <asp:Button ID="btnAddSpecialDay" runat="server" Text="Add" OnClick="btnAddSpecialDay_Click" />
        <wpt:WPTGridView ID="gvSpecialDay" runat="server" AutoGenerateColumns="false" DataKeyNames="ProfileID" AllowPaging="true" PageSize="10"
            OnRowDataBound="gvSpecialDay_RowDataBound" OnRowCommand="gvSpecialDay_RowCommand" OnRowDeleting="gvSpecialDay_OnRowDeleting"
            OnSelectedIndexChanged="gvSpecialDay_SelectedIndexChanged" OnPageIndexChanging="gvSpecialDay_PageIndexChanging">
            <Columns>
                <asp:CommandField ShowSelectButton="true" />
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:ImageButton ID="linkbtnDelete" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Delete" CommandName="Delete" CommandArgument='<%# Eval("ProfileID") %>' />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="ProfileName" HeaderText="Remarks" />
                <asp:BoundField DataField="SpecialDay" HeaderText="Date" DataFormatString="{0:d}" />
            </Columns>
        </wpt:WPTGridView>
    </asp:View>
</asp:MultiView>

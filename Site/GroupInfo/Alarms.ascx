<%@ Control Language="C#" Inherits="GroupInfo_Alarms" %>
<%@ Register Src="~/Common/WPT_NodeGroupList.ascx" TagName="WPT_NodeGroupList" TagPrefix="uc1" %>
<%@ Register Src="~/WPT_DisplayMessage.ascx" TagName="WPT_DisplayMessage" TagPrefix="uc1" %>
<table>
    <tr>
        <td><asp:Label ID="lblGroupName" runat="server" Text="Node Group" /></td>
        <td><uc1:WPT_NodeGroupList ID="WPT_NodeGroupList1" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="Label1" runat="server" Text="Alarm Type" /></td>
        <td><asp:DropDownList ID="ddlAlarmType" runat="server" DataSourceID="sqldsAlarmType" DataTextField="AlarmTypeName" DataValueField="AlarmTypeID" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="Label11" runat="server" Text="User Group" /></td>
        <td>
            <asp:DropDownList ID="ddlUserGroup" runat="server" DataSourceID="sqldsUserGroup" DataTextField="UserGroupName" DataValueField="UserGroupID" AppendDataBoundItems="true">
                <asp:ListItem Value="">Select</asp:ListItem>
            </asp:DropDownList>
        </td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
            <asp:HiddenField ID="hdnAlarmID" runat="server" Value="0" />
        </td>
    </tr>
</table>
<uc1:WPT_DisplayMessage ID="objWPT_DisplayMessage" runat="server" />
<asp:GridView ID="gvAlarmDetails" runat="server" AutoGenerateColumns="false" DataSourceID="sqldsAlarmDetails" DataKeyNames="ID,NodeGroupID,AlarmTypeID,UserGroupID"
    OnSelectedIndexChanged="gvAlarmDetails_SelectedIndexChanged" OnRowDataBound="gvAlarmDetails_RowDataBound" OnRowCommand="gvAlarmDetails_RowCommand">
    <Columns>
        <asp:CommandField ShowSelectButton="true" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:ImageButton ID="btnDelete" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Delete" CommandName="DeleteAlarmGroup" CommandArgument='<%# Eval("ID") %>' />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="NodeGroupName" HeaderText="Node Group" />
        <asp:BoundField DataField="AlarmTypeName" HeaderText="Alarm Type" />
        <asp:BoundField DataField="UserGroupName" HeaderText="User Group" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="sqldsAlarmType" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT AlarmTypeID, AlarmTypeName FROM WPT_AlarmTypes ORDER BY AlarmTypeID" />
<asp:SqlDataSource ID="sqldsUserGroup" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT UserGroupID, UserGroupName FROM WPT_UserGroups ORDER BY UserGroupName" />
<asp:SqlDataSource ID="sqldsAlarmDetails" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT ag.ID, ag.NodeGroupID, ag.AlarmTypeID, ag.UserGroupID, IFNULL(g.NodeGroupName, 'All') AS NodeGroupName, t.AlarmTypeName, u.UserGroupName FROM WPT_AlarmGroup ag LEFT JOIN WPT_NodeGroup g ON g.NodeGroupID = ag.NodeGroupID LEFT JOIN WPT_AlarmTypes t ON t.AlarmTypeID = ag.AlarmTypeID LEFT JOIN WPT_UserGroups u ON u.UserGroupID = ag.UserGroupID ORDER BY ag.ID" />

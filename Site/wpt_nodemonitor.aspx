<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="TreeViewPage" Title="Node Monitor" %>
<%@ Register Src="~/NodeMonitorTab/WPT_Report.ascx" TagName="WPT_Report" TagPrefix="uc4" %>
<%@ Register Src="~/GroupInfo/ChangeSetPoint.ascx" TagName="ChangeSetPoint" TagPrefix="uc3" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="Panel1" runat="server">
        <table>
            <tr>
                <td valign="top">
                    <asp:TextBox ID="txtSearch" runat="server" />
                    <asp:ImageButton ID="imgbtnSearch" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Search" OnClick="imgbtnSearch_Click" />
                    <br />
                    <asp:Label ID="lblGroupStructure" runat="server" Text="Group Structure" />
                    <asp:Panel ID="panelTreeview" runat="server">
                        <asp:TreeView ID="TreeView1" runat="server" OnSelectedNodeChanged="TreeView1_SelectedNodeChanged" />
                    </asp:Panel>
                    <asp:HiddenField ID="hdnGroupType" runat="server" Value="GROUP" />
                    <asp:HiddenField ID="hdnGroupName" runat="server" Value="ALL" />
                    <asp:HiddenField ID="hdnGroupValue" runat="server" Value="0" />
                    <asp:HiddenField ID="hdnTreeViewChange" runat="server" />
                </td>
                <td valign="top">
                    <asp:Menu ID="Menu3" runat="server" Orientation="Horizontal" OnMenuItemClick="Menu3_MenuItemClick">
                        <Items>
                            <asp:MenuItem Text="Dashboard" Value="0" />
                            <asp:MenuItem Text="Change Setpoint" Value="1" />
                            <asp:MenuItem Text="Reports" Value="2" />
                            <asp:MenuItem Text="Repeater Health" Value="3" />
                            <asp:MenuItem Text="Search" Value="4" />
                        </Items>
                    </asp:Menu>
                    <asp:MultiView ID="MultiView1" runat="server">
                        <asp:View ID="Dashboard" runat="server"></asp:View>
                        <asp:View ID="ChangeSetpoint" runat="server"><uc3:ChangeSetPoint ID="ChangeSetPoint1" runat="server" /></asp:View>
                        <asp:View ID="Reports" runat="server"><uc4:WPT_Report ID="WPT_Report1" runat="server" /></asp:View>
                        <asp:View ID="RepeaterHealth" runat="server"></asp:View>
                        <asp:View ID="View1" runat="server"></asp:View>
                    </asp:MultiView>
                </td>
            </tr>
        </table>
    </asp:Panel>
</asp:Content>

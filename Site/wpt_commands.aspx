<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="WPTCommands" Title="Commands" %>
<%@ Register Src="~/Commands/SetpointLimits.ascx" TagName="SetpointLimits" TagPrefix="uc1" %>
<%@ Register Src="~/Commands/AutoCalibration.ascx" TagName="AutoCalibration" TagPrefix="uc1" %>
<%@ Register Src="~/Commands/ArchiveDatabase.ascx" TagName="ArchiveDatabase" TagPrefix="uc1" %>
<%@ Register Src="~/WPT_RptCmdDetails.ascx" TagName="WPT_RptCmdDetails" TagPrefix="uc1" %>
<%@ Register Src="~/Commands/PGandESettings.ascx" TagName="PGandESettings" TagPrefix="uc1" %>
<%@ Register Src="~/Commands/RawDataQuery.ascx" TagName="RawDataQuery" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="Panel1" runat="server">
        <asp:Menu ID="menuCommand" runat="server" Orientation="Horizontal" OnMenuItemClick="menuCommand_MenuItemClick">
            <Items>
                <asp:MenuItem Text="Keypad Lock" Value="0" />
                <asp:MenuItem Text="Setpoint Limits" Value="1" />
                <asp:MenuItem Text="Auto Calibration" Value="2" />
                <asp:MenuItem Text="Backup Database" Value="3" />
                <asp:MenuItem Text="Node Battery Archive" Value="4" />
                <asp:MenuItem Text="Command Details" Value="5" />
                <asp:MenuItem Text="Demand Response Settings" Value="6" />
                <asp:MenuItem Text="Raw Data Query" Value="7" />
            </Items>
        </asp:Menu>
        <asp:MultiView ID="MultiView1" runat="server">
            <asp:View ID="View1" runat="server"></asp:View>
            <asp:View ID="View3" runat="server">
                <uc1:SetpointLimits ID="SetpointLimits1" runat="server" />
            </asp:View>
            <asp:View ID="View4" runat="server">
                <uc1:AutoCalibration ID="AutoCalibration1" runat="server" />
            </asp:View>
            <asp:View ID="View5" runat="server">
                <uc1:ArchiveDatabase ID="ArchiveDatabase1" runat="server" />
            </asp:View>
            <asp:View ID="View7" runat="server"></asp:View>
            <asp:View ID="View2" runat="server">
                <uc1:WPT_RptCmdDetails ID="WPT_RptCmdDetails1" runat="server" />
            </asp:View>
            <asp:View ID="View6" runat="server">
                <uc1:PGandESettings ID="PGandESettings1" runat="server" />
            </asp:View>
            <asp:View ID="View8" runat="server">
                <uc1:RawDataQuery ID="RawDataQuery1" runat="server" />
            </asp:View>
        </asp:MultiView>
    </asp:Panel>
</asp:Content>

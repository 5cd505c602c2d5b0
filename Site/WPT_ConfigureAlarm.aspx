<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="WPT_ConfigureAlarm" Title="WPT" %>
<%@ Register Src="~/GroupInfo/Alarms.ascx" TagName="Alarms" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Menu ID="menuAlarm" runat="server" Orientation="Horizontal" OnMenuItemClick="menuAlarm_MenuItemClick">
        <Items>
            <asp:MenuItem Text="Alarm Groups" Value="0" />
        </Items>
    </asp:Menu>
    <asp:MultiView ID="MultiView1" runat="server">
        <asp:View ID="viewAlarms" runat="server">
            <uc1:Alarms ID="Alarms1" runat="server" />
        </asp:View>
    </asp:MultiView>
</asp:Content>

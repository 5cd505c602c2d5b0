<%@ Control Language="C#" Inherits="WPT_DisplayMessage" %>
<asp:Panel ID="panelMessageDisplay" runat="server" Visible="false">
    <asp:Label ID="lblMessage" runat="server" />
</asp:Panel>

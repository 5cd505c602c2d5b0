<%@ Control Language="C#" Inherits="Commands_ArchiveDatabase" %>
<%@ Register Src="~/WPT_DisplayMessage.ascx" TagName="WPT_DisplayMessage" TagPrefix="uc1" %>
<asp:Button ID="btnBackupDatabase" runat="server" Text="Backup Database" OnClick="btnBackupDatabase_Click" />
<br />
<asp:Label ID="lblBackupPath" runat="server" Visible="false" />
<uc1:WPT_DisplayMessage ID="objWPT_DisplayMessage" runat="server" />

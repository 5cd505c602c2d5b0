<%@ Control Language="C#" Inherits="Commands_RawDataQuery" %>
<%@ Register Src="~/WPT_DisplayMessage.ascx" TagName="WPT_DisplayMessage" TagPrefix="uc1" %>
<asp:Button ID="btnGetRawData" runat="server" Text="Get Raw Data" OnClick="btnGetRawData_Click" />
<br />
<asp:Label ID="lblRawdataResultPath" runat="server" Visible="false" />
<asp:HyperLink ID="hLink" runat="server" Visible="false" />
<uc1:WPT_DisplayMessage ID="objWPT_DisplayMessage" runat="server" />

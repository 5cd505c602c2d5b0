<%@ Page Language="C#" MasterPageFile="~/Site.master" Title="Setup" %>
<%@ Register Src="~/SetUpTab/NetworkSettings.ascx" TagName="NetworkSettings" TagPrefix="uc1" %>
<%@ Register Src="~/WPT_RptNetworkDetails.ascx" TagName="WPT_RptNetworkDetails" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:NetworkSettings ID="NetworkSettings1" runat="server" />
    <uc1:WPT_RptNetworkDetails ID="WPT_RptNetworkDetails1" runat="server" />
</asp:Content>

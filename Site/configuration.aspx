<%@ Page Language="C#" MasterPageFile="~/Site.master" Title="Configuration" %>
<%@ Register Src="~/Configuration/Repeater.ascx" TagName="Repeater" TagPrefix="uc1" %>
<%@ Register Src="~/Configuration/NodeGroup.ascx" TagName="NodeGroup" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:Repeater ID="Repeater1" runat="server" />
    <hr />
    <uc1:NodeGroup ID="NodeGroup1" runat="server" />
</asp:Content>

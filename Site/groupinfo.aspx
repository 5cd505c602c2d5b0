<%@ Page Language="C#" MasterPageFile="~/Site.master" Title="Group Info" %>
<%@ Register Src="~/GroupInfo/Scheduler.ascx" TagName="Scheduler" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:Scheduler ID="Scheduler1" runat="server" />
</asp:Content>

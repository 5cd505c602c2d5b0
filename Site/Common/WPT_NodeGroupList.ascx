<%@ Control Language="C#" Inherits="Common_WPT_NodeGroupList" %>
<asp:DropDownList ID="ddlNodeGroup" runat="server" DataSourceID="sqldsNodeGroup" DataTextField="NodeGroupName" DataValueField="NodeGroupID"
    AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlNodeGroup_SelectedIndexChanged">
    <asp:ListItem Value="0">All</asp:ListItem>
</asp:DropDownList>
<asp:SqlDataSource ID="sqldsNodeGroup" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT NodeGroupID, NodeGroupName FROM WPT_NodeGroup ORDER BY NodeGroupName" />

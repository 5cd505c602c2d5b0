<%@ Control Language="C#" Inherits="Commands_CommandSettings" %>
<asp:RadioButton ID="rbNode" runat="server" GroupName="NodeOrGroup" Text="Node" Checked="true" AutoPostBack="true" OnCheckedChanged="rbNode_CheckedChanged" />
<asp:RadioButton ID="rbNodeGroup" runat="server" GroupName="NodeOrGroup" Text="Node Group" AutoPostBack="true" OnCheckedChanged="rbNodeGroup_CheckedChanged" />
<asp:Panel ID="panelNode" runat="server">
    <asp:Label ID="lblNodeOrNodegroup" runat="server" Text="Node" />
    <asp:DropDownList ID="ddlNode" runat="server" DataSourceID="SqlDataSourceNode" DataValueField="ID" DataTextField="NodeText" />
    <asp:DropDownList ID="ddlNodeGroup" runat="server" Visible="false" DataSourceID="SqlDataSourceNodeGroup" DataValueField="NodeGroupID" DataTextField="NodeGroupName" />
    <asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnGo_Click" />
</asp:Panel>
<asp:SqlDataSource ID="SqlDataSourceNode" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT ID, CONCAT(LPAD(HEX(ID), 4, '0'), ' - ', NodeName) AS NodeText FROM WPT_Nodes ORDER BY ID" />
<asp:SqlDataSource ID="SqlDataSourceNodeGroup" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT NodeGroupID, NodeGroupName FROM WPT_NodeGroup ORDER BY NodeGroupID" />

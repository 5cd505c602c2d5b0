<%@ Control Language="C#" Inherits="Configuration_NodeGroup" %>
<%@ Register Src="~/WPT_DisplayMessage.ascx" TagName="WPT_DisplayMessage" TagPrefix="uc1" %>
<asp:Label ID="Label1" runat="server" Text="Node Groups" Font-Bold="true" />
<asp:HiddenField ID="hdnNodeGroupID" runat="server" />
<table>
    <tr>
        <td><asp:Label ID="lblNodeGroupName" runat="server" Text="Group Name" /></td>
        <td><asp:TextBox ID="txtGroupName" runat="server" MaxLength="100" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblDescription" runat="server" Text="Description" /></td>
        <td><asp:TextBox ID="txtDescription" runat="server" MaxLength="255" /></td>
    </tr>
</table>
<table>
    <tr>
        <td>
            <asp:Label ID="Label3" runat="server" Text="Available Nodes" /><br />
            <asp:ListBox ID="lstAvailableNodes" runat="server" SelectionMode="Multiple" Rows="8" DataSourceID="SqlDataSource1" DataTextField="NodeName" DataValueField="ID" />
        </td>
        <td>
            <asp:ImageButton ID="imgbtnSelect" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Select &gt;" OnClick="imgbtnSelect_Click" /><br />
            <asp:ImageButton ID="imgbtnUnselect" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="&lt; Remove" OnClick="imgbtnUnselect_Click" />
        </td>
        <td>
            <asp:Label ID="Label4" runat="server" Text="Selected Nodes" /><br />
            <asp:ListBox ID="lstSelectedNodes" runat="server" SelectionMode="Multiple" Rows="8" DataSourceID="sqlDSSelectedNodes" DataTextField="NodeName" DataValueField="ID" />
        </td>
    </tr>
</table>
<asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
<uc1:WPT_DisplayMessage ID="objWPT_DisplayMessage" runat="server" />
<asp:GridView ID="gvNodeGroup" runat="server" AutoGenerateColumns="false" DataSourceID="SqlDataSource2" DataKeyNames="Node Group ID"
    OnSelectedIndexChanged="gvNodeGroup_OnSelectedIndexChanged" OnRowDataBound="gvNodes_RowDataBound" OnRowCommand="gvNodes_RowCommand">
    <Columns>
        <asp:CommandField ShowSelectButton="true" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:ImageButton ID="btnDelete" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Delete" CommandName="DeleteNode" CommandArgument='<%# Eval("[Node Group ID]") %>' />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="Node Group ID" HeaderText="Node Group ID" />
        <asp:BoundField DataField="Name" HeaderText="Name" />
        <asp:BoundField DataField="Description" HeaderText="Description" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT ID, NodeName FROM WPT_Nodes WHERE ID NOT IN (SELECT NodeID FROM WPT_NodeGroupDetails) ORDER BY ID" />
<asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT NodeGroupID AS `Node Group ID`, NodeGroupName AS Name, Description FROM WPT_NodeGroup ORDER BY NodeGroupID" />
<asp:SqlDataSource ID="sqlDSSelectedNodes" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT ID, NodeName FROM WPT_Nodes WHERE (ID IN (SELECT NodeID FROM WPT_NodeGroupDetails WHERE NodeGroupID=0))" />

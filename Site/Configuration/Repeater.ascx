<%@ Control Language="C#" Inherits="Configuration_Repeater" %>
<%@ Register Src="~/WPT_DisplayMessage.ascx" TagName="WPT_DisplayMessage" TagPrefix="uc1" %>
<asp:Label ID="Label5" runat="server" Text="Nodes" Font-Bold="true" />
<table>
    <tr>
        <td><asp:Label ID="Label1" runat="server" Text="Node ID (hex)" /></td>
        <td><asp:TextBox ID="txtNodeID" runat="server" MaxLength="4" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="Label2" runat="server" Text="Node Name" /></td>
        <td>
            <asp:TextBox ID="txtNodeName" runat="server" MaxLength="100" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtNodeName" ErrorMessage="Node Name is required." Display="Dynamic" ValidationGroup="Node" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="Label4" runat="server" Text="Location" /></td>
        <td><asp:TextBox ID="txtLocation" runat="server" MaxLength="100" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="Label6" runat="server" Text="BACnet ID" /></td>
        <td>
            <asp:TextBox ID="txtBacnetID" runat="server" MaxLength="20" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtBacnetID" ErrorMessage="BACnet ID is required." Display="Dynamic" ValidationGroup="Node" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="Label7" runat="server" Text="Offset Value" /></td>
        <td>
            <asp:TextBox ID="txtOffsetValue" runat="server" Text="0" />
            <asp:Label ID="Label3" runat="server" Text="(whole degrees)" />
        </td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:Button ID="btnAdd" runat="server" Text="Add" ValidationGroup="Node" OnClick="btnAdd_Click" />
            <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
        </td>
    </tr>
</table>
<uc1:WPT_DisplayMessage ID="objWPT_DisplayMessage" runat="server" />
<asp:GridView ID="gvNodes" runat="server" AutoGenerateColumns="false" DataSourceID="SqlDataSource1" DataKeyNames="NodeID"
    OnRowDataBound="gvNodes_RowDataBound" OnRowCommand="gvNodes_RowCommand" OnSelectedIndexChanged="gvNodes_SelectedIndexChanged">
    <Columns>
        <asp:CommandField ShowSelectButton="true" />
        <asp:TemplateField HeaderText="Node ID">
            <ItemTemplate>
                <asp:Label ID="lblNodeID" runat="server" Text='<%# String.Format("{0:X4}", Eval("NodeID")) %>' />
                <asp:ImageButton ID="btnDelete" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Delete" CausesValidation="false" CommandName="DeleteNode" CommandArgument='<%# Eval("NodeID") %>' />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="NodeID" HeaderText="Decimal ID" />
        <asp:BoundField DataField="Unit" HeaderText="Unit" />
        <asp:BoundField DataField="NodeName" HeaderText="Node Name" />
        <asp:BoundField DataField="Location" HeaderText="Location" />
        <asp:BoundField DataField="BacnetID" HeaderText="BACnet ID" />
        <asp:BoundField DataField="OffsetValue" HeaderText="OffsetValue" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:WPTConnectionString %>" ProviderName="<%$ ConnectionStrings:WPTConnectionString.ProviderName %>"
    SelectCommand="SELECT ID AS NodeID, Unit, NodeName, Location, BacnetID, OffsetValue FROM WPT_Nodes ORDER BY ID" />

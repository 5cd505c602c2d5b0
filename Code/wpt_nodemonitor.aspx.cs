/*
 * Code-behind for a page that shows node groups and their nodes in a tree beside a menu-driven
 * MultiView of tabs. On first load the tree is filled from two database result sets, with each
 * group as a root and its nodes as children. Selecting a tree node or running a search writes the
 * current choice into hidden fields: whether it is a group or a node, its id, its display text and
 * a change flag. The menu switches the active view and hides the tree and search box for one view
 * index.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

/// <summary>
/// Implementing IRequiresSessionState gives the page read-write session access.
/// </summary>
public class TreeViewPage : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label lblGroupStructure;
    protected Menu Menu3;
    protected TextBox txtSearch;
    protected ImageButton imgbtnSearch;
    protected TreeView TreeView1;
    protected Panel panelTreeview;
    /// <summary>
    /// These hidden fields hold the current choice: GROUP or NODE, its value and text, plus a YES
    /// flag showing it changed. Both the tree handler and the search write them.
    /// </summary>
    protected HiddenField hdnGroupType;
    protected HiddenField hdnGroupName;
    protected HiddenField hdnGroupValue;
    protected HiddenField hdnTreeViewChange;
    protected GroupInfo_NodeMonitor NodeMonitor1;
    protected View Dashboard;
    protected GroupInfo_ChangeSetPoint ChangeSetPoint1;
    protected View ChangeSetpoint;
    protected NodeMonitorTab_WPT_Report WPT_Report1;
    protected View Reports;
    protected GroupInfo_NetworkMonitor NetworkMonitor1;
    protected View RepeaterHealth;
    protected NodeMonitorTab_Search Search1;
    protected View View1;
    protected MultiView MultiView1;
    protected Panel Panel1;

    DBComponents objDBComponents = new DBComponents();

    protected void Page_Load(object sender, EventArgs e)
    {
        // If the master page has no Menu1 control, marking its first item is skipped.
        Menu objMenu = (Menu)Master.FindControl("Menu1");
        if (objMenu != null)
        {
            objMenu.Items[0].Selected = true;

        }

        // The TreeView keeps its built nodes across postbacks, so filling it again would add each
        // group a second time.
        if (!IsPostBack)
        {

            Menu3.Items[0].Selected = true;
            MultiView1.ActiveViewIndex = 0;
            // Mono raises SelectedNodeChanged when populateTreeview selects the first node; the page starts with the all-groups selection.
            TreeView1.SelectedNodeChanged -= TreeView1_SelectedNodeChanged;
            populateTreeview();
            TreeView1.SelectedNodeChanged += TreeView1_SelectedNodeChanged;
        }
    }

    protected void Menu3_MenuItemClick(Object sender, MenuEventArgs e)
    {
        // Each menu item's Value holds a view index, and a non-numeric value makes int.Parse
        // throw.
        MultiView1.ActiveViewIndex = int.Parse(e.Item.Value);

        // Only view index 2 hides the tree, its label, panel and search controls; any other index
        // shows them again.
        if (MultiView1.ActiveViewIndex == 2)
        {
            TreeView1.Visible = false;
            lblGroupStructure.Visible = false;
            panelTreeview.Visible = false;
            txtSearch.Visible = false;
            imgbtnSearch.Visible = false;
        }
        else
        {
            TreeView1.Visible = true;
            lblGroupStructure.Visible = true;
            panelTreeview.Visible = true;
            txtSearch.Visible = true;
            imgbtnSearch.Visible = true;
        }
    }

    private void populateTreeview()
    {
        DataSet objNodeGroup = objDBComponents.GetNodeGroup();
        DataSet objNodeGroupDetails = objDBComponents.GetNodeGroupDetails();

        foreach (DataRow drNodeGroup in objNodeGroup.Tables[0].Rows)
        {
            TreeNode objParentNode = new TreeNode();
            objParentNode.Text = drNodeGroup["NodeGroupName"].ToString();
            objParentNode.Value = drNodeGroup["NodeGroupID"].ToString();
            objParentNode.SelectAction = TreeNodeSelectAction.SelectExpand;

            // The same DefaultView is reused for every group, and its RowFilter is replaced on
            // each pass, so only that group's detail rows are enumerated.
            DataView objDV = objNodeGroupDetails.Tables[0].DefaultView;
            objDV.RowFilter = string.Format("NodeGroupID={0}", drNodeGroup["NodeGroupID"].ToString());

            foreach (DataRowView drDataView in objDV)
            {
                TreeNode objChildNode = new TreeNode();
                // The id is shown as four-digit uppercase hex, so NodeName Pump with NodeID 255
                // reads "Pump - (00FF)". The node's Value keeps the decimal id.
                objChildNode.Text = drDataView["NodeName"].ToString() + " - (" + string.Format("{0:X4}", int.Parse(drDataView["NodeID"].ToString())) + ")";
                objChildNode.Value = drDataView["NodeID"].ToString();
                objChildNode.PopulateOnDemand = true;
                objChildNode.SelectAction = TreeNodeSelectAction.SelectExpand;

                objParentNode.ChildNodes.Add(objChildNode);

            }
            TreeView1.Nodes.Add(objParentNode);
        }
        // This needs at least one group row; the first root starts selected.
        TreeView1.Nodes[0].Selected = true;
    }

    protected void TreeView1_SelectedNodeChanged(object sender, EventArgs e)
    {
        // The tree's roots are the groups, sent on as a group even when empty; any other node is a single node.
        if (TreeView1.SelectedNode.Depth == 0)
        {
            hdnGroupType.Value = "GROUP";
        }
        else
        {
            hdnGroupType.Value = "NODE";
        }

        hdnGroupValue.Value = TreeView1.SelectedValue;
        hdnGroupName.Value = TreeView1.SelectedNode.Text;
        hdnTreeViewChange.Value = "YES";
    }

    protected void imgbtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        Menu3.Items[0].Selected = true;
        MultiView1.ActiveViewIndex = 0;
        TreeView1.Nodes[0].Selected = true;
        WPT_Common objwptcommon = new WPT_Common();
        int nodeid = 0;
        string Name = "";

        // Searches the nodes of every group in the tree, and stops at the first match.
        foreach (TreeNode objgroupNode in TreeView1.Nodes)
        for (int i = 0; i < objgroupNode.ChildNodes.Count && nodeid == 0; i++)
        {
            TreeNode objchildNode = objgroupNode.ChildNodes[i];

            // A node matches if its Value equals the search text passed through ParseHextoString,
            // or if its text contains the search text, ignoring case. The single | evaluates both
            // sides.
            if (objchildNode.Value == objwptcommon.ParseHextoString(txtSearch.Text) | objchildNode.Text.ToUpper().Contains(txtSearch.Text.ToUpper()))
            {

                objchildNode.Selected = true;
                // Once nodeid is nonzero, the inner loop condition ends the scan for every
                // remaining group, since break leaves only the inner loop.
                int.TryParse(objchildNode.Value, out nodeid);
                Name = objchildNode.Text;
                if (Name.Length > 8)
                {
                    Name = Name.Substring(1, Name.Length - 9);
                }
                break;

            }
            else if (objchildNode.Text.ToUpper().Contains(txtSearch.Text.ToUpper()))
            {
                objchildNode.Selected = true;
                GetDataView("", objchildNode.Text);

                break;

            }
        }

        // A nonzero match is published as a single node, named by the selected child's text.
        // Otherwise an alert is registered, and the choice falls back to group 0, named ALL.
        if (nodeid != 0)
        {
            hdnGroupValue.Value = nodeid.ToString();
            hdnGroupName.Value = TreeView1.SelectedNode.Text;
            hdnGroupType.Value = "NODE";
            hdnTreeViewChange.Value = "YES";
        }
        else
        {
            ScriptManager.RegisterClientScriptBlock(this, typeof(System.Web.UI.Page), "alert", "javascript: alert('No matching Data Found')", true);
            hdnGroupValue.Value = "0";
            hdnGroupName.Value = "ALL";
            hdnTreeViewChange.Value = "YES";
            hdnGroupType.Value = "GROUP";
        }
    }

    private DataView GetDataView(string strNodeID, string strNodeName)
    {

        DataSet dsNodeDetails = objDBComponents.GetGridViewData();
        DataView dvNodeDetails = dsNodeDetails.Tables[0].DefaultView;

        // An empty or "0" id skips the id filter and goes straight to the name search.
        if (strNodeID != "" && strNodeID != "0")
        {
            dvNodeDetails.RowFilter = string.Format("NodeID={0}", strNodeID);
            if (dvNodeDetails.Count > 0)
            {
                return dvNodeDetails;
            }

        }
        dvNodeDetails = dsNodeDetails.Tables[0].DefaultView;
        // Single quotes are doubled for the filter expression, so O'Neil becomes '%O''Neil%'. A
        // null name gives '%%', which matches any non-null NodeName.
        dvNodeDetails.RowFilter = string.Format("NodeName  like '%{0}%'", (strNodeName ?? "").Replace("'", "''"));

        if (dvNodeDetails.Count > 0)
        {
            return dvNodeDetails;
        }

        // Both paths return the same view, which may hold no rows.
        return dvNodeDetails;
    }

}

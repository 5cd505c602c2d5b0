namespace Tests;

/// <summary>Node monitor page (wpt_nodemonitor.aspx, TreeViewPage).</summary>
public class NodeMonitorTests
{
    [Fact]
    public async Task TreeListsGroupWithItsNodesInHex()
    {
        WebClient.Exec("DELETE FROM WPT_NodeGroupDetails WHERE NodeGroupID = 901 OR NodeID = 255");
        WebClient.Exec("DELETE FROM WPT_NodeGroup WHERE NodeGroupID = 901");
        WebClient.Exec("DELETE FROM WPT_Nodes WHERE ID = 255");
        WebClient.Exec("INSERT INTO WPT_NodeGroup (NodeGroupID, NodeGroupName) VALUES (901, 'Tree Group')");
        WebClient.Exec("INSERT INTO WPT_Nodes (ID, NodeName) VALUES (255, 'Pump')");
        WebClient.Exec("INSERT INTO WPT_NodeGroupDetails (NodeGroupID, NodeID) VALUES (901, 255)");

        using var web = new WebClient();
        var html = await web.Get("wpt_nodemonitor.aspx");

        Assert.Contains(">Tree Group<", html);
        Assert.Contains(">Pump - (00FF)<", html);
    }
}

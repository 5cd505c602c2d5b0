/*
 * Exercises the node monitor's tree, its search, the Change Setpoint view and the alarm details
 * popup. Seed gives a test a group of two nodes with readings, after removing earlier rows for
 * nodes 4097..4351 and groups 310..319. Select finds a tree node's post-back link in the page and
 * replays it. Commands reads back queued back-channel commands as node:type:value strings, and
 * Alert pulls the text of the page's first alert call. Node ids are stored as decimal and shown as
 * four-digit hex, so 4097 appears as 1001.
 */
using System.Net;
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>Node monitor page (wpt_nodemonitor.aspx, TreeViewPage), its Change Setpoint view and the alarm details popup.</summary>
public class NodeMonitorTests
{
    /// <summary>
    /// Full post-back name of the node monitor's top menu. Value 1 shows the tree beside the
    /// selection's labels and set-point controls; value 2 hides the tree and the search box.
    /// </summary>
    const string Menu = "ctl00$ContentPlaceHolder1$Menu3";
    /// <summary>
    /// SQL condition for the node ids this class owns, 4097..4351, which are 0x1001..0x10FF.
    /// </summary>
    const string Range = "BETWEEN 4097 AND 4351";

    [Fact]
    public async Task TreeListsGroupWithItsNodesInHex()
    {
        // Membership rows go first, then the group and the node, so no link is left pointing at a
        // deleted row.
        WebClient.Exec("DELETE FROM WPT_NodeGroupDetails WHERE NodeGroupID = 901 OR NodeID = 255");
        WebClient.Exec("DELETE FROM WPT_NodeGroup WHERE NodeGroupID = 901");
        WebClient.Exec("DELETE FROM WPT_Nodes WHERE ID = 255");
        WebClient.Exec("INSERT INTO WPT_NodeGroup (NodeGroupID, NodeGroupName) VALUES (901, 'Tree Group')");
        WebClient.Exec("INSERT INTO WPT_Nodes (ID, NodeName) VALUES (255, 'Pump')");
        WebClient.Exec("INSERT INTO WPT_NodeGroupDetails (NodeGroupID, NodeID) VALUES (901, 255)");

        using var web = new WebClient();
        var html = await web.Get("wpt_nodemonitor.aspx");

        Assert.Contains(">Tree Group<", html);
        // Node 255 shows after its name as 00FF, padded to four hex digits.
        Assert.Contains(">Pump - (00FF)<", html);
    }

    /// <summary>Group 310 "Set Group" with nodes 1001 (set point 70, zone 71.5) and 1002 (set point 60).</summary>
    static void Seed()
    {
        // Rows that refer to nodes are deleted before the nodes, and groups after their links. The
        // hour-old reading for 4097 lets the tests check that the page shows the newest reading.
        WebClient.Exec($"DELETE FROM WPT_BackChannelCommands WHERE NodeID {Range}");
        WebClient.Exec($"DELETE FROM WPT_NodeData WHERE NodeID {Range}");
        WebClient.Exec($"DELETE FROM WPT_Alarms WHERE NodeID {Range}");
        WebClient.Exec($"DELETE FROM WPT_NodeGroupDetails WHERE NodeID {Range} OR NodeGroupID BETWEEN 310 AND 319");
        WebClient.Exec("DELETE FROM WPT_NodeGroup WHERE NodeGroupID BETWEEN 310 AND 319");
        WebClient.Exec($"DELETE FROM WPT_Nodes WHERE ID {Range}");
        WebClient.Exec("INSERT INTO WPT_NodeGroup (NodeGroupID, NodeGroupName) VALUES (310, 'Set Group')");
        WebClient.Exec("INSERT INTO WPT_Nodes (ID, NodeName, Location) VALUES (4097, 'Lab East', 'Floor 2'), (4098, 'Lab West', 'Floor 2')");
        WebClient.Exec("INSERT INTO WPT_NodeGroupDetails (NodeGroupID, NodeID) VALUES (310, 4097), (310, 4098)");
        WebClient.Exec("INSERT INTO WPT_NodeData (NodeID, AmbientTemp, SetTemp, CreatedTime) VALUES " +
            "(4097, 65, 66, NOW() - INTERVAL 1 HOUR), (4097, 71.5, 70, NOW()), (4098, 61, 60, NOW())");
    }

    /// <summary>
    /// Ordered by ID, so the strings follow the order in which the commands were queued.
    /// </summary>
    static string[] Commands() => WebClient.Query($"SELECT NodeID, CommandTypeID, Value1 FROM WPT_BackChannelCommands WHERE NodeID {Range} ORDER BY ID")
        .Rows.Cast<System.Data.DataRow>().Select(r => $"{r[0]}:{r[1]}:{r[2]}").ToArray();

    /// <summary>Clicks the tree node whose text is <paramref name="text"/>, with the argument its link posts.</summary>
    static Task<string> Select(WebClient web, string text)
    {
        // Matches on the decoded HTML and captures the tree's post-back target and the argument of
        // the link whose text equals the given text exactly.
        var m = Regex.Match(WebUtility.HtmlDecode(web.Html), @"__doPostBack\('([^']*TreeView1)','([^']*)'\)""[^>]*>" + Regex.Escape(text) + "</a>");
        Assert.True(m.Success, "no tree node " + text);
        return web.PostBack(m.Groups[1].Value, m.Groups[2].Value);
    }

    /// <summary>
    /// Returns an empty string when the page has no alert call, since a failed match yields an
    /// empty group value.
    /// </summary>
    static string Alert(WebClient web) => Regex.Match(web.Html, @"alert\('([^']*)'\)").Groups[1].Value;

    [Fact]
    public async Task SelectingNodeOrGroupSetsHiddenFieldsAndMenuSwitchesViews()
    {
        Seed();
        WebClient.Exec("INSERT INTO WPT_NodeGroup (NodeGroupID, NodeGroupName) VALUES (311, 'Empty Group')");
        using var web = new WebClient();
        await web.Get("wpt_nodemonitor.aspx");
        // Before any selection, the hidden fields describe all groups with value 0.
        Assert.Equal(("GROUP", "ALL", "0"), (web.Value("hdnGroupType"), web.Value("hdnGroupName"), web.Value("hdnGroupValue")));

        // Picking a node sets the type to NODE and the value to its decimal id, and flags that the
        // tree changed.
        await Select(web, "Lab East - (1001)");
        Assert.Equal(("NODE", "Lab East - (1001)", "4097", "YES"),
            (web.Value("hdnGroupType"), web.Value("hdnGroupName"), web.Value("hdnGroupValue"), web.Value("hdnTreeViewChange")));
        // A group with no nodes can still be selected, and its id becomes the value.
        await Select(web, "Empty Group");
        Assert.Equal(("GROUP", "311"), (web.Value("hdnGroupType"), web.Value("hdnGroupValue")));
        await Select(web, "Set Group");
        Assert.Equal(("GROUP", "Set Group", "310"), (web.Value("hdnGroupType"), web.Value("hdnGroupName"), web.Value("hdnGroupValue")));

        await web.PostBack(Menu, "2");
        // Menu view 2 drops the tree and the search box from the page. Going back to view 1
        // restores them with the earlier selection still shown.
        Assert.DoesNotContain("TreeView1", web.Html);
        Assert.DoesNotContain("txtSearch", web.Html);
        await web.PostBack(Menu, "1");
        Assert.Contains("TreeView1", web.Html);
        Assert.Equal("Set Group", web.Text("lblGroupValue"));
    }

    [Fact]
    public async Task SearchSelectsNodeOfAnyGroupByHexIdOrName()
    {
        // Group 310 comes after the seeded first group 1 in the tree.
        Seed();
        using var web = new WebClient();
        await web.Get("wpt_nodemonitor.aspx");
        // The search text is matched against the hex id, so "1002" selects node 4098.
        await web.Post("imgbtnSearch", new() { [web.FindName("txtSearch")] = "1002" });
        Assert.Equal(("NODE", "4098", "Lab West - (1002)"), (web.Value("hdnGroupType"), web.Value("hdnGroupValue"), web.Value("hdnGroupName")));
        // Name matching ignores case.
        await web.Post("imgbtnSearch", new() { [web.FindName("txtSearch")] = "lab wEST" });
        Assert.Equal("4098", web.Value("hdnGroupValue"));

        // No match raises an alert and resets the selection to all groups.
        await web.Post("imgbtnSearch", new() { [web.FindName("txtSearch")] = "zz-no-such-node" });
        Assert.Equal("No matching Data Found", Alert(web));
        Assert.Equal(("GROUP", "ALL", "0"), (web.Value("hdnGroupType"), web.Value("hdnGroupName"), web.Value("hdnGroupValue")));
    }

    [Fact]
    public async Task ChangeSetPointOfNodeQueuesFixedAndDeltaCommands()
    {
        Seed();
        using var web = new WebClient();
        await web.Get("wpt_nodemonitor.aspx");
        await Select(web, "Lab East - (1001)");
        await web.PostBack(Menu, "1");
        // The labels show the newest reading: set point 70, and zone 71.5 written with two
        // decimals.
        Assert.Equal(("Node Name", "Lab East - (1001)", "70", "71.50"),
            (web.Text("lblGroupName"), web.Text("lblGroupValue"), web.Text("lblSetPoint"), web.Text("lblZoneTemp")));
        // No command is pending yet, so the Update button has no confirm prompt.
        Assert.DoesNotContain("confirm(", web.Element("btnUpdate").Tag);

        var box = web.FindName("txtSetPointTemp");
        // A fixed value of 72 queues one command and clears the box.
        await web.Post("btnUpdate", new() { [box] = "72" });
        Assert.Equal("Successfully updated.", Alert(web));
        Assert.Equal("", web.Value("txtSetPointTemp") ?? "");
        // The node now has an unsent command: Update asks before queuing another.
        Assert.Contains("confirm('Node 1001 has a pending Setpoint command", WebUtility.HtmlDecode(web.Element("btnUpdate").Tag));

        // The delta option adds to the node's reported set point of 70, not to the 72 still
        // queued: 70 + 3 = 73. Both commands stay queued with type 1.
        await web.Post("btnUpdate", new() { [box] = "3", [web.FindName("rbtnDeltaOption")] = "rbtnDeltaOption" });
        Assert.Equal(new[] { "4097:1:72", "4097:1:73" }, Commands());

        // Cancel empties the entry box.
        await web.Post("btnCancel", new() { [box] = "65" });
        Assert.Equal("", web.Value("txtSetPointTemp") ?? "");
    }

    [Fact]
    public async Task ChangeSetPointRejectsValuesOutOfRangeAndUpdatesEachGroupNode()
    {
        Seed();
        using var web = new WebClient();
        await web.Get("wpt_nodemonitor.aspx");
        await Select(web, "Lab East - (1001)");
        await web.PostBack(Menu, "1");
        var box = web.FindName("txtSetPointTemp");
        var delta = web.FindName("rbtnDeltaOption");

        // Fixed 99 is above 85, and delta 20 gives 70 + 20 = 90, also above. Both are refused and
        // no command is queued.
        await web.Post("btnUpdate", new() { [box] = "99" });
        Assert.Equal("Failed to update.Setpoint should be between 55°F and 85°F.", web.Text("lblMessage"));
        await web.Post("btnUpdate", new() { [box] = "20", [delta] = "rbtnDeltaOption" });
        Assert.Equal("Failed to update.Setpoint should be between 55°F and 85°F.", web.Text("lblMessage"));
        Assert.Empty(Commands());

        // With a group selected there is no single set point to show.
        await Select(web, "Set Group");
        Assert.Equal("", web.Text("lblSetPoint"));
        // Delta −6 gives 64 for 4097 but 54 for 4098, which is below 55. The message names node
        // 1002, and no command is queued for either node, since the later list holds only the two
        // fixed ones.
        await web.Post("btnUpdate", new() { [box] = "-6", [delta] = "rbtnDeltaOption" });
        Assert.Equal("Failed to update.Node 1002: Setpoint should be between 55°F and 85°F.", web.Text("lblMessage"));
        // Fixed 68 is valid for both nodes and queues one command per node in the group.
        await web.Post("btnUpdate", new() { [box] = "68", [delta] = "rbtnFixedOption" });
        Assert.Equal("Successfully updated.", Alert(web));
        Assert.Equal(new[] { "4097:1:68", "4098:1:68" }, Commands());
    }

    [Fact]
    public async Task AlarmDetailsPopUpShowsSetPointNodeAndAlarms()
    {
        Seed();
        // The popup lists alarm type 4 as Battery.
        WebClient.Exec("INSERT INTO WPT_Alarms (NodeID, AlarmTypeID, AlarmTime, AlarmValue) VALUES (4097, 4, '2024-03-05 10:00:00', 21)");
        using var web = new WebClient();
        // The popup takes the decimal node id in its query string and shows it in hex.
        await web.Get("WPT_AlarmDetailsPopUp.aspx?NodeID=4097");
        Assert.Equal("1001", web.Text("lblNodeID"));
        // The set point and zone come from the newest reading, and name and location from the node
        // row.
        Assert.Contains("70 71.50", web.Text("gvSetPointDetails"));
        Assert.Contains("Lab East Floor 2", web.Text("gvNodeDetails"));
        Assert.Contains("Battery", web.Text("gvAlarmDetails"));
        Assert.DoesNotContain("lblNoSetPoint", web.Html);

        // Node 4098 has no alarms, so the alarm grid is left out, but its node details are shown.
        await web.Get("WPT_AlarmDetailsPopUp.aspx?NodeID=4098");
        Assert.DoesNotContain("gvAlarmDetails", web.Html);
        Assert.DoesNotContain("lblNoNodeDetails", web.Html);

        // Node 4351 (0x10FF) has no node row or readings, so both "no details" labels appear.
        await web.Get("WPT_AlarmDetailsPopUp.aspx?NodeID=4351");
        Assert.Equal("10FF", web.Text("lblNodeID"));
        Assert.Contains("No setpoint details", web.Text("lblNoSetPoint"));
        Assert.Contains("No node details", web.Text("lblNoNodeDetails"));
    }
}

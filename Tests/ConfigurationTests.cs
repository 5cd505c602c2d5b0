/*
 * Exercises the Configuration and alarm pages by posting their forms and grid commands, then
 * checking the rows written to the database. Clean removes everything these tests own, and the
 * helpers find grid rows in the returned HTML, turn a row into a Select postback or a delete
 * button name, and add nodes or groups through the forms. ConfigurationSecurityLevelTests, using
 * the same helpers through the static import, lowers the security level in the site's web.config
 * and waits for the restarted site to hide delete buttons. It then replays delete forms rendered
 * at the higher level, checks that nothing was removed and restores the file.
 */
using System.Text.RegularExpressions;
using static Tests.ConfigurationTests;

namespace Tests;

/// <summary>Configuration page (nodes, node groups) and the WPT page's alarm group links.
/// Node IDs 0x4001..0x4FFF and node groups named "Cfg ..." belong to these tests.</summary>
public class ConfigurationTests
{
    /// <summary>
    /// AlarmPage is the WPT page whose Alarms control links node groups to alarm types and user
    /// groups.
    /// </summary>
    internal const string Page = "configuration.aspx", AlarmPage = "WPT_ConfigureAlarm.aspx";

    /// <summary>
    /// Alarm links and group memberships are removed before the groups they point at. 16385..20479
    /// is 0x4001..0x4FFF; matching names starting with "Cfg " also catches nodes added under a
    /// suggested ID outside that range.
    /// </summary>
    internal static void Clean()
    {
        const string groups = "SELECT NodeGroupID FROM WPT_NodeGroup WHERE NodeGroupName LIKE 'Cfg %'";
        WebClient.Exec($"DELETE FROM WPT_AlarmGroup WHERE NodeGroupID IN ({groups})");
        WebClient.Exec($"DELETE FROM WPT_NodeGroupDetails WHERE NodeGroupID IN ({groups}) OR NodeID BETWEEN 16385 AND 20479");
        WebClient.Exec("DELETE FROM WPT_NodeGroup WHERE NodeGroupName LIKE 'Cfg %'");
        WebClient.Exec("DELETE FROM WPT_NodeData WHERE NodeID BETWEEN 16385 AND 20479");
        WebClient.Exec("DELETE FROM WPT_Nodes WHERE ID BETWEEN 16385 AND 20479 OR NodeName LIKE 'Cfg %'");
    }

    /// <summary>The HTML of the grid row holding <paramref name="marker"/> and its index among the data rows.</summary>
    internal static (int Index, string Html) Row(WebClient web, string grid, string marker)
    {
        // Splitting at each row start gives the text before the first row, then the header row,
        // then the data rows; skipping two leaves only data rows, so the index matches the grid's
        // own row numbering for Select.
        var rows = Regex.Split(web.Element(grid).Inner, "<tr\\b").Skip(2).ToList();
        // The first row containing the marker wins; markers such as ">4001<" include the tag
        // brackets so they match a whole cell.
        var index = rows.FindIndex(r => r.Contains(marker));
        Assert.True(index >= 0, $"no row with {marker} in {grid}");
        return (index, rows[index]);
    }

    /// <summary>The grid's postback target (its UniqueID).</summary>
    internal static string Target(WebClient web, string grid) => WebClient.Attr(web.Element(grid).Tag, "id").Replace('_', '$');

    /// <summary>
    /// A GridView select posts its UniqueID as target with "Select$" and the zero-based data row
    /// index as argument.
    /// </summary>
    internal static Task<string> Select(WebClient web, string grid, string marker) =>
        web.Post(Target(web, grid), new() { ["__EVENTARGUMENT"] = "Select$" + Row(web, grid, marker).Index });

    internal static string DeleteButton(string rowHtml)
    {
        // The delete button's name ends in btnDelete; posting that name as the submitted button
        // fires the row's delete.
        var name = Regex.Match(rowHtml, "name=\"([^\"]*btnDelete)\"").Groups[1].Value;
        Assert.NotEmpty(name);
        return name;
    }

    /// <summary>
    /// Posts the node form's Add with ID, name and location; any other form fields go as rendered.
    /// </summary>
    internal static Task<string> AddNode(WebClient web, string hexID, string name, string location = "") =>
        web.Post("Repeater1$btnAdd", new() { [web.FindName("txtNodeID")] = hexID, [web.FindName("txtNodeName")] = name, [web.FindName("txtLocation")] = location });

    /// <summary>Adds an empty node group through the form; returns the ID the form generated.</summary>
    internal static async Task<int> AddGroup(WebClient web, string name)
    {
        // A fresh load makes the hidden field hold the ID the form will give the new group.
        await web.Get(Page);
        var id = int.Parse(web.Value("hdnNodeGroupID"));
        await web.Post("NodeGroup1$btnAdd", new() { [web.FindName("txtGroupName")] = name });
        // The name is looked up under that exact ID, so a group saved under another ID fails here.
        Assert.Equal(name, WebClient.Scalar("SELECT NodeGroupName FROM WPT_NodeGroup WHERE NodeGroupID = @id", ("id", id)));
        return id;
    }

    [Fact]
    public async Task NodeIsSuggestedAddedSelectedUpdatedAndDeleted()
    {
        Clean();
        using var web = new WebClient();
        await web.Get(Page);
        // 0x4FFF is the top of this file's range, so the next suggestion lies just above it unless
        // other data holds a higher ID.
        await AddNode(web, "4FFF", "Cfg Top");
        // The next ID after the highest one, skipping an ID that ends in 0; the BACnet ID is the unskipped value.
        var next = Convert.ToInt32(WebClient.Scalar("SELECT MAX(ID) + 1 FROM WPT_Nodes"));
        var hex = next.ToString("X4");
        await web.Get(Page);
        // If the highest ID is 0x4FFF, next is 20480 ("5000"), which ends in 0, so the box shows
        // "5001" while the BACnet box shows 20480.
        Assert.Equal(hex.EndsWith('0') ? (next + 1).ToString("X4") : hex, web.Value("txtNodeID"));
        Assert.Equal(next.ToString(), web.Value("txtBacnetID"));
        // An ID box left empty gets the suggested ID; the name and location typed are kept.
        await AddNode(web, "", "Cfg Blank", "Hall");
        Assert.Contains("Successfully Updated.", web.Html);
        Assert.Equal("Hall", WebClient.Scalar("SELECT Location FROM WPT_Nodes WHERE NodeName = 'Cfg Blank'"));

        // This add fills every node field, including the BACnet ID and offset.
        await web.Post("Repeater1$btnAdd", new()
        {
            [web.FindName("txtNodeID")] = "4001", [web.FindName("txtNodeName")] = "Cfg Node", [web.FindName("txtLocation")] = "Lab",
            [web.FindName("txtBacnetID")] = "777", [web.FindName("txtOffsetValue")] = "2",
        });
        Assert.Contains("Successfully Updated.", web.Html);
        var node = WebClient.Query("SELECT NodeName, Location, BacnetID, OffsetValue, Unit FROM WPT_Nodes WHERE ID = 16385").Rows[0];
        // The row keeps the typed BACnet ID and offset; Unit is 1 though this post did not set it.
        Assert.Equal(("Cfg Node", "Lab", "777", 2, 1), ((string)node[0], (string)node[1], (string)node[2], (int)node[3], (int)node[4]));

        // Select the row: the form is filled in update mode with the ID locked; a save goes back to add mode.
        await Select(web, "gvNodes", ">4001<");
        Assert.Equal(("4001", "Cfg Node", "Lab", "777", "2", "Update"),
            (web.Value("txtNodeID"), web.Value("txtNodeName"), web.Value("txtLocation"), web.Value("txtBacnetID"), web.Value("txtOffsetValue"), web.Value("Repeater1_btnAdd")));
        // In update mode the ID box is read-only, so a save updates the selected node instead of
        // adding one.
        Assert.Contains("readonly", web.Element("txtNodeID").Tag);
        // Only location and offset are changed; the ID, name and BACnet ID go as the form rendered
        // them.
        await web.Post("Repeater1$btnAdd", new() { [web.FindName("txtLocation")] = "Roof", [web.FindName("txtOffsetValue")] = "-1" });
        Assert.Equal("Roof/-1", WebClient.Scalar("SELECT CONCAT(Location, '/', OffsetValue) FROM WPT_Nodes WHERE ID = 16385"));
        Assert.Equal("Add", web.Value("Repeater1_btnAdd"));

        // Cancel returns to add mode with a fresh form.
        await Select(web, "gvNodes", ">4001<");
        await web.Post("Repeater1$btnCancel");
        // After Cancel the name is empty and the offset box is back to "0".
        Assert.Equal(("Add", "", "0"), (web.Value("Repeater1_btnAdd"), web.Value("txtNodeName") ?? "", web.Value("txtOffsetValue")));
        Assert.DoesNotContain("readonly", web.Element("txtNodeID").Tag);

        // Delete removes the node and its readings.
        WebClient.Exec("INSERT INTO WPT_NodeData (NodeID, AmbientTemp, SetTemp, CreatedTime) VALUES (16385, 70, 72, NOW())");
        // The delete button is taken from the current row for 4001, so the post uses the grid as
        // last rendered.
        await web.Post(DeleteButton(Row(web, "gvNodes", ">4001<").Html));
        Assert.Equal(0L, WebClient.Scalar("SELECT COUNT(*) FROM WPT_Nodes WHERE ID = 16385"));
        Assert.Equal(0L, WebClient.Scalar("SELECT COUNT(*) FROM WPT_NodeData WHERE NodeID = 16385"));
        Clean();
    }

    [Fact]
    public async Task NodeIdRulesRefuseTheAdd()
    {
        Clean();
        using var web = new WebClient();
        await web.Get(Page);
        // Each case fails a different rule: non-hex text, a blank name, below 0101, above FFFE,
        // and an ID ending in 0.
        foreach (var (id, name, message) in new[]
        {
            ("XYZ1", "Cfg Bad", "Invalid Node ID/Name."),
            ("4005", "", "Invalid Node ID/Name."),
            ("00FF", "Cfg Low", "Node ID Should be Between 0101 to FFFE"),
            ("FFFF", "Cfg High", "Node ID Should be Between 0101 to FFFE"),
            ("4010", "Cfg Zero", "Node ID should not end with 0"),
        })
        {
            await AddNode(web, id, name);
            // The message label sits inside the node form's message control in Repeater1, hence
            // its long client ID.
            Assert.Equal("Failed to Update." + message, web.Text("Repeater1_objWPT_DisplayMessage_lblMessage"));
        }
        // 16389, 16400 and 65535 are 0x4005, 0x4010 and 0xFFFF, the refused IDs that could be
        // stored.
        Assert.Equal(0L, WebClient.Scalar("SELECT COUNT(*) FROM WPT_Nodes WHERE ID IN (16389, 16400, 65535)"));
    }

    [Fact]
    public async Task GroupIsSavedWithTwoMovedNodesThenUpdatedAndDeleted()
    {
        Clean();
        // With a browser user agent the page renders its client-side validation script, which the
        // next checks inspect.
        using var web = new WebClient(userAgent: WebClient.Browser);
        await web.Get(Page);
        await AddNode(web, "4002", "Cfg Two");
        await AddNode(web, "4003", "Cfg Three");
        await web.Get(Page);
        // The node form's validators belong to its own Add, so the group steps pass with that form empty.
        Assert.Equal(2, Regex.Matches(web.Html, @"RequiredFieldValidator\d\.validationGroup = ""Node""").Count);
        // The node Add's postback options name the "Node" validation group.
        Assert.Contains("true,false,false,&quot;Node&quot;)", web.Element("Repeater1_btnAdd").Tag);
        var id = int.Parse(web.Value("hdnNodeGroupID"));
        // The hidden ID is one above the highest stored group ID.
        Assert.Equal(Convert.ToInt32(WebClient.Scalar("SELECT MAX(NodeGroupID) + 1 FROM WPT_NodeGroup")), id);

        // Each select post moves one chosen node (16386 is 0x4002) from the available list to the
        // selected list.
        await web.Post("imgbtnSelect", new() { [web.FindName("lstAvailableNodes")] = "16386" });
        await web.Post("imgbtnSelect", new() { [web.FindName("lstAvailableNodes")] = "16387" });
        Assert.Contains(">Cfg Two<", web.Element("lstSelectedNodes").Inner);
        Assert.Contains(">Cfg Three<", web.Element("lstSelectedNodes").Inner);
        await web.Post("NodeGroup1$btnAdd", new() { [web.FindName("txtGroupName")] = "Cfg Group", [web.FindName("txtDescription")] = "First" });
        Assert.Contains("Successfully Updated.", web.Html);
        // After a successful save the first validator's message is rendered hidden.
        Assert.Contains("display:none", web.Element("RequiredFieldValidator1").Tag);
        Assert.Equal("First", WebClient.Scalar("SELECT Description FROM WPT_NodeGroup WHERE NodeGroupID = @id AND NodeGroupName = 'Cfg Group'", ("id", id)));
        // Both moved nodes are stored as members of the new group's ID.
        Assert.Equal("16386,16387", WebClient.Scalar("SELECT GROUP_CONCAT(NodeID ORDER BY NodeID) FROM WPT_NodeGroupDetails WHERE NodeGroupID = @id", ("id", id)));

        // Select the row: it loads with its members; drop one and update.
        await Select(web, "gvNodeGroup", ">Cfg Group<");
        Assert.Equal((id.ToString(), "Cfg Group", "First", "Update"),
            (web.Value("hdnNodeGroupID"), web.Value("txtGroupName"), web.Value("txtDescription"), web.Value("NodeGroup1_btnAdd")));
        Assert.Contains(">Cfg Three<", web.Element("lstSelectedNodes").Inner);
        // Unselecting 16387 (0x4003) leaves only 16386 in the list, and the update stores just
        // that member.
        await web.Post("imgbtnUnselect", new() { [web.FindName("lstSelectedNodes")] = "16387" });
        await web.Post("NodeGroup1$btnAdd", new() { [web.FindName("txtDescription")] = "Second" });
        Assert.Equal("Second", WebClient.Scalar("SELECT Description FROM WPT_NodeGroup WHERE NodeGroupID = @id", ("id", id)));
        Assert.Equal("16386", WebClient.Scalar("SELECT GROUP_CONCAT(NodeID) FROM WPT_NodeGroupDetails WHERE NodeGroupID = @id", ("id", id)));
        // A save returns the group form to add mode.
        Assert.Equal("Add", web.Value("NodeGroup1_btnAdd"));

        // Cancel clears the form; delete removes the group and its members.
        await Select(web, "gvNodeGroup", ">Cfg Group<");
        await web.Post("NodeGroup1$btnCancel");
        Assert.Equal(("", "Add"), (web.Value("txtGroupName") ?? "", web.Value("NodeGroup1_btnAdd")));
        // Cancel also empties the selected-nodes list.
        Assert.DoesNotContain("<option", web.Element("lstSelectedNodes").Inner);
        await web.Post(DeleteButton(Row(web, "gvNodeGroup", ">Cfg Group<").Html));
        Assert.Equal(0L, WebClient.Scalar("SELECT COUNT(*) FROM WPT_NodeGroup WHERE NodeGroupID = @id", ("id", id)));
        // Deleting a group removes its membership rows as well.
        Assert.Equal(0L, WebClient.Scalar("SELECT COUNT(*) FROM WPT_NodeGroupDetails WHERE NodeGroupID = @id", ("id", id)));
        Clean();
    }

    [Fact]
    public async Task AlarmGroupLinkIsAddedSelectedUpdatedAndDeleted()
    {
        Clean();
        using var web = new WebClient();
        var group = await AddGroup(web, "Cfg Alarm");
        await web.Get(AlarmPage);
        // Links the new group to alarm type 4 and user group 1.
        await web.Post("Alarms1$btnAdd", new() { [web.FindName("ddlNodeGroup")] = group.ToString(), [web.FindName("ddlAlarmType")] = "4", [web.FindName("ddlUserGroup")] = "1" });
        Assert.Contains("Successfully Added/Updated.", web.Html);
        var link = WebClient.Query("SELECT ID, AlarmTypeID, UserGroupID FROM WPT_AlarmGroup WHERE NodeGroupID = @g", ("g", group)).Rows;
        // Exactly one link row exists for the group, with the posted type and user group.
        Assert.Equal((1, 4, 1), (link.Count, (int)link[0][1], (int)link[0][2]));

        await Select(web, "gvAlarmDetails", ">Cfg Alarm<");
        Assert.Equal((group.ToString(), "4", "1", link[0][0].ToString(), "Update"),
            (web.Value("ddlNodeGroup"), web.Value("ddlAlarmType"), web.Value("ddlUserGroup"), web.Value("hdnAlarmID"), web.Value("Alarms1_btnAdd")));
        await web.Post("Alarms1$btnAdd", new() { [web.FindName("ddlAlarmType")] = "2" });
        // The update changes the type on the same link ID instead of adding a second row.
        Assert.Equal(2, WebClient.Scalar("SELECT AlarmTypeID FROM WPT_AlarmGroup WHERE ID = @id AND NodeGroupID = @g", ("id", link[0][0]), ("g", group)));
        // After the update the hidden link ID is reset to 0 along with add mode.
        Assert.Equal(("Add", "0"), (web.Value("Alarms1_btnAdd"), web.Value("hdnAlarmID")));

        await web.Post(DeleteButton(Row(web, "gvAlarmDetails", ">Cfg Alarm<").Html));
        Assert.Equal(0L, WebClient.Scalar("SELECT COUNT(*) FROM WPT_AlarmGroup WHERE NodeGroupID = @g", ("g", group)));
        Clean();
    }

    [Fact]
    public async Task BlankGroupNameAndMissingUserGroupFail()
    {
        Clean();
        using var web = new WebClient();
        await web.Get(Page);
        // The group count is taken first so that a refused save can be shown to have added
        // nothing.
        var groups = WebClient.Scalar("SELECT COUNT(*) FROM WPT_NodeGroup");
        // A name of only spaces counts as blank.
        await web.Post("NodeGroup1$btnAdd", new() { [web.FindName("txtGroupName")] = "  ", [web.FindName("txtDescription")] = "Cfg Blank" });
        Assert.Equal("Failed to Add/Update.Group Name is required.", web.Text("NodeGroup1_objWPT_DisplayMessage_lblMessage"));
        Assert.Equal(groups, WebClient.Scalar("SELECT COUNT(*) FROM WPT_NodeGroup"));

        var group = await AddGroup(web, "Cfg NoUser");
        await web.Get(AlarmPage);
        // An empty user group choice is refused before any link is written.
        await web.Post("Alarms1$btnAdd", new() { [web.FindName("ddlNodeGroup")] = group.ToString(), [web.FindName("ddlUserGroup")] = "" });
        Assert.Equal("Failed to Add/Update.Invalid User group.", web.Text("lblMessage"));
        Assert.Equal(0L, WebClient.Scalar("SELECT COUNT(*) FROM WPT_AlarmGroup WHERE NodeGroupID = @g", ("g", group)));
        Clean();
    }
}

/// <summary>Deletes refused below security level 9: Site/web.config is rewritten with SecurityLevel 1 (the app
/// restarts), and each grid's delete command is posted from a level-1 session whose page hides the buttons.</summary>
public class ConfigurationSecurityLevelTests
{
    /// <summary>
    /// Walks up from the test output folder to the folder holding Site/web.config.
    /// </summary>
    static string WebConfig()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Site", "web.config"))) dir = dir.Parent;
        return Path.Combine(dir.FullName, "Site", "web.config");
    }

    /// <summary>Waits until a new session's node grid shows (or hides) its delete buttons.</summary>
    static async Task<WebClient> SessionWithDelete(bool visible)
    {
        for (var tries = 0; ; tries++)
        {
            // A request caught in the restart may never be answered: each try gets a short timeout.
            var web = new WebClient(20) { ThrowOnError = false };
            try
            {
                var html = await web.Get(Page);
                // The check needs an OK answer and a rendered node grid; ctl02 names the grid's
                // first data row, so its delete button shows whether deletes are offered.
                if (web.LastStatus == System.Net.HttpStatusCode.OK && html.Contains("gvNodes") && html.Contains("$gvNodes$ctl02$btnDelete") == visible)
                {
                    // Errors are thrown again once the site is back, for the caller's later
                    // requests.
                    web.ThrowOnError = true;
                    return web;
                }
            }
            catch (Exception exception) when (exception is HttpRequestException or TaskCanceledException) { }
            web.Dispose();
            // About sixty tries a second apart give the site roughly a minute to come back.
            Assert.True(tries < 60, "the site did not restart with the security level");
            await Task.Delay(1000);
        }
    }

    [Fact]
    public async Task DeleteIsRefusedBelowLevel9()
    {
        Clean();
        using var nodes = new WebClient();
        using var alarms = new WebClient();
        var group = await AddGroup(nodes, "Cfg Guarded");
        await AddNode(nodes, "4004", "Cfg Guarded");
        await alarms.Get(AlarmPage);
        await alarms.Post("Alarms1$btnAdd", new() { [alarms.FindName("ddlNodeGroup")] = group.ToString(), [alarms.FindName("ddlUserGroup")] = "1" });
        // The link's ID is kept to prove later that the same row survived.
        var link = Convert.ToInt32(WebClient.Scalar("SELECT ID FROM WPT_AlarmGroup WHERE NodeGroupID = @g", ("g", group)));
        // Pages rendered at level 9 with their delete buttons; the restart ends their sessions, so posting them
        // back later replays a privileged form in a new level-1 session (event validation would refuse a made-up one).
        await nodes.Get(Page);
        await alarms.Get(AlarmPage);

        var path = WebConfig();
        var original = File.ReadAllText(path);
        try
        {
            // Only this exact key and value is replaced; if the file holds it in another form
            // nothing changes and the wait for hidden buttons times out.
            File.WriteAllText(path, original.Replace("<add key=\"SecurityLevel\" value=\"9\"/>", "<add key=\"SecurityLevel\" value=\"1\"/>"));
            (await SessionWithDelete(false)).Dispose();
            await nodes.Post(DeleteButton(Row(nodes, "gvNodes", ">4004<").Html));
            await nodes.Post(DeleteButton(Row(nodes, "gvNodeGroup", ">Cfg Guarded<").Html));
            await alarms.Post(DeleteButton(Row(alarms, "gvAlarmDetails", ">Cfg Guarded<").Html));

            // 16388 is 0x4004; the node, the group and the alarm link all survive the replayed
            // deletes.
            Assert.Equal(1L, WebClient.Scalar("SELECT COUNT(*) FROM WPT_Nodes WHERE ID = 16388"));
            Assert.Equal(1L, WebClient.Scalar("SELECT COUNT(*) FROM WPT_NodeGroup WHERE NodeGroupID = @g", ("g", group)));
            Assert.Equal(1L, WebClient.Scalar("SELECT COUNT(*) FROM WPT_AlarmGroup WHERE ID = @id", ("id", link)));
        }
        finally
        {
            // The original file is written back even if an assertion failed.
            File.WriteAllText(path, original);
            (await SessionWithDelete(true)).Dispose();
            Clean();
        }
    }
}

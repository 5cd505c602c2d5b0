/*
 * Drives the Commands page through WebClient the way a browser would, and checks both the rendered
 * page and the database rows it leaves behind. Each test first calls Seed to clear every row tied
 * to its node and group ID ranges and to insert the nodes it needs. Open then loads the page,
 * posts the menu to switch views and, when given a node, posts Go with that node selected. Update
 * fills the two limit boxes and posts Update. Tests that change shared tables or site files put
 * them back in finally blocks.
 */
namespace Tests;

/// <summary>Commands page (wpt_commands.aspx): set-point limits, auto calibration, backup, command details,
/// demand-response settings and raw data query. Test data: nodes 0x3001..0x30FF, node groups 510..519.</summary>
public class CommandTests
{
    /// <summary>
    /// UniqueID of the menu control inside the content placeholder; posting it back with a menu
    /// item value ("1" to "7") switches the page to that item's view.
    /// </summary>
    const string Menu = "ctl00$ContentPlaceHolder1$menuCommand";

    /// <summary>Removes every row of this file's IDs, then adds the nodes given (ID, name).</summary>
    static void Seed(params (int Id, string Name)[] nodes)
    {
        // The decimal bounds 12289 and 12543 are 0x3001 and 0x30FF, this file's node range. Rows
        // that point at nodes or groups are deleted before the nodes and groups themselves.
        WebClient.Exec("DELETE FROM WPT_BackChannelCommands WHERE NodeID BETWEEN 12289 AND 12543");
        WebClient.Exec("DELETE FROM WPT_NodeData WHERE NodeID BETWEEN 12289 AND 12543");
        // Matching on NodeID as well removes memberships these nodes hold in groups outside
        // 510..519.
        WebClient.Exec("DELETE FROM WPT_NodeGroupDetails WHERE NodeGroupID BETWEEN 510 AND 519 OR NodeID BETWEEN 12289 AND 12543");
        WebClient.Exec("DELETE FROM WPT_NodeGroup WHERE NodeGroupID BETWEEN 510 AND 519");
        WebClient.Exec("DELETE FROM WPT_Nodes WHERE ID BETWEEN 12289 AND 12543");
        foreach (var (id, name) in nodes)
            WebClient.Exec("INSERT INTO WPT_Nodes (ID, NodeName) VALUES (@id, @name)", ("id", id), ("name", name));
    }

    /// <summary>Opens the Commands page on the view of the menu item and, for a node selector, goes to the node.</summary>
    static async Task<WebClient> Open(string view, int node = 0, WebClient web = null)
    {
        // A client passed in is reused, so its session (and any unit choice made on it) carries
        // over to the new page load.
        web ??= new WebClient();
        await web.Get("wpt_commands.aspx");
        await web.PostBack(Menu, view);
        // The node list's values are decimal IDs, so 0x3001 is posted as "12289".
        if (node != 0) await web.Post("btnGo", new() { [web.FindName("ddlNode")] = node.ToString() });
        return web;
    }

    /// <summary>
    /// Posts Update with the low and high limit boxes set; entries in more are added or override
    /// those two fields by name.
    /// </summary>
    static Task Update(WebClient web, string low, string high, Dictionary<string, string> more = null)
    {
        var fields = new Dictionary<string, string> { [web.FindName("txtSetpointMinVal")] = low, [web.FindName("txtSetpointMaxVal")] = high };
        foreach (var (k, v) in more ?? new()) fields[k] = v;
        return web.Post("btnUpdate", fields);
    }

    /// <summary>
    /// Walks up from the test output folder until it finds the folder holding Site/App_Data, then
    /// resolves the path against Site; the relative part comes from the page's backup label.
    /// </summary>
    static string SitePath(string relative)
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "Site", "App_Data"))) dir = dir.Parent;
        return Path.Combine(dir.FullName, "Site", relative);
    }

    [Fact]
    public async Task SetpointLimitsShowQueueAndConfirmPending()
    {
        Seed((0x3001, "Limits Node"));
        using var web = await Open("1", 0x3001);
        Assert.Equal("N/A", web.Text("lblSetpointLowLimit"));
        Assert.Equal("N/A", web.Text("lblSetpointHighLimit"));

        await Update(web, "60", "80");
        var rows = WebClient.Query("SELECT CommandTypeID, Value1, Value2, IsSent FROM WPT_BackChannelCommands WHERE NodeID = 12289");
        Assert.Single(rows.Rows);
        // Type 2 is constintCmdSetpointLimit in WPT_Common, and IsSent false keeps the row queued,
        // which is what IsBCDExist looks for.
        Assert.Equal("2|60|80|False", string.Join("|", rows.Rows[0].ItemArray));
        // The node appears as four hex digits (12289 gives "3001") and type 2 as "Setpoint Limit",
        // the same wording BCDAlertMessage builds for its confirm text.
        Assert.Contains("confirm('Node 3001 has a pending Setpoint Limit command", WebClient.Attr(web.Element("btnUpdate").Tag, "onclick"));

        // Reloading the node shows the queued 60/80 rather than N/A, so the labels reflect
        // commands not yet sent.
        await web.Post("btnGo");
        Assert.Equal("60", web.Text("lblSetpointLowLimit"));
        Assert.Equal("80", web.Text("lblSetpointHighLimit"));
    }

    [Fact]
    public async Task SetpointLimitChecksRejectBadInput()
    {
        Seed((0x3001, "Limits Node"));
        using var web = await Open("1", 0x3001);

        await Update(web, "abc", "80");
        Assert.Contains("Setpoint high and low limit should be numeric value.", web.Text("lblMessage"));
        await Update(web, "50", "90");
        // 50 lies below the 55 °F bound, so the range check refuses it even though 90 is also out
        // of range.
        Assert.Contains("Setpoint low/high limit should be b/w 55°F and 85°F.", web.Text("lblMessage"));
        await Update(web, "70", "60");
        // Low 70 above high 60 passes the numeric and range checks and fails only the ordering
        // check, which gives this exact message.
        Assert.Equal("Failed to Update.Setpoint high limit should be greater than low limit.", web.Text("lblMessage"));

        // None of the three refused inputs queued a command for 12289.
        Assert.Equal(0L, WebClient.Scalar("SELECT COUNT(*) FROM WPT_BackChannelCommands WHERE NodeID = 12289"));
    }

    [Fact]
    public async Task GroupSetpointLimitReachesEveryGroupNode()
    {
        Seed((0x3002, "Group A"), (0x3003, "Group B"), (0x3004, "Outside"));
        WebClient.Exec("INSERT INTO WPT_NodeGroup (NodeGroupID, NodeGroupName) VALUES (510, 'Limit Group')");
        WebClient.Exec("INSERT INTO WPT_NodeGroupDetails (NodeGroupID, NodeID) VALUES (510, 12290), (510, 12291)");
        using var web = await Open("1");
        var group = web.FindName("rbNodeGroup");
        // A grouped radio button posts under its group name; swapping the group part for the
        // control ID gives the button's UniqueID as the event target, and the field value checks
        // it.
        await web.PostBack(group.Replace("NodeOrGroup", "rbNodeGroup"), "", new() { [group] = "rbNodeGroup" });
        await web.Post("btnGo", new() { [web.FindName("ddlNodeGroup")] = "510" });
        await Update(web, "58", "82");

        var rows = WebClient.Query("SELECT NodeID, Value1, Value2 FROM WPT_BackChannelCommands WHERE NodeID BETWEEN 12289 AND 12543 AND CommandTypeID = 2 ORDER BY NodeID");
        // Only the two members of group 510 (0x3002 and 0x3003) get a command; 12292, the node
        // outside the group, gets none.
        Assert.Equal(new[] { "12290|58|82", "12291|58|82" }, rows.Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray)));

        // With no nodes, Go on the empty node list does nothing, though the hidden group list has a value.
        WebClient.Exec("DROP TABLE IF EXISTS WPT_Nodes_Held");
        // All nodes are copied aside, so the page can be shown with an empty node list and the
        // table refilled afterwards even if an assertion fails.
        WebClient.Exec("CREATE TABLE WPT_Nodes_Held AS SELECT * FROM WPT_Nodes");
        try
        {
            WebClient.Exec("DELETE FROM WPT_Nodes");
            using var empty = await Open("1");
            group = empty.FindName("rbNodeGroup");
            await empty.PostBack(group.Replace("NodeOrGroup", "rbNodeGroup"), "", new() { [group] = "rbNodeGroup" });
            // Switching back to node mode leaves the group list hidden but still holding a value;
            // Go must then act on the empty node list.
            await empty.PostBack(group.Replace("NodeOrGroup", "rbNode"), "", new() { [group] = "rbNode" });
            await empty.Post("btnGo");
            // With no option in the list, the read value may be null, which counts here as empty.
            Assert.Equal("", empty.Value("ddlNode") ?? "");
        }
        finally
        {
            WebClient.Exec("INSERT INTO WPT_Nodes SELECT * FROM WPT_Nodes_Held");
            WebClient.Exec("DROP TABLE WPT_Nodes_Held");
        }
    }

    [Fact]
    public async Task AutoCalibrationShowsAndRecommendsOffset()
    {
        Seed((0x3005, "Calibrated"), (0x3006, "No Readings"));
        WebClient.Exec("UPDATE WPT_Nodes SET OffsetValue = 3 WHERE ID = 12293");
        // Both readings are taken now, 3 and 1 degrees above the set temperature of 70; the later
        // checks expect an offset of 2 from them.
        WebClient.Exec("INSERT INTO WPT_NodeData (NodeID, AmbientTemp, SetTemp, CreatedTime) VALUES (12293, 73, 70, NOW()), (12293, 71, 70, NOW())");
        using var web = await Open("2", 0x3005);
        Assert.Equal("3", web.Text("lblCurrentOffsetTemp"));
        Assert.Equal("N/A", web.Text("lblLastOffsetTempTime"));

        await web.Post("btnCalculateOffset", new() { [web.FindName("txtControlPressure")] = "10" });
        Assert.Equal("2", web.Value("txtCalcOffset"));
        await web.Post("btnCalculateOffset", new() { [web.FindName("txtControlPressure")] = "ten" });
        Assert.Equal("Invalid Control Pressure", web.Text("lblMessage"));
        // With only today's readings, setting the offset is refused for lack of six months of
        // data.
        await web.Post("btnSetOffset");
        Assert.Equal("Six months of data is needed to perform an accurate calibration", web.Text("lblMessage"));

        // 12294 is 0x3006, the node seeded with no readings.
        await web.Post("btnGo", new() { [web.FindName("ddlNode")] = "12294" });
        await web.Post("btnCalculateOffset", new() { [web.FindName("txtControlPressure")] = "10" });
        Assert.Equal("No readings found for node 3006.", web.Text("lblMessage"));

        // A recent offset command warns on Go. In °C (this session only) both offsets are converted: 3 °F shows as 2, 2 °F as 1.
        WebClient.Exec("INSERT INTO WPT_BackChannelCommands (NodeID, CommandTypeID, Value1, CreatedBy) VALUES (12293, 3, 3, 'cmdtest')");
        // The second client sets °F in the finally whether or not switching the first session to
        // °C succeeded.
        using var other = new WebClient();
        try { await GroupInfoSetupTests.SetUnit(web, "°C"); }
        finally { await GroupInfoSetupTests.SetUnit(other, "°F"); }
        // Reopening with the same client keeps its °C session; the returned client is that same
        // object, so it is not kept.
        await Open("2", 0x3005, web);
        Assert.Equal("Six months of data is needed to perform an accurate calibration", web.Text("lblMessage"));
        await web.Post("btnCalculateOffset", new() { [web.FindName("txtControlPressure")] = "10" });
        Assert.Equal(("2", "1"), (web.Text("lblCurrentOffsetTemp"), web.Value("txtCalcOffset")));
    }

    [Fact]
    public async Task BackupWritesDumpWithSchema()
    {
        using var web = await Open("3");
        await web.Post("btnBackupDatabase");
        var label = web.Text("lblBackupPath");
        Assert.StartsWith("Backup Location : ", label);
        // The label holds the dump path after its prefix; the range slice strips the prefix and
        // SitePath resolves the rest under Site.
        var file = SitePath(label["Backup Location : ".Length..]);
        // A dump that includes the schema writes each table's CREATE TABLE with the name in
        // backticks.
        Assert.Contains("CREATE TABLE `WPT_BackChannelCommands`", File.ReadAllText(file));
        // The dump is removed so repeated runs do not pile up files.
        File.Delete(file);
    }

    [Fact]
    public async Task CommandDetailsListQueuedCommands()
    {
        Seed((0x3007, "Detail Node"));
        WebClient.Exec("INSERT INTO WPT_BackChannelCommands (NodeID, CommandTypeID, Value1, Value2, IsSent, CreatedBy) VALUES (12295, 2, 60, 80, 0, 'cmdtest')");
        using var web = await Open("5");
        // The grid shows the ID in hex, the type by name and IsSent 0 as "No".
        Assert.Contains("3007 Detail Node Setpoint Limit 60 80 No", web.Text("GridView1"));
    }

    [Fact]
    public async Task DemandResponseSettingsSaveChecksAndKeepPassword()
    {
        // With the settings table empty the page shows its defaults; the finally empties it again
        // for other tests.
        WebClient.Exec("DELETE FROM WPT_PGandESettings");
        try
        {
            using var web = await Open("6");
            Assert.Equal("No pending event", web.Text("lblIsDREventPending"));
            Assert.Equal("2", web.Value("txtModDeltaValue"));
            Assert.Equal((false, true), (web.Checked("rbtnYes"), web.Checked("rbtnNo")));
            // Only the listed fields are changed; the rest of the form is posted as rendered, so
            // Delta1 keeps its default of 2.
            await web.Post("btnSave", new() { [web.FindName("txtDRASHost")] = "dr.example", [web.FindName("txtUsername")] = "drUser", [web.FindName("txtPassword")] = "secret", [web.FindName("txtHighDeltaValue")] = "3", [web.FindName("rbtnYes")] = "rbtnYes" });
            Assert.Equal("1|2|3|drUser|secret|dr.example", string.Join("|", WebClient.Query("SELECT SetTempOption, Delta1, Delta2, DRAPWSUsername, DRAPWSPassword, DRAPHost FROM WPT_PGandESettings").Rows[0].ItemArray));

            // A fresh load reads the saved row from the database instead of the previous
            // response's form state.
            await web.Get("wpt_commands.aspx");
            await web.PostBack(Menu, "6");
            Assert.Equal("dr.example", web.Value("txtDRASHost"));
            Assert.Equal((true, false), (web.Checked("rbtnYes"), web.Checked("rbtnNo")));
            var option = web.FindName("rbtnFixedOption");
            // Choosing the fixed option posts back at once, so the price boxes can be filled in
            // the next post.
            await web.PostBack(option.Replace("SetTempOption", "rbtnFixedOption"), "", new() { [option] = "rbtnFixedOption" });
            // 90 is above the 85 limit, so the whole save is refused.
            await web.Post("btnSave", new() { [web.FindName("txtPrice1")] = "60", [web.FindName("txtPrice3")] = "65", [web.FindName("txtPrice5")] = "90" });
            Assert.Equal("Failed to Update.Invalid Setpoint value. Fixed Setpoint value should be between 55 and 85", web.Text("lblMessage"));
            // The refused save left the earlier option 1 in place.
            Assert.Equal(1, WebClient.Scalar("SELECT SetTempOption FROM WPT_PGandESettings"));

            await web.Post("btnSave", new() { [web.FindName("txtPrice1")] = "60", [web.FindName("txtPrice3")] = "65", [web.FindName("txtPrice5")] = "70" });
            // Password boxes do not render their text, so the password posted here is empty; the
            // stored "secret" shows an empty password keeps the old one.
            Assert.Equal("2|60|65|70|secret", string.Join("|", WebClient.Query("SELECT SetTempOption, Price1SetTemp, Price3SetTemp, Price5SetTemp, DRAPWSPassword FROM WPT_PGandESettings").Rows[0].ItemArray));
            Assert.True(web.Checked("rbtnFixedOption"));
        }
        finally
        {
            WebClient.Exec("DELETE FROM WPT_PGandESettings");
        }
    }

    [Fact]
    public async Task RawDataQueryWritesReadingsLog()
    {
        Seed((0x3008, "Raw Probe"));
        // The ambient value 71.5 is expected in the log as 71.50.
        WebClient.Exec("INSERT INTO WPT_NodeData (NodeID, AmbientTemp, SetTemp, CreatedTime) VALUES (12296, 71.5, 70, NOW())");
        using var web = await Open("7");
        // The answer waits for the whole log, though a table lock holds the query back for four seconds.
        using var db = WebClient.Db();
        // A write lock taken on this separate connection blocks the page's read of WPT_NodeData
        // until it is released.
        new MySqlConnector.MySqlCommand("LOCK TABLES WPT_NodeData WRITE", db).ExecuteNonQuery();
        // Table locks belong to the connection that took them, so the unlock has to run on db,
        // after four seconds.
        var unlock = Task.Delay(4000).ContinueWith(_ => new MySqlConnector.MySqlCommand("UNLOCK TABLES", db).ExecuteNonQuery());
        await web.Post("btnGetRawData");
        var label = web.Text("lblRawdataResultPath");
        Assert.StartsWith("Rawdata Location : /", label);
        // The label holds an absolute path, so the text after the prefix is read as it stands.
        var log = File.ReadAllText(label["Rawdata Location : ".Length..]);
        // Awaiting the unlock before the method ends keeps db open until the unlock command has
        // run.
        await unlock;
        // The log is a pipe-separated table; the pattern allows any padding around each cell and
        // expects the ID as hex 3008.
        Assert.Matches(@"\|\s*3008\s*\|\s*Raw Probe\s*\|\s*71\.50\s*\|\s*70\s*\|", log);
    }
}

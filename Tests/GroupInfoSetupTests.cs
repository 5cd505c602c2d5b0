/*
 * Drives the group info scheduler and the setup page through WebClient, then checks both the
 * rendered controls and the database rows behind them. SeedGroup resets one node group with its
 * profiles, set points and holidays, and OpenScheduler loads the scheduler on a chosen tab with
 * that group picked. Each test uses its own group id, so no test clears another's rows. Network
 * settings and the temperature unit are shared by every page and session, so the tests that change
 * them put the defaults back in a finally block. Other checks depend on those defaults: the 55..85
 * °F range in their messages and the °F labels.
 */
namespace Tests;

/// <summary>Group info (groupinfo.aspx: GroupInfo_Scheduler) and setup (setup.aspx: network settings,
/// network details report, temperature unit). Node groups 710..719.</summary>
public class GroupInfoSetupTests
{
    /// <summary>
    /// Deletes children before parents: set points, then profiles, then holidays, then the group.
    /// It then reinserts the group named "Sched " plus its id, so a test starts from a group with
    /// no schedule. Occupancy temperatures left as null are written as null columns.
    /// </summary>
    static void SeedGroup(int id, int? occupancy = null, int? unOccupancy = null)
    {
        // The subquery reaches set points through their profiles, so it has to run before the
        // profiles are deleted.
        WebClient.Exec("DELETE FROM WPT_ProfileSetPoints WHERE ProfileID IN (SELECT ProfileID FROM WPT_Profiles WHERE NodeGroupID = @id)", ("id", id));
        WebClient.Exec("DELETE FROM WPT_Profiles WHERE NodeGroupID = @id", ("id", id));
        WebClient.Exec("DELETE FROM WPT_Holidays WHERE NodeGroupID = @id", ("id", id));
        WebClient.Exec("DELETE FROM WPT_NodeGroup WHERE NodeGroupID = @id", ("id", id));
        WebClient.Exec("INSERT INTO WPT_NodeGroup (NodeGroupID, NodeGroupName, OccupancyTemp, UnOccupancyTemp) VALUES (@id, @name, @o, @u)",
            ("id", id), ("name", "Sched " + id), ("o", occupancy), ("u", unOccupancy));
    }

    /// <summary>Opens the scheduler on a tab (menu value) with the group chosen.</summary>
    static async Task<WebClient> OpenScheduler(int tab, int group)
    {
        var web = new WebClient();
        await web.Get("groupinfo.aspx");
        // Tab 0 is the page's first view and needs no menu post. For other tabs, the menu's
        // post-back name is built by swapping the last part of the dropdown's full name, since
        // both controls share one naming prefix.
        if (tab != 0) await web.PostBack(web.FindName("ddlNodeGroup").Replace("ddlNodeGroup", "Menu1"), tab.ToString());
        // The group is chosen by a post-back from the dropdown itself, with the group id as its
        // posted value and an empty argument. It runs after the tab switch, so the chosen tab's
        // controls load for that group.
        await web.PostBack(web.FindName("ddlNodeGroup"), "", new() { [web.FindName("ddlNodeGroup")] = group.ToString() });
        return web;
    }

    /// <summary>
    /// Builds the posted fields for one row of a set-points control; for example, prefix
    /// "SetPoints1" and row 2 give the names found for SetPoints1_ddlTime2 and
    /// SetPoints1_txtTemperature2. Callers merge several rows into one dictionary before posting.
    /// </summary>
    static Dictionary<string, string> Row(WebClient web, string setPoints, int row, string time, string temperature) => new()
    {
        [web.FindName(setPoints + "_ddlTime" + row)] = time,
        [web.FindName(setPoints + "_txtTemperature" + row)] = temperature,
    };

    [Fact]
    public async Task TemperatureSchemeLoadsAndStoresValidSetPointsOnly()
    {
        SeedGroup(710, 70, 60);
        using var web = await OpenScheduler(0, 710);
        // The seeded 70 and 60 show in the text boxes, and the IsToDEnabled box starts unticked.
        Assert.Equal("70", web.Value("txtOccupancy"));
        Assert.Equal("60", web.Value("txtUnOccupancy"));
        Assert.False(web.Checked("chkIsToDEnabled"));

        // Posting 72, 62 and a ticked box writes all three columns, and the page then shows the
        // stored flag as ticked.
        await web.Post("btnUpdateSetPoint", new() { [web.FindName("txtOccupancy")] = "72", [web.FindName("txtUnOccupancy")] = "62", [web.FindName("chkIsToDEnabled")] = "on" });
        var row = WebClient.Query("SELECT OccupancyTemp, UnOccupancyTemp, IsToDEnabled FROM WPT_NodeGroup WHERE NodeGroupID = 710").Rows[0];
        Assert.Equal((72, 62, true), (Convert.ToInt32(row[0]), Convert.ToInt32(row[1]), Convert.ToBoolean(row[2])));
        Assert.True(web.Checked("chkIsToDEnabled"));

        // An unoccupied set point outside the network settings' 55..85 °F stores nothing.
        await web.Post("btnUpdateSetPoint", new() { [web.FindName("txtOccupancy")] = "74", [web.FindName("txtUnOccupancy")] = "99", [web.FindName("chkIsToDEnabled")] = null });
        // The checkbox is posted as null and the occupied value as 74, yet OccupancyTemp stays 72
        // and IsToDEnabled stays 1: one bad value refuses the whole update.
        Assert.Contains("Failed to Update.Setpoint should be between 55°F and 85°F.", web.Text("lblMessage"));
        Assert.Equal(72, Convert.ToInt32(WebClient.Scalar("SELECT OccupancyTemp FROM WPT_NodeGroup WHERE NodeGroupID = 710")));
        Assert.Equal(1, Convert.ToInt32(WebClient.Scalar("SELECT IsToDEnabled FROM WPT_NodeGroup WHERE NodeGroupID = 710")));
    }

    [Fact]
    public async Task WeekDayProfileIsStoredReadBackAndCleared()
    {
        SeedGroup(711);
        using (var web = await OpenScheduler(1, 711))
        {
            // Tab 1 edits the week-day profile, stored with ProfileTypeID 1; two rows are merged
            // and saved with one post.
            var fields = Row(web, "SetPoints1", 1, "8:00 AM", "70");
            foreach (var (k, v) in Row(web, "SetPoints1", 2, "6:00 PM", "62")) fields[k] = v;
            await web.Post("btnUpdateWeekDay", fields);
        }
        // HOUR turns the stored times into 8 and 18, so "8:00 AM" and "6:00 PM" read back as
        // "8:70" and "18:62".
        var rows = WebClient.Query("SELECT HOUR(s.SetPointTime) AS H, s.SetPointTemperature AS T FROM WPT_ProfileSetPoints s JOIN WPT_Profiles p ON p.ProfileID = s.ProfileID " +
            "WHERE p.NodeGroupID = 711 AND p.ProfileTypeID = 1 ORDER BY H").Rows;
        Assert.Equal(new[] { "8:70", "18:62" }, rows.Cast<System.Data.DataRow>().Select(r => r["H"] + ":" + r["T"]).ToArray());

        // A new session reloading the tab shows the stored rows in the order they were entered.
        using var again = await OpenScheduler(1, 711);
        Assert.Equal(("8:00 AM", "70"), (again.Value("SetPoints1_ddlTime1"), again.Value("SetPoints1_txtTemperature1")));
        Assert.Equal(("6:00 PM", "62"), (again.Value("SetPoints1_ddlTime2"), again.Value("SetPoints1_txtTemperature2")));

        // Cancel removes every profile of the group from the database, not only the form contents.
        // It also leaves the first temperature box empty, where a missing value counts as empty.
        await again.Post("btnCancelWeekDay");
        Assert.Equal(0L, Convert.ToInt64(WebClient.Scalar("SELECT COUNT(*) FROM WPT_Profiles WHERE NodeGroupID = 711")));
        Assert.Equal("", again.Value("SetPoints1_txtTemperature1") ?? "");
    }

    [Fact]
    public async Task HolidayIsAddedListedAndDeletedWithMessagesForBadInput()
    {
        SeedGroup(712);
        using var web = await OpenScheduler(3, 712);

        // Month 12 has no day 45, so the date is refused and the message names the date, not the
        // remarks.
        await web.Post("btnAddHoliday", new() { [web.FindName("txtHolidayDay")] = "12/45/2030", [web.FindName("txtHolidayRemarks")] = "Xmas" });
        Assert.Equal("Failed to Add.Invalid Date", web.Text("lblMessage"));
        // Remarks made of a single space count as missing.
        await web.Post("btnAddHoliday", new() { [web.FindName("txtHolidayDay")] = "12/25/2030", [web.FindName("txtHolidayRemarks")] = " " });
        Assert.Equal("Failed to Add.Holiday Remarks is required", web.Text("lblMessage"));
        // Neither refused post stored a row.
        Assert.Equal(0L, Convert.ToInt64(WebClient.Scalar("SELECT COUNT(*) FROM WPT_Holidays WHERE NodeGroupID = 712")));

        await web.Post("btnAddHoliday", new() { [web.FindName("txtHolidayDay")] = "12/25/2030", [web.FindName("txtHolidayRemarks")] = "Xmas" });
        // The holiday grid lists remarks and then the date, and the date is stored as 25 December
        // 2030.
        Assert.Contains("Xmas 12/25/2030", web.Text("gvHoliday"));
        Assert.Equal(new DateTime(2030, 12, 25), WebClient.Scalar("SELECT HolidayDate FROM WPT_Holidays WHERE NodeGroupID = 712 AND Remarks = 'Xmas'"));

        // The group has a single holiday, so the first delete link on the page is the one posted.
        await web.Post("linkbtnDelete");
        Assert.Equal(0L, Convert.ToInt64(WebClient.Scalar("SELECT COUNT(*) FROM WPT_Holidays WHERE NodeGroupID = 712")));
        Assert.DoesNotContain("Xmas</td>", web.Html);
    }

    [Fact]
    public async Task SpecialDayIsAddedSelectedUpdatedAndDeleted()
    {
        SeedGroup(713);
        using var web = await OpenScheduler(4, 713);
        // Tab 4 edits special days. Each is stored as a profile with ProfileTypeID 4, whose
        // ProfileName holds the remarks and SpecialDay the date.
        var fields = Row(web, "SetPoints3", 1, "9:00 AM", "68");
        fields[web.FindName("txtSpecialDay")] = "7/4/2031";
        fields[web.FindName("txtSpecialDayRemarks")] = "Fourth";
        await web.Post("btnAddSpecialDay", fields);
        var profile = WebClient.Query("SELECT ProfileID, ProfileName, SpecialDay FROM WPT_Profiles WHERE NodeGroupID = 713 AND ProfileTypeID = 4").Rows;
        Assert.Single(profile);
        Assert.Equal(("Fourth", new DateTime(2031, 7, 4)), ((string)profile[0]["ProfileName"], (DateTime)profile[0]["SpecialDay"]));
        var id = Convert.ToInt32(profile[0]["ProfileID"]);

        // Select$0 is the grid's post-back argument for its first row, sent to the grid name built
        // from the date box's prefix. Selecting loads the row into the form and relabels the add
        // button as Update.
        await web.PostBack(web.FindName("txtSpecialDay").Replace("txtSpecialDay", "gvSpecialDay"), "Select$0");
        Assert.Equal(("Fourth", "7/4/2031", "Update"), (web.Value("txtSpecialDayRemarks"), web.Value("txtSpecialDay"), web.Value("btnAddSpecialDay")));
        Assert.Equal(("9:00 AM", "68"), (web.Value("SetPoints3_ddlTime1"), web.Value("SetPoints3_txtTemperature1")));

        fields = Row(web, "SetPoints3", 1, "10:00 AM", "66");
        fields[web.FindName("txtSpecialDay")] = "7/5/2031";
        fields[web.FindName("txtSpecialDayRemarks")] = "Fifth";
        // With a row selected, the same button updates that profile in place: name, date and its
        // single set point are replaced, and the ProfileID stays the same.
        await web.Post("btnAddSpecialDay", fields);
        var updated = WebClient.Query("SELECT p.ProfileName, p.SpecialDay, HOUR(s.SetPointTime) AS H, s.SetPointTemperature FROM WPT_Profiles p JOIN WPT_ProfileSetPoints s ON s.ProfileID = p.ProfileID WHERE p.NodeGroupID = 713").Rows;
        Assert.Single(updated);
        Assert.Equal(("Fifth", new DateTime(2031, 7, 5), 10, 66), ((string)updated[0][0], (DateTime)updated[0][1], Convert.ToInt32(updated[0][2]), Convert.ToInt32(updated[0][3])));
        Assert.Equal(id, Convert.ToInt32(WebClient.Scalar("SELECT ProfileID FROM WPT_Profiles WHERE NodeGroupID = 713")));
        Assert.Contains("Fifth 7/5/2031", web.Text("gvSpecialDay"));

        await web.Post("linkbtnDelete");
        Assert.Equal(0L, Convert.ToInt64(WebClient.Scalar("SELECT COUNT(*) FROM WPT_Profiles WHERE NodeGroupID = 713")));
        Assert.DoesNotContain("Fifth</td>", web.Html);
    }

    /// <summary>
    /// Puts network settings row ID 1 back to the values the other tests expect, including the
    /// 55..85 °F set-point range quoted in their messages.
    /// </summary>
    static void RestoreNetworkSettings() =>
        WebClient.Exec("UPDATE WPT_NetworkSettings SET SetPointMinVal = 55, SetPointMaxVal = 85, AmbLowLimit = 2, AmbHighLimit = 2, BatteryAlarmLimit = 25 WHERE ID = 1");

    [Fact]
    public async Task NetworkSettingsAreStoredAndMaxBelowMinFails()
    {
        // The finally block restores the shared settings even when an assertion fails part way
        // through.
        try
        {
            using var web = new WebClient();
            await web.Get("setup.aspx");
            Assert.Equal(("55", "85", "25"), (web.Value("txtSetTempMinVal"), web.Value("txtSetTempMaxVal"), web.Value("ddlBatteryLimit")));

            // All five fields post together; the battery limit is posted as a dropdown value.
            await web.Post("btnUpdate", new() { [web.FindName("txtSetTempMinVal")] = "60", [web.FindName("txtSetTempMaxVal")] = "80",
                [web.FindName("txtTempLowLimit")] = "3", [web.FindName("txtTempHighLimit")] = "4", [web.FindName("ddlBatteryLimit")] = "30" });
            var row = WebClient.Query("SELECT SetPointMinVal, SetPointMaxVal, AmbLowLimit, AmbHighLimit, BatteryAlarmLimit FROM WPT_NetworkSettings WHERE ID = 1").Rows[0];
            Assert.Equal(new[] { 60, 80, 3, 4, 30 }, row.ItemArray.Select(Convert.ToInt32).ToArray());
            Assert.Equal(("60", "30"), (web.Value("txtSetTempMinVal"), web.Value("ddlBatteryLimit")));

            // Max 70 below min 80 is refused, with a message in the network settings control's
            // message label. The stored minimum keeps the 60 from the previous post.
            await web.Post("btnUpdate", new() { [web.FindName("txtSetTempMinVal")] = "80", [web.FindName("txtSetTempMaxVal")] = "70" });
            Assert.Equal("Valid Setpoint Max. Value should be greater than Min. Value", web.Text("NetworkSettings1_objWPT_DisplayMessage_lblMessage"));
            Assert.Equal(60, Convert.ToInt32(WebClient.Scalar("SELECT SetPointMinVal FROM WPT_NetworkSettings WHERE ID = 1")));
        }
        finally
        {
            RestoreNetworkSettings();
        }
    }

    /// <summary>
    /// Loads setup.aspx first so the post carries that page's form, then saves the chosen unit with
    /// the page's update button.
    /// </summary>
    internal static async Task SetUnit(WebClient web, string unit)
    {
        await web.Get("setup.aspx");
        await web.Post("Update_Button", new() { [web.FindName("TempDisplay_DropDownList")] = unit });
    }

    [Fact]
    public async Task ReportShowsAndUnitSwitchReachesOtherPagesAndNewSessions()
    {
        using var web = new WebClient();
        try
        {
            await web.Get("setup.aspx");
            // The report viewer's text names the network details report and its connection, and
            // the page is served as UTF-8 HTML.
            Assert.Equal("Report: WPT_RptNetworkDetails.rpt Server: 127.0.0.1; Database: WPT", web.Text("CrystalReportViewer1"));
            Assert.Equal("°F", web.Value("TempDisplay_DropDownList"));
            Assert.Equal("text/html; charset=utf-8", web.LastContentType);

            await SetUnit(web, "°C");
            Assert.Equal("°C", web.Value("TempDisplay_DropDownList"));
            // Network settings in °C, with the °C validator ranges: 55 °F shows as 13 °C; 30 °C is out of range.
            Assert.Equal(("Min.Value(°C)", "13"), (web.Text("Label1"), web.Value("txtSetTempMinVal")));
            // The °C range is 13..29, the 55..85 °F range converted and rounded: (55 − 32) × 5/9 ≈
            // 12.8 gives 13, and (85 − 32) × 5/9 ≈ 29.4 gives 29. 30 lies above that range, so
            // nothing is stored and the minimum stays 55.
            await web.Post("btnUpdate", new() { [web.FindName("txtSetTempMinVal")] = "30", [web.FindName("txtSetTempMaxVal")] = "20" });
            Assert.Equal("Valid Setpoint should be between 13°C and 29°C", web.Text("RangeValidator1"));
            Assert.Equal(55, Convert.ToInt32(WebClient.Scalar("SELECT SetPointMinVal FROM WPT_NetworkSettings WHERE ID = 1")));

            await web.Get("groupinfo.aspx");
            Assert.Equal("Occupied Setpoint (°C)", web.Text("Label5"));
            // A new session also shows °C, so the saved unit reaches sessions that did not set it.
            using var fresh = new WebClient();
            await fresh.Get("groupinfo.aspx");
            Assert.Equal("Occupied Setpoint (°C)", fresh.Text("Label5"));
        }
        finally
        {
            // Runs even after a failed assertion, so later tests see °F again.
            await SetUnit(web, "°F");
        }
        Assert.Equal("°F", web.Value("TempDisplay_DropDownList"));
        // After the restore, a new session shows °F labels again.
        using var after = new WebClient();
        await after.Get("groupinfo.aspx");
        Assert.Equal("Occupied Setpoint (°F)", after.Text("Label5"));
    }
}

/*
 * Drives the node monitor's Reports tab: the alarm tables with their export, the occupancy
 * override report and the trend graph, checking the text rendered for each. SeedNodes resets nodes
 * 8193..8447 and groups 410..419, then adds three nodes, of which the third belongs to no group.
 * Alarm and Readings add rows on top of that seed. OpenReport loads the page and walks both menus
 * to one report tab, and Filter and Span build the form fields each view posts.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>Reports tab of the node monitor (NodeMonitorTab_WPT_Report): alarm tables, occupancy
/// override report, trend graph. Nodes 0x2001..0x20FF, node groups 410..419.</summary>
public class ReportTests
{
    /// <summary>Nodes 0x2001 (group 410), 0x2002 (group 411) and 0x2003, with no alarms or readings.</summary>
    static void SeedNodes()
    {
        // Alarms, readings and group links are deleted before the nodes and groups they refer to.
        WebClient.Exec("DELETE FROM WPT_Alarms WHERE NodeID BETWEEN 8193 AND 8447");
        WebClient.Exec("DELETE FROM WPT_NodeData WHERE NodeID BETWEEN 8193 AND 8447");
        WebClient.Exec("DELETE FROM WPT_NodeGroupDetails WHERE NodeGroupID BETWEEN 410 AND 419 OR NodeID BETWEEN 8193 AND 8447");
        WebClient.Exec("DELETE FROM WPT_NodeGroup WHERE NodeGroupID BETWEEN 410 AND 419");
        WebClient.Exec("DELETE FROM WPT_Nodes WHERE ID BETWEEN 8193 AND 8447");
        WebClient.Exec("INSERT INTO WPT_Nodes (ID, NodeName, Location) VALUES (8193, 'Lobby', 'Floor 1'), (8194, 'Office', 'Floor 2'), (8195, 'Hall', 'Floor 3')");
        WebClient.Exec("INSERT INTO WPT_NodeGroup (NodeGroupID, NodeGroupName) VALUES (410, 'Report A'), (411, 'Report B')");
        WebClient.Exec("INSERT INTO WPT_NodeGroupDetails (NodeGroupID, NodeID) VALUES (410, 8193), (411, 8194)");
    }

    /// <summary>
    /// The time text is parsed into a DateTime, so the parameter is sent as a date value.
    /// </summary>
    static void Alarm(int node, int type, string time, double value) =>
        WebClient.Exec("INSERT INTO WPT_Alarms (NodeID, AlarmTypeID, AlarmTime, AlarmValue) VALUES (@n, @t, @time, @v)",
            ("n", node), ("t", type), ("time", DateTime.Parse(time)), ("v", value));

    /// <summary>Opens the node monitor's Reports tab and the report's tab (menu value).</summary>
    static async Task<WebClient> OpenReport(int tab, WebClient web = null)
    {
        // A caller may pass a session that already holds settings, such as a chosen unit;
        // otherwise a new session is made.
        web ??= new WebClient();
        await web.Get("wpt_nodemonitor.aspx");
        // Outer menu value 2 opens Reports, and the report control's own menu then picks the tab:
        // 1 alarm tables, 2 occupancy override, 3 trend graph.
        await web.PostBack("ctl00$ContentPlaceHolder1$Menu3", "2");
        await web.PostBack("ctl00$ContentPlaceHolder1$WPT_Report1$Menu3", tab.ToString());
        return web;
    }

    /// <summary>
    /// Group "0" stands for every group, and dates are written month/day/year.
    /// </summary>
    static Dictionary<string, string> Filter(WebClient web, string group, string start, string end) => new()
    {
        [web.FindName("ddlNodeGroup")] = group,
        [web.FindName("txtStartDate")] = start,
        [web.FindName("txtEndDate")] = end,
    };

    /// <summary>
    /// Six alarms around 10..12 March 2001. Two type-2 alarms fall just outside the range, at 9
    /// March 23:50 and 13 March 00:10, one past each end. Office gets a type-5 alarm and Lobby a
    /// type-4 battery alarm.
    /// </summary>
    static void SeedAlarms()
    {
        SeedNodes();
        Alarm(8193, 2, "2001-03-10 08:15", 86);
        Alarm(8194, 2, "2001-03-12 23:30", 50);
        Alarm(8193, 2, "2001-03-13 00:10", 90);
        Alarm(8193, 2, "2001-03-09 23:50", 91);
        Alarm(8194, 5, "2001-03-11 12:00", 0);
        Alarm(8193, 4, "2001-03-11 13:00", 20);
    }

    [Fact]
    public async Task AlarmTablesFilterByGroupAndDates()
    {
        SeedAlarms();
        using var web = await OpenReport(1);
        // The end date covers its whole day: 23:30 on 12 March is listed, while 00:10 on 13 March
        // is not.
        await web.Post("btnViewChart", Filter(web, "0", "3/10/2001", "3/12/2001"));

        // GridView1 lists type-2 alarms with a temperature column, GridView2 lists type 5 and
        // GridView3 lists type 4.
        var temperature = web.Text("GridView1");
        Assert.StartsWith("Node ID Node Name Location Alarm Time Temperature", temperature);
        Assert.Contains("2001 Lobby Floor 1 3/10/2001 8:15:00 AM 86", temperature);
        Assert.Contains("2002 Office Floor 2 3/12/2001 11:30:00 PM 50", temperature);
        Assert.DoesNotContain("90", temperature);
        Assert.DoesNotContain("91", temperature);
        Assert.Contains("2002 Office Floor 2 3/11/2001 12:00:00 PM", web.Text("GridView2"));
        Assert.DoesNotContain("Lobby", web.Text("GridView2"));
        Assert.Contains("2001 Lobby Floor 1 3/11/2001 1:00:00 PM 20", web.Text("GridView3"));

        // Group 410 holds only Lobby, so Office's type-5 alarm drops out and GridView2 shows its
        // empty text.
        await web.Post("btnViewChart", Filter(web, "410", "3/10/2001", "3/12/2001"));
        Assert.Contains("Lobby", web.Text("GridView1"));
        Assert.DoesNotContain("Office", web.Text("GridView1"));
        Assert.Equal("No alarms", web.Text("GridView2"));
        Assert.Contains("Lobby", web.Text("GridView3"));

        // A date that cannot be read is refused with a message; the tables keep what they showed.
        await web.Post("btnViewChart", Filter(web, "0", "3/10/2001", "tomorrow"));
        Assert.Contains("alert('Invalid Date');", web.Html);
        Assert.DoesNotContain("Office", web.Text("GridView1"));
    }

    [Fact]
    public async Task AlarmTemperaturesShowInCelsius()
    {
        SeedAlarms();
        using var web = new WebClient();
        using var other = new WebClient();
        try
        {
            await web.Get("setup.aspx");
            await web.Post("Update_Button", new() { [web.FindName("TempDisplay_DropDownList")] = "°C" });
        }
        finally
        {
            // Another session sets °F back; this session keeps °C.
            await other.Get("setup.aspx");
            await other.Post("Update_Button", new() { [other.FindName("TempDisplay_DropDownList")] = "°F" });
        }
        // This session saved °C before the other session reset the unit, and its tables still
        // convert: 86 °F → (86 − 32) × 5/9 = 30 °C, 50 °F → 10 °C. The battery value 20 is not a
        // temperature and stays 20.
        await OpenReport(1, web);
        await web.Post("btnViewChart", Filter(web, "0", "3/10/2001", "3/12/2001"));
        Assert.Contains("2001 Lobby Floor 1 3/10/2001 8:15:00 AM 30", web.Text("GridView1"));
        Assert.Contains("2002 Office Floor 2 3/12/2001 11:30:00 PM 10", web.Text("GridView1"));
        Assert.Contains("2001 Lobby Floor 1 3/11/2001 1:00:00 PM 20", web.Text("GridView3"));
    }

    [Fact]
    public async Task ExportDownloadsEveryRowAsTabSeparatedText()
    {
        SeedAlarms();
        // Adds twelve type-2 alarms for Hall on 11 March, at 00:05 through 11:05 with values 80
        // through 91.
        for (int i = 0; i < 12; i++) Alarm(8195, 2, $"2001-03-11 {i:00}:05", 80 + i);
        using var web = await OpenReport(1);
        await web.Post("btnViewChart", Filter(web, "0", "3/10/2001", "3/12/2001"));

        // The export holds a header plus 14 rows: the 12 new alarms, Lobby on 10 March and Office
        // on 12 March. Rows are in time order, so lines[13] is the last new alarm, at 11:05 with
        // 80 + 11 = 91. Every cell, header included, ends with a tab.
        await web.Post("TempAlarmExport_Button");
        Assert.Equal("attachment; filename=WPTTempAlarmDetails_Report.xls", web.LastContentDisposition);
        // Line ends are normalised and blank lines dropped before counting.
        var lines = Encoding.UTF8.GetString(web.LastBody).Replace("\r\n", "\n").Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(15, lines.Length);
        Assert.Equal("Node ID\tNode Name\tLocation\tAlarm Time\tTemperature\t", lines[0]);
        Assert.Equal("2001\tLobby\tFloor 1\t3/10/2001 8:15:00 AM\t86\t", lines[1]);
        Assert.Equal("2003\tHall\tFloor 3\t3/11/2001 11:05:00 AM\t91\t", lines[13]);

        // The battery export holds only the header and Lobby's type-4 alarm.
        await web.Post("BatteryAlarm_Button0");
        Assert.Equal("attachment; filename=WPTBatteryAlarmDetails_Report.xls", web.LastContentDisposition);
        Assert.Equal("Node ID\tNode Name\tLocation\tAlarm Time\tBattery Level\t\n2001\tLobby\tFloor 1\t3/11/2001 1:00:00 PM\t20\t\n",
            Encoding.UTF8.GetString(web.LastBody).Replace("\r\n", "\n"));
    }

    [Fact]
    public async Task OccupancyOverrideReportShowsItsParametersAfterView()
    {
        SeedNodes();
        using var web = await OpenReport(2);
        // The group list already offers the seeded groups before any view is posted.
        Assert.Contains(">Report B</option>", web.Element("ddlNodeGroup").Inner);

        await web.Post("btnViewChart", Filter(web, "411", "3/10/2001", "3/12/2001"));
        var report = web.Text("CrystalReportViewer1");
        Assert.Contains("Report: WPT_RptOccOverrideAlarm.rpt", report);
        Assert.Contains("Server: 127.0.0.1; Database: WPT", report);
        // The viewer's text lists the parameters passed to the report, taken from the filter
        // fields.
        Assert.Contains("@p_NodeGroupID = 411 @p_AlarmStartDate = 3/10/2001 @p_AlarmEndDate = 3/12/2001", report);
    }

    /// <summary>
    /// Inserts one reading a minute from midnight on 1 May 2001, using the sequence table
    /// seq_0_to_(count − 1). Ambient cycles through +0, +0.1 and +0.2, so with 72 the reading at
    /// 12:01 is 72.1.
    /// </summary>
    static void Readings(int node, int count, double ambient, int set) =>
        WebClient.Exec("INSERT INTO WPT_NodeData (NodeID, AmbientTemp, SetTemp, CreatedTime) " +
            "SELECT @n, @a + (seq % 3) * 0.1, @s, TIMESTAMP('2001-05-01 00:00:00') + INTERVAL seq MINUTE FROM seq_0_to_" + (count - 1),
            ("n", node), ("a", ambient), ("s", set));

    /// <summary>
    /// Start and end dates are both 1 May 2001; the tooltip box posts "on" when ticked and null
    /// otherwise.
    /// </summary>
    static Dictionary<string, string> Span(WebClient web, string startTime, string endTime, bool tooltips = false) => new()
    {
        [web.FindName("txtStartDate")] = "5/1/2001",
        [web.FindName("StartTime_DropDownList")] = startTime,
        [web.FindName("txtEndDate")] = "5/1/2001",
        [web.FindName("EndTime_DropDownList")] = endTime,
        [web.FindName("Tooltip_CheckBox")] = tooltips ? "on" : null,
    };

    /// <summary>
    /// The node list shows hex ids but posts decimal values, so "2001" is posted as 8193. The
    /// assertion first checks that the option is offered.
    /// </summary>
    static async Task SelectNode(WebClient web, string hex)
    {
        var select = web.FindName("TrendReport1_ddlNodeGroup");
        Assert.Contains($">{hex}</option>", web.Element("TrendReport1_ddlNodeGroup").Inner);
        await web.Post("imgbtnSelect", new() { [select] = Convert.ToInt32(hex, 16).ToString() });
    }

    [Fact]
    public async Task TrendGraphOfOneNodeShowsZoneAndSetPoint()
    {
        SeedNodes();
        Readings(8193, 120, 72, 70);
        using var web = await OpenReport(3);
        // The time lists start at the current hour.
        Assert.Equal(DateTime.Now.ToString("h:00 tt", System.Globalization.CultureInfo.GetCultureInfo("en-US")), web.Value("StartTime_DropDownList"));
        // Selecting a node adds its hex id to txtNodeIDs.
        await SelectNode(web, "2001");
        Assert.Equal("2001", web.Value("txtNodeIDs"));

        // 12:00 AM .. 1:00 AM holds 61 readings.
        await web.Post("TrendReport1$btnViewChart", Span(web, "12:00 AM", "1:00 AM"));
        // Minutes 0 through 60 inclusive give 61 points per series. With one node, both the zone
        // and the set-point series are drawn.
        var chart = web.Text("ChartWebControl1");
        Assert.Contains("Y axis: Temperature (°F)", chart);
        Assert.Contains("2001_ZoneTemp (61 points)", chart);
        Assert.Contains("2001_SetpointTemp (61 points)", chart);
        Assert.Contains("5/1/2001 12:01:00 AM 72.1", chart);
        Assert.DoesNotContain("Timestamp=", chart);

        // With tooltips ticked, each point carries its series name, timestamp and value.
        await web.Post("ResetZoom_Button", Span(web, "12:00 AM", "1:00 AM", tooltips: true));
        chart = web.Text("ChartWebControl1");
        Assert.Equal(2, Regex.Matches(chart, @"\(61 points\)").Count);
        Assert.Contains("2001_ZoneTemp<br/> Timestamp= 5/1/2001 12:01:00 AM; <br/> Data= 72.1", chart);
    }

    [Fact]
    public async Task TrendGraphOfTwoNodesShowsZoneSeriesOnly()
    {
        SeedNodes();
        Readings(8193, 120, 72, 70);
        Readings(8194, 30, 68, 66);
        using var web = await OpenReport(3);
        await SelectNode(web, "2001");
        await SelectNode(web, "2002");
        // Each selection appends to the comma-separated id list.
        Assert.Equal("2001,2002", web.Value("txtNodeIDs"));

        // Node 8194 has only 30 readings, minutes 0..29, all inside the span. With two nodes only
        // zone series are drawn.
        await web.Post("TrendReport1$btnViewChart", Span(web, "12:00 AM", "1:00 AM"));
        var chart = web.Text("ChartWebControl1");
        Assert.Contains("2001_ZoneTemp (61 points)", chart);
        Assert.Contains("2002_ZoneTemp (30 points)", chart);
        Assert.DoesNotContain("SetpointTemp", chart);
    }

    [Fact]
    public async Task TrendGraphThinsLongSeries()
    {
        SeedNodes();
        // The 1300 readings run to 21:39, all inside 12:00 AM..11:00 PM, yet each series must come
        // out with fewer than 1000 points. The set point is constant, so its series may thin to a
        // single point, while the zone series keeps at least 3.
        Readings(8195, 1300, 72, 70);
        using var web = await OpenReport(3);
        await SelectNode(web, "2003");
        await web.Post("TrendReport1$btnViewChart", Span(web, "12:00 AM", "11:00 PM"));
        // Collects each series name after the 2003_ prefix together with its point count.
        var points = Regex.Matches(web.Text("ChartWebControl1"), @"2003_(\w+) \((\d+) points\)")
            .ToDictionary(m => m.Groups[1].Value, m => int.Parse(m.Groups[2].Value));
        Assert.InRange(points["ZoneTemp"], 3, 999);
        Assert.InRange(points["SetpointTemp"], 1, 999);
    }
}

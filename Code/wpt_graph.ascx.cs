/*
 * Draws a line chart of temperature readings over a chosen date and time range for one or more
 * nodes, whose hexadecimal IDs are typed or added from a group list into a comma-separated text
 * box. Every page load restyles the chart and sets axis ranges in InitializeControlSettings,
 * clears the series, and runs AddChartData while UpdateGraph still holds its initial true.
 * AddChartData asks GetData for one table per node and series kind. GetData reads the trend
 * report, thins it through GetCompressedData when it has more than 1000 rows, and widens the X
 * range kept in startDt_G and endDt_G. Series events then build axis labels and per-point tooltips
 * from the bound model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Chart;
using System.Text;
using System.Data.OleDb;
using System.Web.Security;

public class WPT_Graph : System.Web.UI.UserControl
{
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.DropDownList ddlNodeGroup;
    protected System.Web.UI.WebControls.ImageButton imgbtnSelect;
    /// <summary>
    /// Holds node IDs as comma-separated hexadecimal text; AddChartData parses each entry in base
    /// 16, and imgbtnSelect_Click appends group items to it.
    /// </summary>
    protected System.Web.UI.WebControls.TextBox txtNodeIDs;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.TextBox txtStartDate;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected System.Web.UI.WebControls.DropDownList StartTime_DropDownList;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.TextBox txtEndDate;
    protected System.Web.UI.WebControls.DropDownList EndTime_DropDownList;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected System.Web.UI.WebControls.CheckBox Tooltip_CheckBox;
    protected System.Web.UI.WebControls.Button ResetZoom_Button;
    protected System.Web.UI.WebControls.Button btnViewChart;
    protected System.Web.UI.WebControls.ImageButton btnFromDate;
    protected System.Web.UI.WebControls.ImageButton btnEndDate;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    protected Syncfusion.Web.UI.WebControls.Chart.ChartWebControl ChartWebControl1;

    /// <summary>
    /// Running X-axis bounds shared by the GetData calls of one request; both start at the moment
    /// the control is constructed, and with several nodes each call can only widen them.
    /// </summary>
    DateTime startDt_G = System.DateTime.Now;
    DateTime endDt_G = System.DateTime.Now;

    /// <summary>
    /// Starts true for each new instance of the control; Page_Load reads it before resetting it to
    /// false.
    /// </summary>
    bool UpdateGraph = true;

    /// <summary>
    /// Row count above which GetData thins the report through GetCompressedData; the thinned result
    /// is not capped at this number.
    /// </summary>
    int MAX_DATA_COMPRESSION_POINTS = 1000;
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    private void ClearAllGraph()
    {
        int i = 0;
        // The loop re-reads Series.Count as items are removed, so with 5 series it removes 3 (i
        // reaches 3 while Count is 2); the Clear call afterwards empties whatever remains.
        for (i = 0; i <= (ChartWebControl1.Series.Count) - 1; i++)
        {
            ChartWebControl1.Series.RemoveAt(0);
        }
        ChartWebControl1.Series.Clear();
    }

    protected void Page_Load(object sender, EventArgs e)
    {


        // Defaults are filled only on the first request, so the user's dates and times survive
        // postbacks.
        if (!Page.IsPostBack)
        {
            // The date is the first space-separated token of the current culture's default
            // date-and-time string, so the start box shows yesterday and the end box shows today.
            txtStartDate.Text = (System.DateTime.Now.AddDays(-1)).ToString().Split(' ')[0];
            txtEndDate.Text = System.DateTime.Now.ToString().Split(' ')[0];
            StartTime_DropDownList.Text = System.DateTime.Now.ToString("%h") + ":00 " + System.DateTime.Now.ToString().Split(' ')[2];
            EndTime_DropDownList.Text = System.DateTime.Now.ToString("%h") + ":00 " + System.DateTime.Now.ToString().Split(' ')[2];

            // The 12-hour value ("%h") matches the list item text, such as "3:00 PM". The AM/PM
            // part comes from the third space-separated token of the current culture's date string.
            if (System.DateTime.Now.Hour == 12)
            {
                // SelectedValue must match an existing item's value or the DropDownList throws;
                // both branches build the same "hour:00 AM/PM" text form.
                StartTime_DropDownList.SelectedValue = System.DateTime.Now.Hour.ToString() + ":00 " + System.DateTime.Now.ToString().Split(' ')[2];
                EndTime_DropDownList.SelectedValue = System.DateTime.Now.Hour.ToString() + ":00 " + System.DateTime.Now.ToString().Split(' ')[2];
            }
            else
            {
                StartTime_DropDownList.SelectedValue = System.DateTime.Now.ToString("%h") + ":00 " + System.DateTime.Now.ToString().Split(' ')[2];
                EndTime_DropDownList.SelectedValue = System.DateTime.Now.ToString("%h") + ":00 " + System.DateTime.Now.ToString().Split(' ')[2];
            }

            ChartWebControl1.AutoTempFileCleanUp = true;

            ChartWebControl1.OutputFormat = Syncfusion.Web.UI.ImageProviderOutputFormat.Bmp;
        }

        // Styling and axis ranges are reapplied on every load before any data is added; GetData
        // later replaces the X range when it finds rows.
        InitializeControlSettings();
        // Series are removed first so that a load never stacks new series on those from an earlier
        // request.
        ClearAllGraph();
        if (UpdateGraph)
        {
            AddChartData();
        }
        // Reset after drawing; ResetZoom_Button_Click sets the flag again and calls AddChartData
        // itself.
        UpdateGraph = false;
        // With no series drawn, the legend is hidden and its text blanked, so an empty chart shows
        // no legend box.
        if (ChartWebControl1.Series.Count == 0)
        {
            ChartWebControl1.Legend.Text = "";
            ChartWebControl1.Legend.Visible = false;
        }
    }

    protected void Page_UnLoad(object sender, System.EventArgs e)
    {
        // Unload runs after the response has been rendered, so clearing here does not change what
        // the browser receives.
        txtStartDate.Text = "";
        ClearAllGraph();
    }

    #region Chart methods
    // Event to update the chart
    protected void btnViewChart_Click(object sender, EventArgs e)
    {
        // Sets the flag that Page_Load checks before calling AddChartData.
        UpdateGraph = true;
    }

    /// <summary>
    /// Applies the fixed styling, sets the Y range from the session's temperature unit, and sets an
    /// initial X range from the date boxes and time lists.
    /// </summary>
    private void InitializeControlSettings()
    {
        #region Initialize ChartWebControl1

        // A range of shades can be used for coloring the series data.
        ChartWebControl1.CustomPalette = (new Color[] {Color.SandyBrown,
                                                                   Color.Red,
                                                                   Color.BlueViolet,
                                                                   Color.Green,
                                                                     Color.LightPink,
                                                                    Color.MediumBlue,
                                                                   Color.Black,
                                                                  Color.Brown,
                                                                  Color.BurlyWood,
                                                                  Color.CadetBlue,
                                                                  Color.Chocolate,
                                                                  Color.Coral,
                                                                  Color.MediumOrchid,
                                                                  Color.Crimson,
                                                                  Color.LightSlateGray,
                                                                  Color.MediumOrchid,
                                                                  Color.PeachPuff,
                                                                  Color.LimeGreen,
                                                                  Color.Moccasin,
                                                                  Color.Orange,
                                                                  Color.Chartreuse,
                                                                   Color.YellowGreen,
                                                                  Color.Turquoise});

        // Custom selects the CustomPalette array above as the source of series colors.
        ChartWebControl1.Palette = ChartColorPalette.Custom;
        //-------------------------------------- set background gradiant to none for better printout-----------
        ChartWebControl1.BackInterior = new BrushInfo(GradientStyle.None, Color.White, Color.White);

        ChartWebControl1.ChartArea.BackInterior = new BrushInfo(GradientStyle.None, Color.Transparent, Color.Transparent);

        ChartWebControl1.ChartInterior = new BrushInfo(GradientStyle.None, Color.White, Color.White);
        //---------------------------------------Set GridLine and Line colors ------------
        ChartWebControl1.PrimaryXAxis.GridLineType.ForeColor = Color.FromArgb(172, 187, 153);
        ChartWebControl1.PrimaryYAxis.GridLineType.ForeColor = Color.FromArgb(172, 187, 153);
        ChartWebControl1.PrimaryXAxis.GridLineType.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
        ChartWebControl1.PrimaryYAxis.GridLineType.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
        ChartWebControl1.PrimaryXAxis.LineType.ForeColor = Color.FromArgb(111, 121, 99);
        ChartWebControl1.PrimaryYAxis.LineType.ForeColor = Color.FromArgb(111, 121, 99);
        //---------------------------------------------------------------------------------------------------------
        ChartWebControl1.PrimaryXAxis.TickColor = Color.Transparent;
        ChartWebControl1.PrimaryYAxis.TickColor = Color.Transparent;
        ChartWebControl1.PrimaryXAxis.HidePartialLabels = true;

        // Show the legend with line symbols
        ChartWebControl1.Legend.Visible = true;
        ChartWebControl1.Legend.RepresentationType = ChartLegendRepresentationType.Line;
        ChartWebControl1.Legend.ShowSymbol = true;

        ChartWebControl1.Text = "WPT Temperature Graph";

        // Specify range for the Y values
        if (Session["TempUnitF"].ToString() == "0")
        {
            // A Session["TempUnitF"] value of "0" means Celsius here and in GetData. ToString here
            // needs the session value to exist, unlike GetData's Convert.ToString, which treats a
            // missing value as Fahrenheit. The Celsius axis runs from 10 to 32 in steps of 5.
            ChartWebControl1.PrimaryYAxis.Title = "Temperature (°C)";
            ChartWebControl1.PrimaryYAxis.RangeType = ChartAxisRangeType.Set;
            ChartWebControl1.PrimaryYAxis.Range = new MinMaxInfo(10, 32, 5);
        }
        else
        {
            // The Fahrenheit axis runs from 50 to 90 in steps of 5; RangeType Set keeps these
            // bounds whatever the data holds.
            ChartWebControl1.PrimaryYAxis.Title = "Temperature (°F)";
            ChartWebControl1.PrimaryYAxis.RangeType = ChartAxisRangeType.Set;
            ChartWebControl1.PrimaryYAxis.Range = new MinMaxInfo(50, 90, 5);
        }
        ChartWebControl1.PrimaryXAxis.Title = "Timestamp";

        // Enable smoothing mode
        ChartWebControl1.SmoothingMode = SmoothingMode.AntiAlias;

        // Change the tick mark color and size along the X axis
        ChartWebControl1.PrimaryXAxis.TickColor = Color.OrangeRed;
        ChartWebControl1.PrimaryXAxis.TickSize = new Size(3, 5);

        // Define the minor tick mark size
        ChartWebControl1.PrimaryXAxis.SmallTickSize = new Size(2, 2);
        // X values are DateTime values held as OLE Automation dates, which is why the ranges below
        // and in GetData are built with ToOADate.
        ChartWebControl1.PrimaryXAxis.ValueType = ChartValueType.DateTime;

        ChartWebControl1.PrimaryXAxis.LabelRotate = true;
        ChartWebControl1.PrimaryXAxis.LabelRotateAngle = 270;

        // Change the alignment of the labels
        ChartWebControl1.PrimaryXAxis.LabelAlignment = StringAlignment.Near;
        ChartWebControl1.PrimaryXAxis.LabelIntersectAction = ChartLabelIntersectAction.None;

        ChartWebControl1.PrimaryXAxis.Font = new Font("Arial", 9, FontStyle.Bold);

        // Set Xaxis ranges
        DateTime dtDateStart, dtDateEnd;
        double dXAxisStart, dXAxisEnd, dXAxisInterval;
        // Joins the date box with the time item, e.g. a date plus "3:00 PM"; when parsing fails,
        // TryParse leaves DateTime.MinValue instead of throwing.
        DateTime.TryParse(txtStartDate.Text + " " + StartTime_DropDownList.Text, out dtDateStart);
        DateTime.TryParse(txtEndDate.Text + " " + EndTime_DropDownList.Text, out dtDateEnd);
        dXAxisStart = dtDateStart.ToOADate();
        dXAxisEnd = dtDateEnd.ToOADate();
        // Splits the span into 15 intervals: yesterday 3:00 PM to today 3:00 PM is 1.0 day, giving
        // 0.0667 day, or 96 minutes, per interval.
        dXAxisInterval = (dXAxisEnd - dXAxisStart) / 15;
        ChartWebControl1.PrimaryXAxis.Range = new MinMaxInfo(dXAxisStart, dXAxisEnd, dXAxisInterval);

        // Enable the tooltip feature
        if (Tooltip_CheckBox.Checked == true)
        {
            // Region calculation and tooltips are switched on and off together from the check box.
            ChartWebControl1.CalcRegions = true;
            ChartWebControl1.ShowToolTips = true;
        }
        else
        {
            ChartWebControl1.CalcRegions = false;
            ChartWebControl1.ShowToolTips = false;
        }
        #endregion Initialize ChartWebControl1
    }
    /// <summary>
    /// Returns without drawing when the node box, start date or end date is empty. Each non-blank
    /// ID is parsed as hexadecimal, a repeat of an earlier entry is skipped, and an ID of 0 ends
    /// the whole pass. Any exception, such as non-hexadecimal text, ends the batch update and
    /// leaves the series added so far.
    /// </summary>
    protected void AddChartData()
    {
        try
        {
            int nNodeID = 0;
            string[] sNodeIDs = { "" };
            if (txtNodeIDs.Text != "") sNodeIDs = txtNodeIDs.Text.Split(',');
            else return;
            // An unparsable date leaves DateTime.MinValue and does not stop the method; only empty
            // boxes end it early.
            DateTime dtStart, dtEnd;
            if (txtStartDate.Text != "") DateTime.TryParse(txtStartDate.Text + " " + StartTime_DropDownList.Text, out dtStart);
            else return;
            if (txtEndDate.Text != "") DateTime.TryParse(txtEndDate.Text + " " + EndTime_DropDownList.Text, out dtEnd);
            else return;
            // A single node gets two series, zone and setpoint (k = 0 and 1); several nodes get
            // only the zone series, one per node.
            int nSeriesCnt = 2;
            if (sNodeIDs.Count() == 1)
                nSeriesCnt = 2;
            else if (sNodeIDs.Count() > 1)
                nSeriesCnt = 1;

            //----------------------------------------------------------------------Populate Data
            ChartWebControl1.Series.BeginUpdate();
            // Clearing inside the batch lets the repeated calls from Page_Load and
            // ResetZoom_Button_Click replace the series instead of adding to them.
            ChartWebControl1.Series.Clear();

            for (int i = 0; i < sNodeIDs.Count(); i++)
            {
                if (sNodeIDs[i].Trim() != "")
                {
                    // Base 16 turns "1A" into 26. The trimmed text is parsed, but the label uses
                    // the untrimmed entry, so " 2B" gives the label " 2B_ZoneTemp".
                    nNodeID = Convert.ToInt32(sNodeIDs[i].Trim(), 16);
                    bool duplicate_id = false;

                    // Compares untrimmed entries, so "1A" and " 1A" count as different entries and
                    // both are drawn.
                    for (int j = 0; j < i; j++)
                    {
                        if (sNodeIDs[i] == sNodeIDs[j])
                        {
                            duplicate_id = true;
                            break;
                        }
                    }
                    if (duplicate_id == false)
                    {
                        // Ends the batch update before returning, so an ID of 0 also skips every
                        // entry after it.
                        if (nNodeID == 0) { ChartWebControl1.Series.EndUpdate(); return; }
                        for (int k = 0; k < nSeriesCnt; k++)
                        {
                            //------------------------------------------------Setup Series Label------
                            string sLabel = sNodeIDs[i] + (k == 0 ? "_" + "ZoneTemp" : "_" + "SetpointTemp");
                            //------------------------------------------------Get Data----------------
                            DataTable dataTable = GetData(nNodeID, dtStart, dtEnd, k);
                            //------------------------------------------------Insert Series & Data----
                            if (dataTable.Rows.Count > 0)
                            {
                                // A series is only created when GetData returned rows, so a node
                                // with no readings in the range gets no series and no legend
                                // entry.
                                ChartSeries series = new ChartSeries(sLabel, ChartSeriesType.Line);
                                // The series is a new object, so this checks only whether that
                                // particular instance is already in the collection.
                                if (!ChartWebControl1.Series.Contains(series))
                                {
                                    ChartOversizedDataBindModel model;
                                    // k selects the Y column: AmbientTemp for the zone series and
                                    // SetTemp for the setpoint series, the same names GetData
                                    // gives the compressed table.
                                    if (k == 0)
                                        model = new ChartOversizedDataBindModel(ChartWebControl1, dataTable, "CreatedTime", "AmbientTemp");
                                    else model = new ChartOversizedDataBindModel(ChartWebControl1, dataTable, "CreatedTime", "SetTemp");
                                    InitChartBasedOnModel(model);
                                    series.SeriesModel = model;
                                    ChartWebControl1.Series.Add(series);
                                    // Both handlers are attached for each added series. The
                                    // axis-label handler is added to the chart each time, so with
                                    // three series it runs three times per label, and each run
                                    // sets the same text.
                                    series.PrepareStyle += new ChartPrepareStyleInfoHandler(series_PrepareStyle);
                                    // Add Chart CallBack EventHandler of format AxisLabel 
                                    ChartWebControl1.ChartFormatAxisLabel += new ChartFormatAxisLabelEventHandler(ChartWebControl1_ChartFormatAxisLabel);
                                    // Setup the points
                                    series.Style.Symbol.Size = new Size(3, 3);
                                    series.Style.Symbol.Shape = ChartSymbolShape.Circle;
                                    series.Style.Symbol.ResetColor();
                                    // Symbols and their borders take the series color, so the
                                    // points match the line.
                                    series.Style.Symbol.Color = series.BackColor;
                                    series.Style.DisplayText = false;
                                    series.Style.Symbol.Border.Color = series.BackColor;

                                    // series_PrepareStyle sets this format to "{2}" whenever it
                                    // runs and also writes each point's own tooltip text.
                                    if (Tooltip_CheckBox.Checked == true)
                                    {
                                        series.PointsToolTipFormat = "{1}{2}";
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // EndUpdate is called on the normal path and in the catch, so each BeginUpdate is
            // matched.
            ChartWebControl1.Series.EndUpdate();
        }
        catch (Exception)
        {
            ChartWebControl1.Series.EndUpdate();
        }
    }
    private int ContainsSeries(string SeriesName)
    {
        int ncount = 0;
        for (ncount = 0; ncount <= ChartWebControl1.Series.Count - 1; ncount++)
        {
        }
        return -1;
    }
    #region chart helpers
    /// <summary>
    /// Only the horizontal axis is relabelled. It reads the first series' model, so the X labels
    /// follow that series.
    /// </summary>
    void ChartWebControl1_ChartFormatAxisLabel(object sender, ChartFormatAxisLabelEventArgs e)
    {
        // Check for X value axis
        if (e.AxisOrientation == ChartOrientation.Horizontal)
        {
            ChartOversizedDataBindModel model = ChartWebControl1.Series[0].SeriesModel as ChartOversizedDataBindModel;
            if (model == null)
                return;

            //defaultformat
            DateTime dtX = DateTime.FromOADate(e.Value);
            // The axis value is cast to an int and used as a point index when it is below the
            // model's point count: a value of 2.75 with 10 points takes point 2's time. Otherwise
            // the value itself is converted from an OLE Automation date.
            int index = (int)e.Value;

            if (index < model.Count)
            {
                dtX = (DateTime)model.GetXData(index);
                e.Label = GetFormattedLabelText(dtX);
            }
            else
                e.Label = GetFormattedLabelText(dtX);
            e.Handled = true;
        }
    }
    /// <summary>
    /// Uses DateTime.ToString with the current culture, so axis labels and tooltips share its date
    /// and time format.
    /// </summary>
    private string GetFormattedLabelText(DateTime dtX)
    {
        return dtX.ToString();
    }
    // Initializes the model for the chart.
    private void InitChartBasedOnModel(ChartOversizedDataBindModel model)
    {
    }

    /// <summary>
    /// Runs for each point being styled. It reads the point's time and first Y value from the
    /// series model by index and writes an HTML tooltip that starts with the series name. The value
    /// keeps one decimal place, so 21.347 shows as "21.3".
    /// </summary>
    void series_PrepareStyle(object sender, ChartPrepareStyleInfoEventArgs args)
    {
        ChartSeries series = sender as ChartSeries;
        series.PointsToolTipFormat = "{2}";
        ChartOversizedDataBindModel model = (ChartOversizedDataBindModel)series.SeriesModel;
        if (args != null)
        {
            DateTime dtX = (DateTime)model.GetXData(args.Index);
            double[] dYValues = model.GetY(args.Index);

            double dY = dYValues[0];

            ChartStyleInfo style = args.Style;
            style.ToolTip = series.Text
                + "<br/> Timestamp= " + GetFormattedLabelText(dtX)
                + "; <br/> Data= " + dY.ToString("F01") + "";
        }

        args.Handled = true;
    }
    //Method to retrieve the data from the database and to profile as Data Table for easy  Retrieval
    private DataTable GetData(int NodeID, DateTime dtStart, DateTime dtEnd, int YScaleType)
    {
        // If any step throws, the table built so far is returned, and AddChartData skips it when
        // it has no rows.
        DataTable dataTable = new DataTable();

        try
        {
            // nScale is 0 for Celsius and 1 otherwise, including when the session value is
            // missing, because Convert.ToString turns null into an empty string.
            int nScale = 1;
            if (Convert.ToString(Session["TempUnitF"]) == "0")
                nScale = 0;
            DBComponents dbSys = new DBComponents();
            // The report's columns are read by position below: 1 holds the zone temperature, 2 the
            // setpoint and 3 the timestamp.
            DataTable dtTableView = dbSys.GetTrendReport(NodeID, dtStart, dtEnd, nScale);

            // The built table has CreatedTime first and the Y column second, matching the names
            // the chart model binds to.
            DataColumn xValuesDataColumn = new DataColumn("CreatedTime", typeof(System.DateTime));
            dataTable.Columns.Add(xValuesDataColumn);
            if (YScaleType == 0)
                dataTable.Columns.Add(new DataColumn("AmbientTemp"));
            else dataTable.Columns.Add(new DataColumn("SetTemp"));
            int data_count = dtTableView.Rows.Count;
            DateTime dateValue = new DateTime();
            double yValue = 0;
            Dictionary<DateTime, double> unCompressedData = new Dictionary<DateTime, double>();

            // Up to 1000 rows, the report table is returned as is; with more rows, readings are
            // first collapsed per timestamp and then thinned.
            if (data_count > (MAX_DATA_COMPRESSION_POINTS))
            {
                unCompressedData.Clear();
                for (int ncount = 0; ncount < dtTableView.Rows.Count; ncount++)
                {
                    DateTime createdTime;
                    // An unparsable timestamp becomes DateTime.MinValue. Only the first row for
                    // each timestamp is kept, so later rows with the same time are dropped.
                    DateTime.TryParse(dtTableView.Rows[ncount].ItemArray[3].ToString(), out createdTime);
                    double itemValue;
                    if (YScaleType == 0)
                        double.TryParse(dtTableView.Rows[ncount].ItemArray[1].ToString(), out itemValue);
                    else
                       double.TryParse(dtTableView.Rows[ncount].ItemArray[2].ToString(), out itemValue);
                    if (!unCompressedData.ContainsKey(createdTime))
                        unCompressedData.Add(createdTime, itemValue);
                }
                // The factor is passed as YScale. Both 22 and 40 fall in the up-to-50 band of
                // GetCompressedData, so either unit uses a 0.5-degree interval.
                int compressionFactor = 40;
                if (Convert.ToString(Session["TempUnitF"]) == "0")
                {
                    //----------------------------------------Add '22' offset value to create a initial 
                    //----------------------------------------separation between 'A' and 'B' terms.
                    compressionFactor = 22;
                }
                else
                {
                    //----------------------------------------Add '40' offset value to create a initial 
                    //----------------------------------------separation between 'A' and 'B' terms.
                    compressionFactor = 40;
                }
                Dictionary<DateTime, double> compressedData = GetCompressedData(unCompressedData, compressionFactor);

                // Rows are added in the dictionary's enumeration order, which becomes the plotted
                // order of the points.
                foreach (KeyValuePair<DateTime, double> pair in compressedData)
                {
                    dateValue = pair.Key;
                    yValue = pair.Value;

                    DataRow row = dataTable.NewRow();
                    row[0] = dateValue;
                    row[1] = yValue;
                    dataTable.Rows.Add(row);
                }
            }
            else
            {
                // The raw table replaces the one built above, so the range step below and the
                // binding in AddChartData read its own CreatedTime and Y columns by name.
                dataTable = dtTableView;
            }

            //-------------------------------Set X axis range to max-length of the selected time series
            if (dataTable.Rows.Count > 0)
            {
                DateTime dtSt_d, dtE_d;
                // The first and last rows are taken as the range bounds.
                DateTime.TryParse(dataTable.Rows[0]["CreatedTime"].ToString(), out dtSt_d);
                DateTime.TryParse(dataTable.Rows[dataTable.Rows.Count - 1]["CreatedTime"].ToString(), out dtE_d);

                //----------------------------------------------------------------Handle Multi - series axis
                if (txtNodeIDs.Text.Split(',').Count() > 1)
                {
                    // With several nodes, the range only widens to cover every series seen so far.
                    // Because the fields start at the construction time, the first node's range
                    // can also be stretched to that moment.
                    if (startDt_G < dtSt_d) dtSt_d = startDt_G;
                    if (endDt_G > dtE_d) dtE_d = endDt_G;
                }

                double dXAxisStart_d, dXAxisEnd_d, dXAxisInterval_d;
                dXAxisStart_d = dtSt_d.ToOADate();
                dXAxisEnd_d = dtE_d.ToOADate();
                // Uses fifteen intervals, as in InitializeControlSettings; whenever rows exist,
                // this range replaces the one set there.
                dXAxisInterval_d = (dXAxisEnd_d - dXAxisStart_d) / 15;
                ChartWebControl1.PrimaryXAxis.RangeType = ChartAxisRangeType.Set;
                ChartWebControl1.PrimaryXAxis.Range = new MinMaxInfo(dXAxisStart_d, dXAxisEnd_d, dXAxisInterval_d);
                // Stored so that the next GetData call, for another node or series, builds on
                // these bounds.
                startDt_G = dtSt_d;
                endDt_G = dtE_d;
            }

            return dataTable;
        }
        catch (Exception)
        {
            return dataTable;
        }
    }
    /// <summary>
    /// Thins a series by keeping points that carry new values or that end a run of repeats. Each
    /// point's jump from the last kept value is coded as a letter, from A (under one interval) to D
    /// (under four), and the letters collect in sb while repeated values are skipped. Larger inputs
    /// allow longer runs and more letter kinds before a point must be kept. An exception during the
    /// scan returns an empty dictionary.
    /// </summary>
    public Dictionary<DateTime, double> GetCompressedData(Dictionary<DateTime, double> NodeData, int YScale)
    {
        Dictionary<DateTime, double> compressedData = new Dictionary<DateTime, double>();
        List<DateTime> tempDate = new List<DateTime>();
        List<double> tempValue = new List<double>();
        int count = 0;
        DateTime dtime = new DateTime();
        double value = 0;
        StringBuilder sb = new StringBuilder();
        int ProcessedData = 0;
        // The interval comes from YScale: up to 9 gives 0.25, up to 50 gives 0.5, up to 99 gives
        // 1, up to 999 gives 3, and anything larger gives 4.
        double YInterval = 1.0;
        try
        {
            //---------------------Adaptive Y interval, chosen from the Y scale
            if (YScale <= 9)
                YInterval = 0.25;
            else if (YScale <= 50)
                YInterval = 0.5;
            else if (YScale <= 99)
                YInterval = 1.0;
            else if (YScale <= 999)
                YInterval = 3;
            else
                YInterval = 4;
            // count is the number of kept points, so tempValue[count - 1] is the last kept value;
            // ProcessedData counts every input point.
            foreach (KeyValuePair<DateTime, double> pair in NodeData)
            {
                dtime = pair.Key;
                value = pair.Value;
                if (count > 0)
                {
                    //-------------------------------------------ABCD------ variation starts
                    if (Math.Abs(value - tempValue[count - 1]) < (1 * YInterval))
                        sb.Append("A");
                    else if (Math.Abs(value - tempValue[count - 1]) < (2 * YInterval))
                        sb.Append("B");
                    else if (Math.Abs(value - tempValue[count - 1]) < (3 * YInterval))
                        sb.Append("C");
                    else if (Math.Abs(value - tempValue[count - 1]) < (4 * YInterval))
                        sb.Append("D");
                    // A jump above four intervals clears the history. A jump of exactly four
                    // intervals adds no letter and leaves the history as it is.
                    if (Math.Abs(value - tempValue[count - 1]) > (4 * YInterval))
                        sb.Length = 0;
                }
                // A value not equal to any value kept so far is kept and restarts the history, so
                // the first occurrence of every distinct reading survives.
                if (!tempValue.Contains(value))
                {
                    tempDate.Add(dtime);
                    tempValue.Add(value);
                    sb.Length = 0;
                }
                else
                {
                    // Clearing the history near the end of the input makes the last points fall
                    // through to the keep branch, so the tail of the series is kept. Skipped
                    // points also advance ProcessedData, so it tracks the input position.
                    if (Math.Abs(NodeData.Count - ProcessedData) < 3)
                        sb.Length = 0;

                    //-----------------------------------------ABCD------ variation control
                    if (NodeData.Count >= 120000)
                    {
                        // From 120000 points, repeats are skipped while the history is under 120
                        // letters and holds any letter, so at most 119 repeats in a row are
                        // dropped before one is kept.
                        if (sb.Length < 120 && (sb.ToString().Contains("A") || sb.ToString().Contains("B")
                            || sb.ToString().Contains("C") || sb.ToString().Contains("D")))
                        {
                            ProcessedData++;
                            continue;
                        }
                        else
                        {
                            tempDate.Add(dtime);
                            tempValue.Add(value);
                            sb.Length = 0;
                        }
                    }
                    else if (NodeData.Count >= 60000)
                    {
                        // From 60000 points, the same rule applies with a 90-letter limit.
                        if (sb.Length < 90 && (sb.ToString().Contains("A") || sb.ToString().Contains("B")
                            || sb.ToString().Contains("C") || sb.ToString().Contains("D")))
                        {
                            ProcessedData++;
                            continue;
                        }
                        else
                        {
                            tempDate.Add(dtime);
                            tempValue.Add(value);
                            sb.Length = 0;
                        }
                    }
                    else if (NodeData.Count >= 30000)
                    {
                        // From 30000 points, the limit is 60 letters, and a D anywhere in the
                        // history forces the point to be kept.
                        if (sb.Length < 60 && !sb.ToString().Contains("D") && (sb.ToString().Contains("A") || sb.ToString().Contains("B")
                            || sb.ToString().Contains("C")))
                        {
                            ProcessedData++;
                            continue;
                        }
                        else
                        {
                            tempDate.Add(dtime); tempValue.Add(value); sb.Length = 0;
                        }
                    }
                    else if (NodeData.Count >= 15000)
                    {
                        // From 15000 points, the limit is 30 letters, and a C or D forces a keep,
                        // so only runs of small jumps (A or B) are thinned.
                        if (sb.Length < 30 && !sb.ToString().Contains("C") && !sb.ToString().Contains("D") &&
                            (sb.ToString().Contains("A") || sb.ToString().Contains("B")))
                        {
                            ProcessedData++; continue;
                        }
                        else
                        {
                            tempDate.Add(dtime); tempValue.Add(value); sb.Length = 0;
                        }
                    }
                    else if (NodeData.Count >= 7000)
                    {
                        // From 7000 points, the same letter rule applies with a limit of 20.
                        if (sb.Length < 20 && !sb.ToString().Contains("C") && !sb.ToString().Contains("D") &&
                            (sb.ToString().Contains("A") || sb.ToString().Contains("B")))
                        {
                            ProcessedData++; continue;
                        }
                        else { tempDate.Add(dtime); tempValue.Add(value); sb.Length = 0; }
                    }
                    else if (NodeData.Count >= 3000)
                    {
                        // From 3000 points, the same letter rule applies with a limit of 8.
                        if (sb.Length < 8 && !sb.ToString().Contains("C") && !sb.ToString().Contains("D") &&
                            (sb.ToString().Contains("A") || sb.ToString().Contains("B")))
                        {
                            ProcessedData++; continue;
                        }
                        else { tempDate.Add(dtime); tempValue.Add(value); sb.Length = 0; }
                    }
                    else
                    {
                        // Below 3000 points, a run is thinned while it is under 4 letters and
                        // holds an A or B. With a 0.5 interval and repeated values within 0.2 of
                        // the last kept one, three are dropped and the fourth is kept.
                        if (sb.Length < 4 && (sb.ToString().Contains("A") || sb.ToString().Contains("B")))
                        {
                            ProcessedData++;
                            continue;
                        }
                        else
                        {
                            tempDate.Add(dtime); tempValue.Add(value); sb.Length = 0;
                        }
                    }
                }
                // Reached only by kept points, so count stays equal to the number of kept values.
                count++;
                ProcessedData++;
            }

            count = 0;
            // Kept points go back into a dictionary keyed by time; the keys stay unique because
            // they come from the input's keys.
            while (count <= tempValue.Count - 1)
            {
                compressedData.Add(tempDate[count], tempValue[count]);
                count++;
            }
        }
        catch (Exception)
        {
        }
        return compressedData;
    }

    private void model_DilutionFactorChanged(object sender, EventArgs e)
    {
    }
    protected void imgbtnSelect_Click(object sender, ImageClickEventArgs e)
    {
        UpdateGraph = false;

        string nodeIDs = "";

        // A selected value of "0" leaves the list unchanged; otherwise the item's text is
        // appended, with a comma when the list already has entries.
        if (ddlNodeGroup.SelectedValue != "0")
        {
            nodeIDs = txtNodeIDs.Text;
            // A substring test: "1A" counts as already present when "11A" is listed, and then
            // nothing is appended.
            if (txtNodeIDs.Text.Contains(ddlNodeGroup.SelectedItem.Text))
                return;
            if (txtNodeIDs.Text == "")
                nodeIDs = ddlNodeGroup.SelectedItem.Text;
            else
                nodeIDs = nodeIDs + "," + ddlNodeGroup.SelectedItem.Text;
            txtNodeIDs.Text = nodeIDs;
        }
    }
    #endregion chart helpers
    #endregion Chart methods
    #region Zooming
    protected void ResetZoom_Button_Click(object sender, EventArgs e)
    {
        // Zoom factors go back to 1 and the series are rebuilt directly; AddChartData clears the
        // collection first, so this replaces what Page_Load drew.
        UpdateGraph = true;

        ChartWebControl1.ZoomOutIncrement = 1f;
        ChartWebControl1.PrimaryXAxis.ZoomFactor = 1f;
        ChartWebControl1.PrimaryYAxis.ZoomFactor = 1f;
        AddChartData();
    }
    protected void ChartWebControl1_ChartRegionClick(object sender, Syncfusion.Web.UI.WebControls.Chart.ChartWebRegionMouseArgs e)
    {
    }
    protected void ChartWebControl1_RefreshCallback(object sender, Syncfusion.Web.UI.WebControls.Shared.CallbackEventArgs e)
    {
    }
    protected void ChartWebControl1_DrillUpDownClick(object sender, Syncfusion.Web.UI.WebControls.Chart.DrillUpDownEventArg e)
    {
    }
    #endregion Zooming

    public WPT_Graph()
    {
    }
}

/*
 * The control shows alarm rows for one node group and a date range in three grids, and lets each
 * grid be downloaded as tab-separated text. btnViewChart_Click checks both date boxes, and only
 * then does populateGridView give three data sources the same select parameters, apart from the
 * alarm type ID, and bind GridView1, GridView2 and GridView3 to them. Each export button passes
 * one grid and a file name to Export, which rebinds that grid without paging and writes it
 * straight into the response. Session must already hold "TempUnitF" before the grids are filled.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class WPT_TableAlarmDetails : System.Web.UI.UserControl
{
    protected System.Web.Profile.DefaultProfile Profile
    {
        // The cast throws InvalidCastException if the context's profile is not a DefaultProfile.
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    //=======================================================================================
    //
    protected void Page_PreRender(object sender, System.EventArgs e)
    {
    }

    //=======================================================================================
    //
    protected void Page_UnLoad(object sender, System.EventArgs e)
    {
    }

    //=======================================================================================
    //
    private void populateGridView()
    {
        int nodeGroupID = 0;

        // When the selected value is not an integer, for example an empty selection, TryParse
        // leaves nodeGroupID at 0, and 0 is what the select receives.
        int.TryParse(ddlNodeGroup.SelectedValue, out nodeGroupID);

        // Parameters are added again on every call, so clearing first keeps a second search from
        // adding the same parameter names twice.
        SqlDataSource2.SelectParameters.Clear();
        SqlDataSource2.SelectParameters.Add("p_NodeGroupID", System.TypeCode.Int32, nodeGroupID.ToString());
        // The date text boxes are converted to DateTime when the query runs; btnViewChart_Click
        // has checked that they can be read.
        SqlDataSource2.SelectParameters.Add("p_AlarmStartDate", System.TypeCode.DateTime, txtStartDate.Text);
        SqlDataSource2.SelectParameters.Add("p_AlarmEndDate", System.TypeCode.DateTime, txtEndDate.Text);
        // Session must hold "TempUnitF"; if the key is missing, ToString is called on null and
        // throws NullReferenceException.
        SqlDataSource2.SelectParameters.Add("TempUnitF", System.TypeCode.Int32, Session["TempUnitF"].ToString());

        // The three blocks differ only in this alarm type ID: 2 here, 5 for GridView2 and 4 for
        // GridView3.
        SqlDataSource2.SelectParameters.Add("p_AlarmTypeID", System.TypeCode.Int32, "2");
        SqlDataSource2.DataBind();
        // Binding the grid through DataSourceID runs the select with the parameters just set.
        GridView1.DataSourceID = SqlDataSource2.ID;
        GridView1.DataBind();

        SqlDataSource3.SelectParameters.Clear();
        SqlDataSource3.SelectParameters.Add("p_NodeGroupID", System.TypeCode.Int32, nodeGroupID.ToString());
        SqlDataSource3.SelectParameters.Add("p_AlarmStartDate", System.TypeCode.DateTime, txtStartDate.Text);
        SqlDataSource3.SelectParameters.Add("p_AlarmEndDate", System.TypeCode.DateTime, txtEndDate.Text);
        SqlDataSource3.SelectParameters.Add("TempUnitF", System.TypeCode.Int32, Session["TempUnitF"].ToString());

        SqlDataSource3.SelectParameters.Add("p_AlarmTypeID", System.TypeCode.Int32, "5");
        SqlDataSource3.DataBind();
        GridView2.DataSourceID = SqlDataSource3.ID;
        GridView2.DataBind();

        SqlDataSource4.SelectParameters.Clear();
        SqlDataSource4.SelectParameters.Add("p_NodeGroupID", System.TypeCode.Int32, nodeGroupID.ToString());
        SqlDataSource4.SelectParameters.Add("p_AlarmStartDate", System.TypeCode.DateTime, txtStartDate.Text);
        SqlDataSource4.SelectParameters.Add("p_AlarmEndDate", System.TypeCode.DateTime, txtEndDate.Text);
        SqlDataSource4.SelectParameters.Add("TempUnitF", System.TypeCode.Int32, Session["TempUnitF"].ToString());

        SqlDataSource4.SelectParameters.Add("p_AlarmTypeID", System.TypeCode.Int32, "4");
        SqlDataSource4.DataBind();
        GridView3.DataSourceID = SqlDataSource4.ID;
        GridView3.DataBind();
    }

    //=======================================================================================
    //
    protected void btnViewChart_Click(object sender, EventArgs e)
    {
        DateTime dtDate;
        // A date that cannot be read would make the select fail; an empty one finds no rows.
        if ((txtStartDate.Text == "" || DateTime.TryParse(txtStartDate.Text, out dtDate)) && (txtEndDate.Text == "" || DateTime.TryParse(txtEndDate.Text, out dtDate)))
        {
            // The grids are refilled only when both dates pass the check above.
            populateGridView();
        }
        else
        {
            // The grids are not rebound here, so they keep whatever they showed before.
            new WPT_Common().DisplayMessageBox(this.Page, "Invalid Date");
        }
    }

    //==========================================================================================
    //
    protected void Export(GridView objGrid, string strExportFileName)
    {
        try
        {
            // With paging off, Rows holds every row of the result instead of one page, and the
            // rebind is needed because Rows reflects only the last bind.
            objGrid.AllowPaging = false;
            // Re bind data
            objGrid.DataBind();
            HttpContext currentContext = HttpContext.Current;

            // Any output already buffered is dropped, so the download holds only the grid text.
            currentContext.Response.Clear();

            // Get column count
            int column = objGrid.Columns.Count;

            // Write the header
            for (int i = 0; i <= column - 1; i++)
            {
                // A tab follows every header, the last included, so two columns "A" and "B" give
                // "A\tB\t" before the newline.
                currentContext.Response.Write(objGrid.Columns[i].HeaderText.ToString() + '\t');
            }

            currentContext.Response.Write(Environment.NewLine);

            // Write datarows
            foreach (GridViewRow row in objGrid.Rows)
            {
                for (int i = 0; i <= column - 1; i++)
                {
                    // Cells are written in column order with every semicolon removed, so "a;b" is
                    // written as "ab".
                    currentContext.Response.Write(row.Cells[i].Text.Replace(";", string.Empty) + '\t');
                }

                currentContext.Response.Write(Environment.NewLine);
            }

            currentContext.Response.ContentType = "text/csv";
            // The browser is told to save the text as an attachment under the name the caller
            // passed.
            currentContext.Response.AppendHeader("Content-Disposition", "attachment; filename=" + strExportFileName);
            // Response.End ends the request by throwing ThreadAbortException, which the catch
            // below lets through (Mono at times loses an abort that a catch swallows); everything
            // written so far is sent as the download, so no later page output follows.
            currentContext.Response.End();
        }
        catch (Exception objException) when (!(objException is System.Threading.ThreadAbortException))
        {
        }
    }
    //=======================================================================================
    //
    protected void TempAlarmExport_Button_Click(object sender, EventArgs e)
    {
        // Each export button pairs one grid with its own file name and otherwise behaves the same.
        Export(GridView1, "WPTTempAlarmDetails_Report.xls");
    }

    //=======================================================================================
    //
    protected void DefectiveNodeLAlarm_Button_Click(object sender, EventArgs e)
    {
        Export(GridView2, "WPTDefectiveNameAlarmDetails_Report.xls");
    }

    //=======================================================================================
    //
    protected void BatteryAlarm_Button0_Click(object sender, EventArgs e)
    {
        Export(GridView3, "WPTBatteryAlarmDetails_Report.xls");
    }
}

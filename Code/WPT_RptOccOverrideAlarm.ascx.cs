/*
 * Builds a Crystal report of override alarms for a node group and a date range, shows it in the
 * page's viewer, and fills its three parameters from the dropdown and the two date boxes.
 * Page_Init builds the report once with the viewer hidden. On the first request, PreRender builds
 * it again and shows it, and on postback either button handler does the same. Every build goes
 * through ReportViewer: it releases the prior document, loads a temp copy, applies database logon
 * from "WPTConnectionString", then sets the parameters. The count field makes the first parameter
 * pass of each control instance differ from later ones.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

public partial class WPT_RptOccOverrideAlarm : System.Web.UI.UserControl
{
    /// <summary>
    /// Document held by the viewer; it is replaced on each build and closed at unload.
    /// </summary>
    ReportDocument rptDoc;
    /// <summary>
    /// Number of parameter passes made by this instance, so it is zero at the start of every
    /// request, when the control is created anew.
    /// </summary>
    int count;
    protected void Page_PreRender(object sender, EventArgs e)
    {
        if (!IsPostBack)
            loadDefaultReport();
    }
    protected void Page_UnLoad(object sender, EventArgs e)
    {
        // Only a loaded document is closed and disposed, so calling this before any load, or a
        // second time, does nothing.
        if (rptDoc != null && rptDoc.IsLoaded == true)
        {
            rptDoc.Close();
            rptDoc.Dispose();
        }
    }

    private void loadDefaultReport()
    {
        CrystalReportViewer1.Visible = true;
        ReportViewer("CrystalReport2.rpt");
    }
    private void ConfigureCrystalReports()
    {
        CrystalReportViewer1.Visible = false;
        ReportViewer("TrendCrystal.rpt");
    }
    private void Page_Init(object sender, System.EventArgs e)
    {
        // Init runs before posted data is restored, so any text this pass writes into the boxes is
        // later overwritten by posted values.
        ConfigureCrystalReports();
    }
    private void ReportViewer(String rptName)
    {
        try
        {
            // The path always names the same file under Reports, whatever rptName is passed.
            String rptPath = Server.MapPath("Reports\\" + "WPT_RptOccOverrideAlarm.rpt");
            ConnectionInfo connectionInfo = new ConnectionInfo();
            SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder();
            scsb.ConnectionString = ConfigurationManager.ConnectionStrings["WPTConnectionString"].ConnectionString;
            // Server, database, user and password come from the parsed connection string, so the
            // report's tables log on where the rest of the site does.
            connectionInfo.ServerName = scsb.DataSource;
            connectionInfo.DatabaseName = scsb.InitialCatalog;
            connectionInfo.UserID = scsb.UserID;
            connectionInfo.Password = scsb.Password;
            // A report built earlier on this request is released, as at unload, before it is replaced.
            Page_UnLoad(this, EventArgs.Empty);
            rptDoc = new ReportDocument();
            rptDoc.Load(rptPath, OpenReportMethod.OpenReportByTempCopy);
            CrystalReportViewer1.ReportSource = rptDoc;
            SetDBLogonForReport(connectionInfo);
            CrystalReportViewer1.DataBind();
            setReportParameters();
        }

        catch (SqlException sqlex)
        {
            Response.Write(sqlex.Message);
        }
    }

    private void SetDBLogonForReport(ConnectionInfo connectionInfo)
    {
        TableLogOnInfos tableLogonInfos = CrystalReportViewer1.LogOnInfo;
        // Each table of the report gets the same connection details.
        foreach (TableLogOnInfo tableLogonInfo in tableLogonInfos)
        {
            tableLogonInfo.ConnectionInfo = connectionInfo;
        }
    }

    private void setReportParameters()
    {
        ParameterFields paramFields = new ParameterFields();
        ParameterField paramField = new ParameterField();
        ParameterField paramField2 = new ParameterField();
        ParameterField paramField3 = new ParameterField();
        paramField.ParameterFieldName = "@p_NodeGroupID";
        paramField2.ParameterFieldName = "@p_AlarmStartDate";
        paramField3.ParameterFieldName = "@p_AlarmEndDate";
        ParameterDiscreteValue discreteValue = new ParameterDiscreteValue();
        ParameterDiscreteValue discreteValue2 = new ParameterDiscreteValue();
        ParameterDiscreteValue discreteValue3 = new ParameterDiscreteValue();
        int nodeGroupID = 0;
        DateTime date = DateTime.Now;
        // On the first pass, both boxes are set to today and the node group defaults to "0". Those
        // values are sent to the report, and then the boxes are cleared again at the end of this branch.
        if (count == 0)
        {
            txtStartDate.Text = DateTime.Now.ToShortDateString();
            txtEndDate.Text = DateTime.Now.ToShortDateString();
            if (ddlNodeGroup.SelectedValue == "")
                ddlNodeGroup.SelectedValue = "0";
            if (int.TryParse(ddlNodeGroup.SelectedValue, out nodeGroupID))
                discreteValue.Value = nodeGroupID;
            else
                discreteValue.Value = 0;

            if (DateTime.TryParse(txtStartDate.Text, out date))
                discreteValue2.Value = date.ToShortDateString();
            else
                discreteValue2.Value = DateTime.Now.ToShortDateString();
            if (DateTime.TryParse(txtEndDate.Text, out date))
                discreteValue3.Value = date.ToShortDateString();
            else
                discreteValue3.Value = DateTime.Now.AddDays(1).ToShortDateString();
            ddlNodeGroup.SelectedValue = "0";
            txtStartDate.Text = ""; txtEndDate.Text = "";
            count++;
        }
        else
        {
            // An empty selection is treated as group "0".
            if (ddlNodeGroup.SelectedValue == "")
                ddlNodeGroup.SelectedValue = "0";
            if (int.TryParse(ddlNodeGroup.SelectedValue, out nodeGroupID))
                discreteValue.Value = nodeGroupID;
            else
                discreteValue.Value = int.Parse(ddlNodeGroup.SelectedValue, System.Globalization.NumberStyles.AllowHexSpecifier);

            // An empty or unparsable start date becomes today, and the end date below becomes
            // tomorrow. On a first request the Init pass has already cleared both boxes, so the
            // report PreRender shows runs from today to tomorrow.
            if (DateTime.TryParse(txtStartDate.Text, out date))
                discreteValue2.Value = date.ToShortDateString();
            else
                discreteValue2.Value = DateTime.Now.ToShortDateString();
            if (DateTime.TryParse(txtEndDate.Text, out date))
                discreteValue3.Value = date.ToShortDateString();
            else
                discreteValue3.Value = DateTime.Now.AddDays(1).ToShortDateString();
        }
        // Dates are passed as short date strings in the server's current culture, not as DateTime
        // values.
        paramField.CurrentValues.Add(discreteValue);
        paramField2.CurrentValues.Add(discreteValue2);
        paramField3.CurrentValues.Add(discreteValue3);
        paramFields.Add(paramField);
        paramFields.Add(paramField2);
        paramFields.Add(paramField3);
        // Assigning a new collection replaces any parameter values the viewer kept from an earlier
        // build in this request.
        CrystalReportViewer1.ParameterFieldInfo = paramFields;
    }
    protected void btnViewChart_Click(object sender, EventArgs e)
    {
        // By this point the Init pass has raised count to 1, so the posted group and dates are
        // used.
        CrystalReportViewer1.Visible = true;
        ReportViewer("CrystalReport2.rpt");
    }
    protected void btnViewChart_Click1(object sender, EventArgs e)
    {
        // Does the same as btnViewChart_Click.
        CrystalReportViewer1.Visible = true;
        ReportViewer("CrystalReport2.rpt");
    }
}

/*
 * Shows a Crystal Reports network-details report in a viewer and lets the user pick the
 * temperature unit to display. Each build of the report loads a temporary copy of the .rpt file
 * and takes the server, database and login from the "WPTConnectionString" connection string. It
 * then hands them to every table logon of the viewer. The report is built at Init on every
 * request, at PreRender on the first request and on the view button. The chosen unit is written to
 * the local-machine registry and to session, and session sets the drop-down on each render.
 */
using Microsoft.Win32;
using System;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Web;
public class WPT_RptNetworkDetails : System.Web.UI.UserControl
{
    protected Button btnViewChart;
    protected Label Label1;
    protected DropDownList TempDisplay_DropDownList;
    protected Button Update_Button;
    protected CrystalReportViewer CrystalReportViewer1;
    protected CrystalReportSource CrystalReportSource1;

    /// <summary>
    /// Holds the current report for this request; Page_UnLoad closes and disposes it once it is
    /// loaded.
    /// </summary>
    private ReportDocument rptDoc;               //To load main report

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }
    protected void Page_PreRender(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            loadDefaultReport();
        }


        // The session value is compared with "1"; any other value, including none, selects °C.
        // This runs on every request, so the drop-down always shows the unit stored in session.
        if (Session["TempUnitF"] == "1")
        {
            TempDisplay_DropDownList.SelectedValue = "°F";
        }
        else
        {
            TempDisplay_DropDownList.SelectedValue = "°C";
        }
    }
    protected void Page_UnLoad(object sender, EventArgs e)
    {
        if (rptDoc != null && rptDoc.IsLoaded == true)
        {
            rptDoc.Close();
            rptDoc.Dispose();

        }

    }

    private void loadDefaultReport()
    {
        CrystalReportViewer1.Visible = true;
        ReportViewer();
    }

    private void ConfigureCrystalReports()
    {
        ReportViewer();

    }

    private void Page_Init(object sender, EventArgs e)
    {
        ConfigureCrystalReports();
    }

    /// <summary>
    /// This function will display the network details report in CrystalReportViewer
    /// </summary>
    private void ReportViewer()
    {
        try
        {

            string rptPath = Server.MapPath(@"Reports\WPT_RptNetworkDetails.rpt");

            ConnectionInfo myconnectionInfo = new ConnectionInfo();

            SqlConnectionStringBuilder mybuilder = new SqlConnectionStringBuilder(
                 ConfigurationManager.ConnectionStrings["WPTConnectionString"].ConnectionString);

            myconnectionInfo.ServerName = mybuilder.DataSource;
            myconnectionInfo.DatabaseName = mybuilder.InitialCatalog;
            myconnectionInfo.UserID = mybuilder.UserID;
            myconnectionInfo.Password = mybuilder.Password;


            // A report built earlier on this request is released, as at unload, before it is replaced.
            Page_UnLoad(this, EventArgs.Empty);
            rptDoc = new ReportDocument();

            // OpenReportByTempCopy opens a temporary copy of the file rather than the file itself.
            rptDoc.Load(rptPath, OpenReportMethod.OpenReportByTempCopy);
            CrystalReportViewer1.ReportSource = rptDoc;
            // Runs after ReportSource is set, so the logon loop works on the tables of the report
            // just loaded.
            SetDBLogonForReport(myconnectionInfo);
            CrystalReportViewer1.DataBind();
        }
        catch (SqlException sqlex)
        {
            // Only SQL errors are caught, and their message is written straight into the response;
            // other exceptions propagate.
            Response.Write(sqlex.Message);
        }
    }

    /// <summary>
    /// This function is used to set data base login credential
    /// </summary>
    /// <param name="connectionInfo"></param>
    private void SetDBLogonForReport(ConnectionInfo connectionInfo)
    {

        // The same ConnectionInfo object is given to every table, so all tables log on to the one
        // database named in the connection string.
        CrystalDecisions.Shared.TableLogOnInfos tableLogOnInfos = CrystalReportViewer1.LogOnInfo;
        foreach (TableLogOnInfo tableLogOnInfo in tableLogOnInfos)
        {
            tableLogOnInfo.ConnectionInfo = connectionInfo;

        }
    }

    /// <summary>
    /// This button click event will refresh the crystal report to update latest data if any
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnViewChart_Click(object sender, EventArgs e)
    {
        CrystalReportViewer1.Visible = true;
        ReportViewer();
    }

    protected void Update_Button_Click(object sender, EventArgs e)
    {
        RegistryKey key;

        // Defaults to "1" (°F); only an explicit °C selection stores "0".
        string tempUnitF = "1";
        key = Registry.LocalMachine.OpenSubKey(@"Software\BelmeTec", true);
        if (TempDisplay_DropDownList.SelectedValue == "°C")
        {
            tempUnitF = "0";
        }
        // The value is saved as TemperatureUnit_F under the machine-wide key opened for writing.
        // It is then copied into session so that this user's next render shows it.
        key.SetValue("TemperatureUnit_F", tempUnitF);
        key.Close();
        Session["TempUnitF"] = tempUnitF;
    }
}

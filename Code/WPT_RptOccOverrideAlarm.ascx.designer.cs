public partial class WPT_RptOccOverrideAlarm
{
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.DropDownList ddlNodeGroup;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.TextBox txtStartDate;
    protected System.Web.UI.WebControls.ImageButton btnFromDate;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.TextBox txtEndDate;
    protected System.Web.UI.WebControls.ImageButton btnEndDate;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected System.Web.UI.WebControls.Button btnViewChart;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    protected CrystalDecisions.Web.CrystalReportViewer CrystalReportViewer1;
    protected CrystalDecisions.Web.CrystalReportSource CrystalReportSource1;
}

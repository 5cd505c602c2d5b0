#pragma warning disable 1591

public partial class WPT_TableAlarmDetails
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
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource2;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource3;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource4;
    protected System.Web.UI.WebControls.Label Label5;
    protected System.Web.UI.WebControls.Button TempAlarmExport_Button;
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.Panel Panel1;
    protected System.Web.UI.WebControls.Label Label6;
    protected System.Web.UI.WebControls.Button DefectiveNodeLAlarm_Button;
    protected System.Web.UI.WebControls.GridView GridView2;
    protected System.Web.UI.WebControls.Panel Panel2;
    protected System.Web.UI.WebControls.Label Label7;
    protected System.Web.UI.WebControls.Button BatteryAlarm_Button0;
    protected System.Web.UI.WebControls.GridView GridView3;
    protected System.Web.UI.WebControls.Panel Panel3;
}

#pragma warning restore 1591

public partial class GroupInfo_Scheduler
{
    protected global::System.Web.UI.WebControls.DropDownList ddlNodeGroup;
    protected global::System.Web.UI.WebControls.Menu Menu1;
    protected global::System.Web.UI.WebControls.MultiView MultiView1;
    protected global::System.Web.UI.WebControls.Label Label5;
    protected global::System.Web.UI.WebControls.TextBox txtOccupancy;
    protected global::System.Web.UI.WebControls.Label Label6;
    protected global::System.Web.UI.WebControls.TextBox txtUnOccupancy;
    protected global::System.Web.UI.WebControls.CheckBox chkIsToDEnabled;
    protected global::NodeMonitorTab_SetPointSettings SetPoints1;
    protected global::NodeMonitorTab_SetPointSettings SetPoints2;
    protected global::System.Web.UI.WebControls.TextBox txtHolidayDay;
    protected global::System.Web.UI.WebControls.TextBox txtHolidayRemarks;
    protected global::System.Web.UI.WebControls.GridView gvHoliday;
    protected global::System.Web.UI.WebControls.TextBox txtSpecialDay;
    protected global::System.Web.UI.WebControls.TextBox txtSpecialDayRemarks;
    protected global::NodeMonitorTab_SetPointSettings SetPoints3;
    protected global::System.Web.UI.WebControls.Button btnAddSpecialDay;
    protected global::System.Web.UI.WebControls.GridView gvSpecialDay;
    protected global::System.Web.UI.WebControls.HiddenField hdnProfileID;
    protected global::WPT_DisplayMessage objWPT_DisplayMessage;
}

public partial class SetUpTab_NetworkSettings
{
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.TextBox txtSetTempMinVal;
    protected global::System.Web.UI.WebControls.RangeValidator RangeValidator1;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::System.Web.UI.WebControls.TextBox txtSetTempMaxVal;
    protected global::System.Web.UI.WebControls.RangeValidator RangeValidator6;
    protected global::System.Web.UI.WebControls.Label Label5;
    protected global::System.Web.UI.WebControls.TextBox txtTempLowLimit;
    protected global::System.Web.UI.WebControls.RangeValidator RangeValidator4;
    protected global::System.Web.UI.WebControls.Label Label6;
    protected global::System.Web.UI.WebControls.TextBox txtTempHighLimit;
    protected global::System.Web.UI.WebControls.RangeValidator RangeValidator3;
    protected global::System.Web.UI.WebControls.DropDownList ddlBatteryLimit;
    protected global::WPT_DisplayMessage objWPT_DisplayMessage;
}

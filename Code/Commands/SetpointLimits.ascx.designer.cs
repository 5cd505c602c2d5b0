public partial class Commands_SetpointLimits
{
    protected global::Commands_CommandSettings CommandSettings1;
    protected global::System.Web.UI.WebControls.Label Label3;
    protected global::System.Web.UI.WebControls.Label lblSetpointLowLimit;
    protected global::System.Web.UI.WebControls.Label Label4;
    protected global::System.Web.UI.WebControls.Label lblSetpointHighLimit;
    protected global::System.Web.UI.WebControls.Label Label8;
    protected global::System.Web.UI.WebControls.TextBox txtSetpointMinVal;
    protected global::System.Web.UI.WebControls.Label Label9;
    protected global::System.Web.UI.WebControls.TextBox txtSetpointMaxVal;
    protected global::System.Web.UI.WebControls.Button btnUpdate;
    protected global::System.Web.UI.WebControls.Panel panelCmdSetpoint;
    protected global::WPT_DisplayMessage objWPT_DisplayMessage;
}

public partial class WPT_AlarmDetailsPopUp
{
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.Label lblNodeID;
    protected global::System.Web.UI.WebControls.Label Label5;
    protected global::System.Web.UI.WebControls.GridView gvAlarmDetails;
    protected global::System.Web.UI.WebControls.Label Label3;
    protected global::System.Web.UI.WebControls.GridView gvSetPointDetails;
    protected global::System.Web.UI.WebControls.Label lblNoSetPoint;
    protected global::System.Web.UI.WebControls.Label Label4;
    protected global::System.Web.UI.WebControls.GridView gvNodeDetails;
    protected global::System.Web.UI.WebControls.Label lblNoNodeDetails;
    protected global::System.Web.UI.WebControls.Panel Panel1;
}

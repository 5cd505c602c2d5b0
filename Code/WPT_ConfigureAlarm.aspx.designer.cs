public partial class WPT_ConfigureAlarm
{
    protected global::System.Web.UI.WebControls.Menu menuAlarm;
    protected global::System.Web.UI.WebControls.MultiView MultiView1;
}

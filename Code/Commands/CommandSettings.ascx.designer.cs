public partial class Commands_CommandSettings
{
    protected global::System.Web.UI.WebControls.RadioButton rbNode;
    protected global::System.Web.UI.WebControls.RadioButton rbNodeGroup;
    protected global::System.Web.UI.WebControls.Panel panelNode;
    protected global::System.Web.UI.WebControls.Label lblNodeOrNodegroup;
    protected global::System.Web.UI.WebControls.DropDownList ddlNode;
    protected global::System.Web.UI.WebControls.DropDownList ddlNodeGroup;
    protected global::System.Web.UI.WebControls.Button btnGo;
}

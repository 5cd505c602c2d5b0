public partial class Common_WPT_NodeGroupList
{
    protected global::System.Web.UI.WebControls.DropDownList ddlNodeGroup;
}

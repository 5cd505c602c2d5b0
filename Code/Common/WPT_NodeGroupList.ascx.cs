/*
 * Wraps a node-group drop-down list as a user control, exposing its selection as an integer ID and
 * display name, plus its visibility and enabled state. The selection-changed handler copies the
 * chosen value and text into private fields.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Common_WPT_NodeGroupList : System.Web.UI.UserControl
{
    private string strNodeGroupName = "";

    #region Exposed Parameters

    private int intNodeGroupID;
    public int NodeGroupID
    {
        get
        {
            // A selected value that is empty or not an integer reads as 0, so "" gives 0 while "7"
            // gives 7.
            if (!int.TryParse(ddlNodeGroup.SelectedValue, out intNodeGroupID)) intNodeGroupID = 0;
            return intNodeGroupID;
        }
        set 
        { 
            // The ID is written back in string form to select the list item with that value.
            if (int.TryParse(value.ToString(), out intNodeGroupID)) ddlNodeGroup.SelectedValue = intNodeGroupID.ToString(); 
            else ddlNodeGroup.SelectedValue = "0"; 
        }
    }

    public string NodeGroupName
    {
        // Returns an empty string when no item is selected.
        get { return ddlNodeGroup.SelectedItem == null ? "" : ddlNodeGroup.SelectedItem.Text; }
        set { ddlNodeGroup.Text = value;}
    }

    public bool Visibility
    {
        set { ddlNodeGroup.Visible = value; }
    } 
    
    private bool blnEnabled;
    public bool Enabled
    {
        get { return ddlNodeGroup.Enabled; }
        set { ddlNodeGroup.Enabled = value; }
    }

    #endregion


    protected void ddlNodeGroup_SelectedIndexChanged(object sender, EventArgs e)
    {
        //Remember the selected NodeGroupID for the next time
        intNodeGroupID = int.Parse(ddlNodeGroup.SelectedValue);
        strNodeGroupName = ddlNodeGroup.SelectedItem.Text;
    }
}

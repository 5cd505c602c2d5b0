using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

// Interface for code behind files of controls which have a button which triggers an operation on the below selection
public interface IGoEvent
{
    // This method will be implemented by the object referenced by each CommandSettings instance on the page
    void btnGoClick();
}

public partial class Commands_CommandSettings : System.Web.UI.UserControl
{

    #region Globals

    private bool blnNodeGroupFlag = false;
    private Int32 intNodeID = 0;
    private Int32 intNodeGroupID = -1;

    #endregion Globals

    #region Properties
    public bool NodeGroupFlag
    {
        // Derived from the radio button on every read, so the setter and blnNodeGroupFlag have no
        // effect on what callers get back.
        get { if (this.rbNode.Checked == true) { return false; } else { return true; } }
        set { blnNodeGroupFlag = value; }
    }
    public int NodeID
    {
        get
        {
            // Each read re-parses the drop-down, so a value given to the setter is replaced. An
            // empty or non-numeric selection gives 0.
            if (!Int32.TryParse(this.ddlNode.SelectedValue, out intNodeID))
            {
                intNodeID = 0;
            }
            return intNodeID;
        }
        set
        {
            intNodeID = value;
        }
    }
    public int NodeGroupID
    {
        get
        {
            // An unparsable or empty selection gives -1, not 0 as the node ID does.
            if (!Int32.TryParse(this.ddlNodeGroup.SelectedValue, out intNodeGroupID))
            {
                intNodeGroupID = -1;
            }
            return intNodeGroupID;
        }
        set
        {
            intNodeGroupID = value;
        }
    }
    public Boolean panelNodeVisible
    {
        set
        {
            this.panelNode.Visible = value;
        }
    }
    public Boolean goButtonVisible
    {
        set
        {
            this.btnGo.Visible = value;
        }
    }


    #endregion // Properties

    #region Event handlers

    protected void rbNode_CheckedChanged(object sender, EventArgs e)
    {
        nodeSelectionChange();
    }

    /// <summary>
    /// The visible list is chosen here, and goEvent later reads that visibility to decide which
    /// value to parse.
    /// </summary>
    private void nodeSelectionChange()
    {
        // Show Node Select
        if (this.rbNode.Checked == true)
        {
            this.ddlNode.Visible = true;
            this.ddlNodeGroup.Visible = false;
            this.lblNodeOrNodegroup.Text = "Node";
            blnNodeGroupFlag = false;
            // Show NodeGroup Select
        }
        else if (this.rbNodeGroup.Checked == true)
        {
            this.ddlNode.Visible = false;
            this.ddlNodeGroup.Visible = true;
            this.lblNodeOrNodegroup.Text = "Node Group";
            blnNodeGroupFlag = true;
        }
    }

    protected void rbNodeGroup_CheckedChanged(object sender, EventArgs e)
    {
        nodeSelectionChange();
    }

    protected void btnGo_Click(object sender, EventArgs e)
    {
        // only trigger the event proceedings if a selection has been made in the visible list
        if (this.ddlNode.Visible ? this.ddlNode.SelectedValue != "" : this.ddlNodeGroup.SelectedValue != "")
        {
            goEvent();
        }

    }
    #endregion // Event Handlers
    private void goEvent()
    {

        // set hidden vars and session vars if certain vars require them
        if (this.ddlNode.Visible == true)
        {
            // Visible node selection 
            // (NodeGroupFlag has been set to false on RB1 check)
            this.blnNodeGroupFlag = false;
            // btnGo_Click has checked that this list has a value.
            this.NodeID = Int32.Parse(this.ddlNode.SelectedValue);
        }
        else
        {
            // Visible nodegroup selection 
            // NodeGroupFlag has been set to true on RB2 check
            this.blnNodeGroupFlag = true;
            this.NodeGroupID = Int32.Parse(this.ddlNodeGroup.SelectedValue);
        }
        
        // Trigger an event on the parent object if the ascx is attached to a page that has this control
        if(this.Parent is IGoEvent)
        {
            IGoEvent goEventControl = (IGoEvent)this.Parent;
            goEventControl.btnGoClick();
        }


    }

}

/*
 * Shows the current setpoint and zone temperature for the group or node picked in the parent
 * page's tree view, and lets the user send a new fixed or delta setpoint. The selection reaches
 * this control only through the parent's hidden fields hdnGroupName, hdnGroupType, hdnGroupValue
 * and hdnTreeViewChange, which both Page_PreRender and btnUpdate_Click read. Readings from the
 * business layer are in Fahrenheit. When Session["TempUnitF"] is "0", values are shown in Celsius
 * and user input is turned back into Fahrenheit before validation and update. Failures go to
 * objWPT_DisplayMessage, with exception text added only when Session["ExceptionDisplayFlag"] is
 * "1".
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;

public class GroupInfo_ChangeSetPoint : System.Web.UI.UserControl {

    protected Label lblGroupName;
    protected Label lblGroupValue;
    protected Label lblSetPointTemp0;
    protected Label lblSetPoint;
    protected Label lblSetPointTemp1;
    protected Label lblZoneTemp;
    protected RadioButton rbtnFixedOption;
    protected RadioButton rbtnDeltaOption;
    protected Panel panelNode0;
    protected Label lblSetPointTemp;
    protected TextBox txtSetPointTemp;
    protected Button btnUpdate;
    protected Button btnCancel;
    protected WPT_DisplayMessage objWPT_DisplayMessage;
    protected Panel Panel1;

    /// <summary>
    /// Both helpers are created with the control instance, so any flag set on objBusinessLayer
    /// lasts only for the current request.
    /// </summary>
    WPT_BusinessLayer objBusinessLayer = new WPT_BusinessLayer();
    WPT_Common objCommon = new WPT_Common();

    /// <summary>
    /// PreRender runs after postback events such as btnUpdate_Click, so the labels filled here show
    /// values read after any update made in the same request.
    /// </summary>
    protected void Page_PreRender(object sender, EventArgs e) {
        try {
            if (IsPostBack) {
                // Get the ParentNode ID and set it back to 0 - this is
                // because the Treeview change checking will use this value
                // to determine if a BCD Warning message has to be displayed
                int nParentNodeID = 0;
                // The labels are filled only when the request carries posted form fields.
                // Otherwise nParentNodeID stays 0.
                if (Request.Form.Count > 0) {
                    // Retrieve group name
                    HiddenField hdnField = (HiddenField)Parent.FindControl("hdnGroupName");
                    lblGroupValue.Text = hdnField.Value;
                    hdnField = (HiddenField)Parent.FindControl("hdnGroupType");
                    String strGroupType = hdnField.Value;
                    if (strGroupType == "GROUP") {
                        lblGroupName.Text = "Group Name";
                        lblSetPoint.Text = "";
                        lblZoneTemp.Text = "";
                    }
                    else {
                        lblGroupName.Text = "Node Name";

                        hdnField = (HiddenField)Parent.FindControl("hdnGroupValue");
                        // A value that is not an integer makes int.Parse throw, and the catch
                        // block below reports it.
                        int nNodeID = int.Parse(hdnField.Value);
                        nParentNodeID = nNodeID;

                        String strCurrentSetpoint = "";
                        String strCurrentNodeTemp = "";
                        objBusinessLayer.GetNodeCurrentTemp(nNodeID, "", ref strCurrentSetpoint, ref strCurrentNodeTemp);

                        if (Session["TempUnitF"].ToString() == "0") {
                            float fNodeTemp = float.Parse(strCurrentNodeTemp);

                            // The integer setpoint is rounded to a whole Celsius degree, while
                            // zone temperature keeps two decimals. For example, 72 °F gives
                            // (72-32)/1.8 = 22.22, which rounds to 22. A zone temperature of 75.5
                            // °F gives 24.17.
                            lblSetPoint.Text = (Math.Round((int.Parse(strCurrentSetpoint) - 32) / 1.8)).ToString();
                            lblZoneTemp.Text = (Math.Round((fNodeTemp - 32.0) / 1.8, 2)).ToString();                          
                        }
                        else {
                            lblSetPoint.Text = strCurrentSetpoint;
                            lblZoneTemp.Text = strCurrentNodeTemp;
                        }
                    }
                    
                    // Clears the displayed message when the tree view selection changed
                    hdnField = (HiddenField)Parent.FindControl("hdnTreeViewChange");
                    if (hdnField.Value == "YES") {
                        objWPT_DisplayMessage.Message = "";
                        objWPT_DisplayMessage.Visible = false;
                    }
                    // The flag is reset so that later postbacks without a tree change keep the
                    // current message.
                    hdnField.Value = "";

                    // When Fahrenheit is used, the captions keep whatever text the markup gives
                    // them.
                    if (Session["TempUnitF"].ToString() == "0") {
                        lblSetPointTemp0.Text = "Current Setpoint (°C)";
                        lblSetPointTemp1.Text = "Current Zone Temp. (°C)";
                        lblSetPointTemp.Text = "Setpoint Temperature (°C)";
                    }
                }

                // For groups, nParentNodeID is still 0, so the check runs with node ID 0.
                int nRetValue = objCommon.IsBCDExist(nParentNodeID);
                if (nRetValue != 0) {
                    // If the user dismisses the confirm dialog, it returns false and the postback
                    // is cancelled.
                    btnUpdate.Attributes.Add("onclick", "javascript:return confirm('" + objCommon.BCDAlertMessage(nParentNodeID, nRetValue, objCommon.constintCmdSetPoint) + "')");                    
                }
                else {
                    // Clear removes every attribute on the button, not only onclick.
                    btnUpdate.Attributes.Clear();
                }
            }
        }
        catch (Exception objEx) {
            if (Session["ExceptionDisplayFlag"].ToString() == "1") {
                objWPT_DisplayMessage.Message = "Failed to get node information." + "System Error. " + objEx.Message;
            }
            else {
                objWPT_DisplayMessage.Message = "Failed to get node information." + "System Error. ";
            }
            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
        }
    }

    /// <summary>
    /// Shows the parent's tree view, its label and its panel, selects the first root node and
    /// resets node styling. The tree is expected to have at least one root node when it is found.
    /// </summary>
    public void makeTreeViewVisible() {
        TreeView tvSetPointGroupStructure = (TreeView)Parent.FindControl("TreeView1");
        Label lblGrpStructure = (Label)Parent.FindControl("lblGroupStructure");
        Panel panelGrpStructure = (Panel)Parent.FindControl("panelTreeview");
        if (tvSetPointGroupStructure != null) {
            tvSetPointGroupStructure.Visible = true;
            tvSetPointGroupStructure.Nodes[0].Select();
            tvSetPointGroupStructure.NodeStyle.Font.Name = "Verdana";
            tvSetPointGroupStructure.NodeStyle.Font.Size = FontUnit.Point(8);
            tvSetPointGroupStructure.NodeStyle.ForeColor = Color.Black;
            tvSetPointGroupStructure.NodeStyle.Font.Underline = false;
        }

        if (lblGrpStructure != null)
            lblGrpStructure.Visible = true;

        if (panelGrpStructure != null)
            panelGrpStructure.Visible = true;
    }
    
    /// <summary>
    /// Turns the entered value into a Fahrenheit string and validates it against the selected group
    /// or node. Only if validation passes does it call UpdateSetPoint. lblSetPoint.Text here holds
    /// the value written during the previous render.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e) {
        try {
            // Get the group type from the selected node of the treeview
            HiddenField hdnField = (HiddenField)Parent.FindControl("hdnGroupType");
            String strGroupType = hdnField.Value;
            String strErrorMessage = "";

            // Get the group value or node_id from the selected node of the treeview            
            hdnField = (HiddenField)Parent.FindControl("hdnGroupValue");
            int nGroupValue = int.Parse(hdnField.Value);
            bool bRetValue = false;
            String strSetpointOption = txtSetPointTemp.Text;
            String strSetpointOptionNode = lblSetPoint.Text;

            // For a fixed setpoint in Celsius, the full conversion is used. For example, 22 °C
            // gives 22*1.8 = 39.6, which rounds to 40, plus 32 gives 72 °F.
            if (Session["TempUnitF"].ToString() == "0" && !rbtnDeltaOption.Checked) {
                strSetpointOption = (((int)Math.Round(int.Parse(txtSetPointTemp.Text) * 1.8)) + 32).ToString();

                // Groups have a blank lblSetPoint, so the current-setpoint conversion applies only
                // to nodes.
                if (strGroupType != "GROUP") {
                    strSetpointOptionNode = (((int)Math.Round(int.Parse(lblSetPoint.Text) * 1.8)) + 32).ToString();
                }
            }
            else if (Session["TempUnitF"].ToString() == "0" && rbtnDeltaOption.Checked) {
                // A delta is a temperature difference, so it is only scaled without the +32
                // offset. For example, 3 °C gives 5.4, which rounds to 5 °F.
                strSetpointOption = ((int)Math.Round(int.Parse(txtSetPointTemp.Text) * 1.8)).ToString();

                if (strGroupType != "GROUP") {
                    strSetpointOptionNode = (((int)Math.Round(int.Parse(lblSetPoint.Text) * 1.8)) + 32).ToString();
                }
            }

            // The delta flag is only ever set to true here. Because the business layer object is
            // created per request, it starts unset on each postback.
            if (rbtnDeltaOption.Checked) {
                objBusinessLayer.DeltaSetpointFlag = true;
            }

            // ValidateSetTemp may fill strErrorMessage. If it returns false and leaves the message
            // empty, a generic message is used.
            if (objBusinessLayer.ValidateSetTemp(strSetpointOption, nGroupValue, strGroupType, strSetpointOptionNode, ref strErrorMessage)) {
                if (strGroupType == "GROUP") {
                    bRetValue = objBusinessLayer.UpdateSetPoint(nGroupValue, strGroupType, strSetpointOption, Session["UserID"].ToString());
                }
                else {
                    bRetValue = objBusinessLayer.UpdateSetPoint(nGroupValue, strGroupType, strSetpointOption, Session["UserID"].ToString());
                }

                if (!bRetValue) {
                    strErrorMessage = objBusinessLayer.ErrorMessage;
                }
            }
            else {
                if(strErrorMessage == "")
                    strErrorMessage = "Invalid Setpoint Value.";
            }

            // Success needs both a true result from UpdateSetPoint and an empty error message. The
            // non-short-circuit & evaluates both sides, with the same outcome as &&.
            if (bRetValue & strErrorMessage == "") {
                objWPT_DisplayMessage.Message = "Successfully updated.";
                objWPT_DisplayMessage.DisplayMessageBox();
                objWPT_DisplayMessage.Visible = false;

                // The input box is emptied only after a successful update, so a failed entry stays
                // visible for correction.
                this.txtSetPointTemp.Text = "";
            }
            else {
                objWPT_DisplayMessage.Message = "Failed to update." + strErrorMessage;
                objWPT_DisplayMessage.DisplayError();
                objWPT_DisplayMessage.Visible = true;
            }
        }
        catch (Exception objEx) {
            if (Session["ExceptionDisplayFlag"].ToString() == "1") {
                objWPT_DisplayMessage.Message = "Failed to update. System error. " + objEx.Message;
            }
            else {
                objWPT_DisplayMessage.Message = "Failed to update. System error.";
            }            
            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
        }
    }

    /// <summary>
    /// Cancel only clears the input box and hides any message. Nothing is sent to the business
    /// layer.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e) {
        this.txtSetPointTemp.Text = "";
        objWPT_DisplayMessage.Visible = false;
    }
}

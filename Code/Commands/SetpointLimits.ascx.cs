/*
 * A user control that shows a node's current setpoint low and high limits and sends new limits to
 * one node or to a node group. btnGoClick, the IGoEvent handler, loads the current limits from the
 * node's command status. btnUpdate_Click validates the typed limits and passes them to
 * BCDCommandBuilder. Page_PreRender adds a confirm prompt to the update button and switches the
 * captions to °C. Limits are checked and sent in °F, and when the session's TempUnitF entry tests
 * equal to "0" they are converted to and from °C only where they are shown or typed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Data.SqlTypes;
using WPT_BackChannelDataComponent;

public partial class Commands_SetpointLimits : System.Web.UI.UserControl, IGoEvent
{
    protected void Page_PreRender(object sender, EventArgs e)
    {
        // The pending-command confirmation is only added for a single node. Group updates never
        // prompt, so a confirm left from a node is removed.
        if (!CommandSettings1.NodeGroupFlag)
        {
            int intNodeID = CommandSettings1.NodeID;
            WPT_Common objWPTCommon = new WPT_Common();
            // A non-zero result is also passed to BCDAlertMessage to build the prompt text. Zero
            // means no prompt is needed.
            int bcdExistInt = objWPTCommon.IsBCDExist(intNodeID);
            if (bcdExistInt != 0)
            {
                // Returning the confirm result from onclick lets the user cancel the postback, so
                // btnUpdate_Click runs only if they accept.
                btnUpdate.Attributes.Add("onclick", "javascript:return confirm('" + objWPTCommon.BCDAlertMessage(intNodeID, bcdExistInt,objWPTCommon.constintCmdSetpointLimit) + "')");
            }
            else
            {
                // Clear drops every attribute on the button, including an onclick confirm set on
                // an earlier request.
                btnUpdate.Attributes.Clear();
            }
        }
        else
        {
            btnUpdate.Attributes.Clear();
        }
        // Only the captions change here. The values themselves are converted in btnGoClick and
        // btnUpdate_Click.
        if (Session["TempUnitF"] == "0")
        {
            Label3.Text = "Current Setpoint Low Limit (°C)";
            Label4.Text =  "Current Setpoint High Limit (°C)";
            Label8.Text = "Setpoint Low Limit (°C)";
            Label9.Text =  "Setpoint High Limit (°C)";
              
        }
    }

    public void btnGoClick()
    {
        int intNodeID = 0;
        try
        {
            DBComponents objDB = new DBComponents();
            DataTable dtCommand = new DataTable();

            if (!(CommandSettings1.NodeGroupFlag))
            {
                intNodeID = CommandSettings1.NodeID;
                // Only the first row is read, and both limits must be non-null, or else both
                // labels stay "N/A".
                dtCommand = objDB.GetNodeCommandStatus(intNodeID);
                lblSetpointLowLimit.Text = "N/A";
                lblSetpointHighLimit.Text = "N/A";
                if (dtCommand.Rows.Count > 0 && !dtCommand.Rows[0].IsNull("SetpointLowLimit") && !dtCommand.Rows[0].IsNull("SetpointHighLimit"))
                {
                    if (Session["TempUnitF"] == "0")
                    {
                        
                        // Stored limits are whole °F values. (F − 32) / 1.8 is rounded to a whole
                        // °C, so 85 gives 29.44, which becomes 29, and 55 gives 12.78, which
                        // becomes 13.
                        lblSetpointLowLimit.Text = short.Parse(Math.Round((int.Parse(dtCommand.Rows[0]["SetpointLowLimit"].ToString())-32)/1.8).ToString()).ToString();
                        lblSetpointHighLimit.Text = short.Parse(Math.Round((int.Parse(dtCommand.Rows[0]["SetpointHighLimit"].ToString())-32)/1.8).ToString()).ToString();
                    }
                    else
                    {
                        lblSetpointLowLimit.Text = dtCommand.Rows[0]["SetpointLowLimit"].ToString();
                        lblSetpointHighLimit.Text = dtCommand.Rows[0]["SetpointHighLimit"].ToString();
                    }
                }
            }
            else
            {
                // A group has no single current value, so both labels show N/A.
                lblSetpointLowLimit.Text = "N/A";
                lblSetpointHighLimit.Text = "N/A";
            }
            panelCmdSetpoint.Visible = true;
        }
        catch (Exception objEx)
        {
            // When ExceptionDisplayFlag is "1", the exception text is appended to the message.
            // Otherwise only the generic text is shown.
            if (Session["ExceptionDisplayFlag"].ToString() == "1")
            {
                objWPT_DisplayMessage.Message = "Failed to get Command Info..System Error." + objEx.Message;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to get Command Info.";
            }

            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
        }
    }
    
   protected void btnUpdate_Click(object sender, EventArgs e)
    {
        bool blnResult = true;
        string strFailedmessage = "";
        try
        {
           BCDCommandBuilder objBCDCommandBuilder = new BCDCommandBuilder();
            int Min_int =0;
            int Max_int=0;
            // TryParse sets a failed value to 0, so non-numeric input also fails the range check
            // below, and both messages are appended.
            if (!int.TryParse(txtSetpointMinVal.Text,out Min_int) ||!int.TryParse(txtSetpointMaxVal.Text,out Max_int))
            {
                strFailedmessage = "Setpoint high and low limit should be numeric value.";
                blnResult = false;
            }
            if (Session["TempUnitF"] == "0")
            {
                if (blnResult)
                {
                    // Celsius input is converted to °F and rounded, so every later check and the
                    // sent command use °F. For example, 13 becomes 55.4 and then 55, 29 becomes
                    // 84.2 and then 84, and 30 becomes 86 and is rejected.
                    Min_int =(int)Math.Round(int.Parse(txtSetpointMinVal.Text) * 1.8 + 32);
                   Max_int=(int)Math.Round(int.Parse(txtSetpointMaxVal.Text) * 1.8 + 32);
                }
            }
            // Both limits must fall within 55 to 85 °F inclusive.
            if (!(Min_int <= 85 && Min_int >= 55) || !(Max_int >= 55 && Max_int <= 85))
            {
                if (Session["TempUnitF"] == "0")
                {
                    strFailedmessage += "Setpoint low/high limit should be b/w 13°C and 29°C.";
                }
                else
                { strFailedmessage += "Setpoint low/high limit should be b/w 55°F and 85°F."; }
                
                blnResult = false;
            }
            // Equal limits are rejected, because the high limit must be strictly above the low
            // limit.
            if (Max_int <= Min_int)
            {
                strFailedmessage += "Setpoint high limit should be greater than low limit.";
                blnResult = false;
            }
            // A single-node update needs a selected node. Group updates are not checked here.
            if (!CommandSettings1.NodeGroupFlag && CommandSettings1.NodeID==0)
            {
                strFailedmessage += "Invalid NodeID";
                blnResult = false;

            }
            if (blnResult)
            {
                if (!CommandSettings1.NodeGroupFlag)
                {
                    // A node update passes 0 as the group id, and a group update passes 0 as the
                    // node id. The builder's result replaces blnResult.
                    blnResult = objBCDCommandBuilder.ChangeSetPointLimit(CommandSettings1.NodeID,0, Min_int, Max_int);
                }
                else
                {
                    blnResult = objBCDCommandBuilder.ChangeSetPointLimit(0, CommandSettings1.NodeGroupID, Min_int, Max_int);

                }
            }
            // Success needs both a true result and no validation text. A false builder result with
            // no text still reports failure below.
            if(blnResult & strFailedmessage=="")
            {
                objWPT_DisplayMessage.Message = "Successfully Updated.";
                objWPT_DisplayMessage.DisplayMessageBox();
                objWPT_DisplayMessage.Visible = false;
            }
            if (strFailedmessage != "" || !blnResult)
            {
                objWPT_DisplayMessage.Message = "Failed to Update."+strFailedmessage;
                objWPT_DisplayMessage.DisplayError();
                objWPT_DisplayMessage.Visible = true;
            }
        }
        catch (Exception objEx)
        {
            // This catch reports errors the same way as the catch in btnGoClick, with different
            // message text.
            if (Session["ExceptionDisplayFlag"].ToString() == "1")
            {
                objWPT_DisplayMessage.Message = "Failed to Lock.System Error." + objEx.Message;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to Lock.";
            }

            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
        }

}

}

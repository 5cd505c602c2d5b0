/*
 * Shows a node's current temperature setpoint offset and when it was last set, and on request
 * computes a recommended offset from a control pressure the user enters. btnGoClick loads the
 * status without calculating, btnCalculateOffset_Click parses the pressure and runs the same
 * loader with calculation on, and Page_PreRender adjusts the Set Offset button and the labels
 * before rendering. All results and errors go through the shared objWPT_DisplayMessage control.
 * Values read from the database are divided by 1.8 for display when the session temperature unit
 * is "0".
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
using System.Web.Profile;

public class Commands_AutoCalibration : System.Web.UI.UserControl, IGoEvent
{
    protected Commands_CommandSettings CommandSettings1;
    protected Label Label5;
    protected Label lblCurrentOffsetTemp;
    protected Label Label10;
    protected Label lblLastOffsetTempTime;
    protected Panel panelNode0;
    protected Label Label11;
    protected TextBox txtControlPressure;
    protected Button btnCalculateOffset;
    protected Label Label7;
    protected TextBox txtCalcOffset;
    protected Button btnSetOffset;
    protected Panel panelCmdTempOffset;
    protected WPT_DisplayMessage objWPT_DisplayMessage;

    protected DefaultProfile Profile => (DefaultProfile)Context.Profile;
    protected ASP.global_asax ApplicationInstance => (ASP.global_asax)Context.ApplicationInstance;

    protected void Page_PreRender(object sender, EventArgs e)
    {
        // Attributes persist across postbacks, so a confirm left from an earlier node is removed.
        btnSetOffset.Attributes.Remove("onclick");
        // The confirm prompt is built only for a single node, not for a node group.
        if (!CommandSettings1.NodeGroupFlag)
        {
            int nodeId = CommandSettings1.NodeID;
            var Common = new WPT_Common();
            int pendingCommandType = Common.IsBCDExist(nodeId);
            // A nonzero result makes the browser ask before posting back, and choosing Cancel
            // returns false so no click event is sent.
            if (pendingCommandType != 0)
            {
                btnSetOffset.Attributes.Add("onclick", "javascript:return confirm('" + Common.BCDAlertMessage(nodeId, pendingCommandType, Common.constintCmdTempOffset) + "')");
            }
        }

        if (Session["TempUnitF"] == "0") {
            Label5.Text = "Setpoint Offset(°C)";
            Label7.Text = "Recommended Setpoint Offset (°C)";
        }
    }

    /// <summary>
    /// Resets the form for a newly chosen node, loading only the status, with no calculation and an
    /// empty pressure field.
    /// </summary>
    public void btnGoClick()
    {
        // An earlier message is hidden first, so a warning or error of this load stays shown.
        objWPT_DisplayMessage.Visible = false;
        calculateSetpointOffset(false, 0);
        panelCmdTempOffset.Visible = true;
        txtControlPressure.Text = "";
        txtCalcOffset.Text = "";
    }

    /// <summary>
    /// Whatever the node state, this handler only displays the six-months message; no offset is
    /// written here.
    /// </summary>
    protected void btnSetOffset_Click(object sender, EventArgs e)
    {
        try
        {
            objWPT_DisplayMessage.Message = "Six months of data is needed to perform an accurate calibration";
            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
        }
        catch (Exception exc)
        {
            if (Session["ExceptionDisplayFlag"].ToString() == "1")
            {
                objWPT_DisplayMessage.Message = "Failed to Update." + "System Error." + exc.Message;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to Update.";
            }
            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
        }
    }

    protected void btnCalculateOffset_Click(object sender, EventArgs e)
    {
        int iControlPressure = 0;
        // Text that is not a whole number, such as "12.5" or an empty box, shows an error and
        // skips the database call.
        if (int.TryParse(txtControlPressure.Text, out iControlPressure))
        {
            calculateSetpointOffset(true, iControlPressure);
        }
        else
        {
            objWPT_DisplayMessage.Message = "Invalid Control Pressure";
            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
        }
    }

    /// <summary>
    /// Fills the current-offset labels from GetNodeCommandStatus and, when CalculateFlag is set,
    /// asks GetTempOffset for a recommended offset. Any exception, including from int.Parse on
    /// non-integer offset text, lands in the catch and shows a generic failure.
    /// </summary>
    private void calculateSetpointOffset(Boolean CalculateFlag, int ControlPressure)
    {
        int iNodeID = 0;
        string strCalculatedOffset = "";
        string errMessage = "";
        try
        {
            DBComponents objDBComponents = new DBComponents();
            DataTable dt = new DataTable();
            DateTime dLastOffsetTime;
            iNodeID = CommandSettings1.NodeID;

            dt = objDBComponents.GetNodeCommandStatus(iNodeID);
            // "N/A" stays shown when no row comes back or the column is null.
            lblCurrentOffsetTemp.Text = "N/A";
            lblLastOffsetTempTime.Text = "N/A";

            if (dt.Rows.Count > 0)
            {
                if (!dt.Rows[0].IsNull("TempOffsetValue"))
                {
                    lblCurrentOffsetTemp.Text = dt.Rows[0]["TempOffsetValue"].ToString();
                    if (Session["TempUnitF"] == "0")
                    {
                        string strTempOffset = dt.Rows[0]["TempOffsetValue"].ToString();
                        if (strTempOffset != "")
                        {
                            // The offset is a temperature difference, so it is divided by 1.8 with
                            // no 32 shift, for example 7 / 1.8 = 3.89, rounded to 4.
                            lblCurrentOffsetTemp.Text = Math.Round(int.Parse(strTempOffset) / 1.8).ToString();
                        }
                    }
                }
                if (!dt.Rows[0].IsNull("LastOffsetTime"))
                {
                    lblLastOffsetTempTime.Text = dt.Rows[0]["LastOffsetTime"].ToString();
                    dLastOffsetTime = DateTime.Parse(dt.Rows[0]["LastOffsetTime"].ToString());
                    // For an offset last set on Jan 15, the warning shows through Jul 14 and stops
                    // on Jul 15; it only warns and does not block calculation.
                    if (dLastOffsetTime.AddMonths(6).Date > DateTime.Now.Date)
                    {
                        objWPT_DisplayMessage.Message = "Six months of data is needed to perform an accurate calibration";
                        objWPT_DisplayMessage.DisplayError();
                        objWPT_DisplayMessage.Visible = true;
                    }
                }
            }

            if (CalculateFlag)
            {
                if (objDBComponents.GetTempOffset(iNodeID, ControlPressure, ref strCalculatedOffset, ref errMessage))
                {
                    txtCalcOffset.Text = strCalculatedOffset;
                    // Set Offset is enabled only after a successful calculation and disabled again
                    // when it fails.
                    btnSetOffset.Enabled = true;
                    if (Session["TempUnitF"] == "0")
                    {
                        if (strCalculatedOffset != "")
                        {
                            txtCalcOffset.Text = Math.Round(int.Parse(strCalculatedOffset) / 1.8).ToString();
                        }
                    }
                    // A successful calculation hides any message, including the six-months warning
                    // set just above.
                    objWPT_DisplayMessage.Visible = false;
                }
                else
                {
                    objWPT_DisplayMessage.Message = errMessage;
                    objWPT_DisplayMessage.DisplayError();
                    objWPT_DisplayMessage.Visible = true;
                    btnSetOffset.Enabled = false;
                }
            }
        }
        catch (Exception exc)
        {
            if (Session["ExceptionDisplayFlag"].ToString() == "1")
            {
                objWPT_DisplayMessage.Message = "Failed to get Command Info.." + "System Error." + exc.Message;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to get Command Info.";
            }
            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
        }
    }
}

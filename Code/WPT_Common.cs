using System;
using System.Globalization;
using System.Web;
using System.Web.UI;

/// <summary>
/// Helpers shared by the pages: back-channel command types and checks, hex IDs and message boxes.
/// </summary>
public class WPT_Common
{
    #region Back-channel command types

    public readonly int constintCmdSetPoint = 1;
    public readonly int constintCmdSetpointLimit = 2;
    public readonly int constintCmdTempOffset = 3;

    #endregion

    /// <summary>
    /// The command type of the node's newest unsent command, 0 when it has none.
    /// </summary>
    public int IsBCDExist(int intNodeID)
    {
        object objCommandType = new DBComponents().ExecuteScalar(
            "SELECT CommandTypeID FROM WPT_BackChannelCommands WHERE NodeID = @NodeID AND IsSent = 0 ORDER BY ID DESC LIMIT 1", "@NodeID", intNodeID);
        return objCommandType == null ? 0 : Convert.ToInt32(objCommandType);
    }

    /// <summary>
    /// The confirm text for a node that has an unsent command; it holds no quote, so it fits a script string.
    /// </summary>
    public string BCDAlertMessage(int intNodeID, int intPendingCommandType, int intCommandType)
    {
        return "Node " + intNodeID.ToString("X4") + " has a pending " + getCommandName(intPendingCommandType)
            + " command that has not been sent yet. Do you want to send a new " + getCommandName(intCommandType) + " command?";
    }

    private string getCommandName(int intCommandType)
    {
        if (intCommandType == constintCmdSetPoint)
            return "Setpoint";
        if (intCommandType == constintCmdSetpointLimit)
            return "Setpoint Limit";
        if (intCommandType == constintCmdTempOffset)
            return "Temperature Offset";
        return "unknown";
    }

    /// <summary>
    /// Hex text to its decimal string, e.g. "0101" gives "257"; "" when the text is not hex.
    /// </summary>
    public string ParseHextoString(string strHex)
    {
        int intValue;
        if (int.TryParse(strHex.Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out intValue))
            return intValue.ToString();
        return "";
    }

    /// <summary>
    /// Shows the message in an alert box when the page loads.
    /// </summary>
    public void DisplayMessageBox(Page objPage, string strMessage)
    {
        objPage.ClientScript.RegisterStartupScript(objPage.GetType(), "WPTMessageBox", "alert('" + HttpUtility.JavaScriptStringEncode(strMessage) + "');", true);
    }
}

/*
 * Applies the site's rules for nodes, node groups, set points and profiles on top of DBComponents,
 * through its shared helpers and its public queries. A page sets the instance properties first,
 * DeltaSetpointFlag, or SpecialDayFlag with SpecialDay, and these then change how later calls on
 * the same instance read their values. UpdateSetPoint expects ValidateSetTemp to have passed for
 * the same values before it queues one back-channel command per node. Errors come back as a false
 * result with ErrorMessage or a ref error string; database failures surface as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// Business rules over DBComponents: nodes, node groups, set points and profiles.
/// </summary>
public class WPT_BusinessLayer
{
    /// <summary>
    /// One DBComponents instance serves every method; it holds no connection, so reusing it carries
    /// no state between calls.
    /// </summary>
    DBComponents objDBComponents = new DBComponents();
    WPT_Common objCommon = new WPT_Common();

    #region Properties

    /// <summary>
    /// AddNode, UpdateSetPoint and UpdateProfile set this on failure, and none of them clears it on
    /// success, so it can still hold an earlier message.
    /// </summary>
    private string strErrorMessage = "";
    public string ErrorMessage
    {
        get { return strErrorMessage; }
        set { strErrorMessage = value; }
    }

    // When set, the value given to ValidateSetTemp and UpdateSetPoint is a change of the current set point.
    private bool blnDeltaSetpointFlag = false;
    public bool DeltaSetpointFlag
    {
        get { return blnDeltaSetpointFlag; }
        set { blnDeltaSetpointFlag = value; }
    }

    // When set, UpdateProfile stores SpecialDay as the profile's date.
    private bool blnSpecialDayFlag = false;
    public bool SpecialDayFlag
    {
        get { return blnSpecialDayFlag; }
        set { blnSpecialDayFlag = value; }
    }

    private DateTime dtSpecialDay;
    public DateTime SpecialDay
    {
        get { return dtSpecialDay; }
        set { dtSpecialDay = value; }
    }

    #endregion

    #region Nodes and Node Groups

    public int GetMaxNodeID()
    {
        // IFNULL turns the NULL MAX of an empty table into 0, so the first suggested ID is 1; with
        // nodes up to 5 it returns 6.
        return Convert.ToInt32(objDBComponents.ExecuteScalar("SELECT IFNULL(MAX(ID), 0) + 1 FROM WPT_Nodes"));
    }

    public int GetMaxNodeGroupID()
    {
        // The same rule applies to groups: an empty table gives 1.
        return Convert.ToInt32(objDBComponents.ExecuteScalar("SELECT IFNULL(MAX(NodeGroupID), 0) + 1 FROM WPT_NodeGroup"));
    }

    /// <summary>
    /// Adds the node, or updates it when blnUpdate is true.
    /// </summary>
    public bool AddNode(int intNodeID, int intUnit, string strNodeName, string strLocation, bool blnUpdate, string strBacnetID, string strOffsetValue, string strUserID)
    {
        int intOffsetValue = 0;
        // An empty or non-numeric offset leaves intOffsetValue at 0, because TryParse sets its out
        // value to 0 on failure.
        int.TryParse(strOffsetValue, out intOffsetValue);
        if (!blnUpdate)
        {
            // The existence check runs first, so a duplicate ID gives a message instead of a
            // database error; ExecuteScalar returns null when no row matches.
            if (objDBComponents.ExecuteScalar("SELECT ID FROM WPT_Nodes WHERE ID = @ID", "@ID", intNodeID) != null)
            {
                strErrorMessage = "Node ID " + intNodeID.ToString("X4") + " already exists.";
                return false;
            }
            return objDBComponents.ExecuteNonQuery("INSERT INTO WPT_Nodes (ID, NodeName, Location, BacnetID, OffsetValue, Unit, CreatedBy) VALUES (@ID, @NodeName, @Location, @BacnetID, @OffsetValue, @Unit, @UserID)",
                "@ID", intNodeID, "@NodeName", strNodeName, "@Location", strLocation, "@BacnetID", strBacnetID, "@OffsetValue", intOffsetValue, "@Unit", intUnit, "@UserID", strUserID) > 0;
        }
        // An update leaves CreatedBy unchanged; a zero count leads to the not-found message below.
        if (objDBComponents.ExecuteNonQuery("UPDATE WPT_Nodes SET NodeName = @NodeName, Location = @Location, BacnetID = @BacnetID, OffsetValue = @OffsetValue, Unit = @Unit WHERE ID = @ID",
            "@ID", intNodeID, "@NodeName", strNodeName, "@Location", strLocation, "@BacnetID", strBacnetID, "@OffsetValue", intOffsetValue, "@Unit", intUnit) > 0)
        {
            return true;
        }
        strErrorMessage = "Node ID " + intNodeID.ToString("X4") + " does not exist.";
        return false;
    }

    /// <summary>
    /// Adds or updates the group; its members are replaced by the comma-separated node IDs.
    /// </summary>
    public bool AddNodeGroup(string strNodeGroupID, string strNodeGroupName, string strDescription, string strSelectedNodes)
    {
        // int.Parse throws on a non-numeric group ID rather than returning false.
        int intNodeGroupID = int.Parse(strNodeGroupID);
        // One batch creates or renames the group and then clears its member list, so the loop
        // below fully replaces the members; an empty strSelectedNodes leaves the group with no
        // members.
        objDBComponents.ExecuteNonQuery(
            "INSERT INTO WPT_NodeGroup (NodeGroupID, NodeGroupName, Description) VALUES (@NodeGroupID, @Name, @Description) " +
            "ON DUPLICATE KEY UPDATE NodeGroupName = @Name, Description = @Description; DELETE FROM WPT_NodeGroupDetails WHERE NodeGroupID = @NodeGroupID",
            "@NodeGroupID", intNodeGroupID, "@Name", strNodeGroupName, "@Description", strDescription);
        // RemoveEmptyEntries skips empty pieces, so "1,,3," adds nodes 1 and 3; int.Parse accepts
        // spaces around each piece.
        foreach (string strNodeID in strSelectedNodes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            objDBComponents.ExecuteNonQuery("INSERT INTO WPT_NodeGroupDetails (NodeGroupID, NodeID) VALUES (@NodeGroupID, @NodeID)",
                "@NodeGroupID", intNodeGroupID, "@NodeID", int.Parse(strNodeID));
        }
        // Always true; a bad node ID throws after the group row has already been written.
        return true;
    }

    #endregion

    #region Set Points

    /// <summary>
    /// The newest reading's set point and zone temperature; both stay as given when the node has none.
    /// </summary>
    public void GetNodeCurrentTemp(int intNodeID, string strUnit, ref string strSetPoint, ref string strNodeTemp)
    {
        // The newest reading wins by CreatedTime, and the higher row ID breaks a tie between
        // readings with the same time.
        DataTable dtReading = objDBComponents.GetDataTable("SELECT SetTemp, AmbientTemp FROM WPT_NodeData WHERE NodeID = @NodeID ORDER BY CreatedTime DESC, ID DESC LIMIT 1", "@NodeID", intNodeID);
        if (dtReading.Rows.Count > 0)
        {
            // A NULL column gives an empty string here, since DBNull.ToString returns ""; the
            // delta callers read "" as no current set point.
            strSetPoint = dtReading.Rows[0]["SetTemp"].ToString();
            strNodeTemp = dtReading.Rows[0]["AmbientTemp"].ToString();
        }
    }

    /// <summary>
    /// A set point (°F) is valid within the network settings' SetPointMinVal..SetPointMaxVal.
    /// </summary>
    public bool ValidateSetTemp(string strSetTemp, ref string strError)
    {
        int intSetTemp;
        // A value that is not a whole number returns false without setting strError.
        if (!int.TryParse(strSetTemp, out intSetTemp))
        {
            return false;
        }
        // Reads the limits from the single network settings row on every call.
        DataRow drSettings = objDBComponents.GetNwSettings().Tables[0].Rows[0];
        int intMin = Convert.ToInt32(drSettings["SetPointMinVal"]);
        int intMax = Convert.ToInt32(drSettings["SetPointMaxVal"]);
        // Both ends are allowed: with limits 60 and 80, both 60 and 80 pass, while 81 fails with
        // the message below.
        if (intSetTemp < intMin || intSetTemp > intMax)
        {
            strError = "Setpoint should be between " + intMin + "°F and " + intMax + "°F.";
            return false;
        }
        return true;
    }

    /// <summary>
    /// Validates a set point for a node or a group (group 0 = all nodes). With DeltaSetpointFlag the value
    /// is a change, and the node's (strNodeSetPoint) or each group node's current set point plus it must be valid.
    /// </summary>
    public bool ValidateSetTemp(string strSetTemp, int intGroupValue, string strGroupType, string strNodeSetPoint, ref string strError)
    {
        if (!blnDeltaSetpointFlag)
        {
            // Without the delta flag the value is an absolute set point, and only the range check
            // applies.
            return ValidateSetTemp(strSetTemp, ref strError);
        }
        int intDelta;
        if (!int.TryParse(strSetTemp, out intDelta))
        {
            return false;
        }
        // Any group type other than "GROUP" is a single node whose current set point the caller
        // passes in.
        if (strGroupType != "GROUP")
        {
            int intCurrent;
            if (!int.TryParse(strNodeSetPoint, out intCurrent))
            {
                strError = "No current setpoint for node " + intGroupValue.ToString("X4") + ".";
                return false;
            }
            // A current set point of 70 and a change of -3 validate 67.
            return ValidateSetTemp((intCurrent + intDelta).ToString(), ref strError);
        }
        // Every node of the group must pass, and the loop stops at the first failure. An empty
        // group passes here, though UpdateSetPoint then rejects it.
        foreach (int intNodeID in objDBComponents.GetGroupNodeIDs(intGroupValue))
        {
            string strCurrent = "";
            string strNodeTemp = "";
            // An empty result means the node has no reading, or none with a set point.
            GetNodeCurrentTemp(intNodeID, "", ref strCurrent, ref strNodeTemp);
            if (strCurrent == "")
            {
                strError = "No current setpoint for node " + intNodeID.ToString("X4") + ".";
                return false;
            }
            if (!ValidateSetTemp((int.Parse(strCurrent) + intDelta).ToString(), ref strError))
            {
                // The node's hex ID goes in front of the range message, for example "Node 001A:
                // Setpoint should be between ...".
                strError = "Node " + intNodeID.ToString("X4") + ": " + strError;
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Queues a set-point command for the node, or for each node of the group (group 0 = all nodes).
    /// </summary>
    public bool UpdateSetPoint(int intGroupValue, string strGroupType, string strSetTemp, string strUserID)
    {
        List<int> lstNodeIDs = new List<int>();
        // Group type "GROUP" expands to the member nodes, with group 0 meaning every node; any
        // other type treats intGroupValue as one node ID.
        if (strGroupType == "GROUP")
        {
            lstNodeIDs = objDBComponents.GetGroupNodeIDs(intGroupValue);
        }
        else
        {
            lstNodeIDs.Add(intGroupValue);
        }
        // Only the group path can leave this list empty.
        if (lstNodeIDs.Count == 0)
        {
            strErrorMessage = "No nodes in the group.";
            return false;
        }
        foreach (int intNodeID in lstNodeIDs)
        {
            // Parsing here throws for a non-integer value, so the value is expected to have passed
            // ValidateSetTemp first.
            int intSetTemp = int.Parse(strSetTemp);
            if (blnDeltaSetpointFlag)
            {
                string strCurrent = "";
                string strNodeTemp = "";
                GetNodeCurrentTemp(intNodeID, "", ref strCurrent, ref strNodeTemp);
                // With the delta flag each node gets its own current set point plus the change:
                // nodes at 70 and 72 with a change of +2 receive 72 and 74. A node without a
                // current set point makes int.Parse throw, and the delta validation checks for
                // that case first.
                intSetTemp += int.Parse(strCurrent);
            }
            // Queues one set-point command row per node, with Value2 left NULL.
            objDBComponents.QueueCommand(intNodeID, objCommon.constintCmdSetPoint, intSetTemp, null, strUserID);
        }
        return true;
    }

    public void EnableToD(bool blnEnabled, int intNodeGroupID)
    {
        // Writes only the group's ToD flag; its set points are left as they are.
        objDBComponents.ExecuteNonQuery("UPDATE WPT_NodeGroup SET IsToDEnabled = @Enabled WHERE NodeGroupID = @NodeGroupID", "@Enabled", blnEnabled, "@NodeGroupID", intNodeGroupID);
    }

    #endregion

    #region Profiles

    /// <summary>
    /// The group's newest profile of the type, 0 when it has none.
    /// </summary>
    public int GetProfileID(int intProfileTypeID, int intNodeGroupID)
    {
        // The highest ProfileID of that type and group counts as the newest.
        object objProfileID = objDBComponents.ExecuteScalar("SELECT ProfileID FROM WPT_Profiles WHERE ProfileTypeID = @ProfileTypeID AND NodeGroupID = @NodeGroupID ORDER BY ProfileID DESC LIMIT 1",
            "@ProfileTypeID", intProfileTypeID, "@NodeGroupID", intNodeGroupID);
        return objProfileID == null ? 0 : Convert.ToInt32(objProfileID);
    }

    /// <summary>
    /// Profile ID "0" adds a profile, any other updates it; its set points are replaced by the given ones.
    /// </summary>
    public bool UpdateProfile(string strProfileID, string strProfileName, int intProfileTypeID, int intNodeGroupID, DateTime[] dtSetPointTime, string[] strSetPointTemperature, string strUserID)
    {
        int intProfileID = int.Parse(strProfileID);
        // Every temperature is parsed before any write, so an invalid one leaves the database
        // unchanged.
        int[] intTemperature = new int[strSetPointTemperature.Length];
        for (int intIndex = 0; intIndex < strSetPointTemperature.Length; intIndex++)
        {
            if (!int.TryParse(strSetPointTemperature[intIndex], out intTemperature[intIndex]))
            {
                strErrorMessage = "Invalid setpoint temperature.";
                return false;
            }
        }
        // Without SpecialDayFlag the special day stays null, which binds as SQL NULL.
        object objSpecialDay = null;
        if (blnSpecialDayFlag)
        {
            objSpecialDay = dtSpecialDay.Date;
        }
        if (intProfileID == 0)
        {
            // The INSERT and SELECT LAST_INSERT_ID() run in one batch on one connection, so the
            // new profile's ID comes back as the scalar and is then used for its set points.
            intProfileID = Convert.ToInt32(objDBComponents.ExecuteScalar(
                "INSERT INTO WPT_Profiles (ProfileName, ProfileTypeID, NodeGroupID, SpecialDay, UpdatedBy) VALUES (@Name, @ProfileTypeID, @NodeGroupID, @SpecialDay, @UserID); SELECT LAST_INSERT_ID()",
                "@Name", strProfileName, "@ProfileTypeID", intProfileTypeID, "@NodeGroupID", intNodeGroupID, "@SpecialDay", objSpecialDay, "@UserID", strUserID));
        }
        else
        {
            // IFNULL keeps the stored special day when the flag is off, so only a set flag changes
            // it.
            objDBComponents.ExecuteNonQuery("UPDATE WPT_Profiles SET ProfileName = @Name, SpecialDay = IFNULL(@SpecialDay, SpecialDay), UpdatedBy = @UserID WHERE ProfileID = @ProfileID",
                "@ProfileID", intProfileID, "@Name", strProfileName, "@SpecialDay", objSpecialDay, "@UserID", strUserID);
        }
        // Old set points are deleted before the given ones are inserted, so the profile ends with
        // exactly the given rows, or none.
        objDBComponents.ExecuteNonQuery("DELETE FROM WPT_ProfileSetPoints WHERE ProfileID = @ProfileID", "@ProfileID", intProfileID);
        for (int intIndex = 0; intIndex < dtSetPointTime.Length; intIndex++)
        {
            // Times and temperatures pair by index, so dtSetPointTime must not be longer than
            // strSetPointTemperature; SetPointSettings returns both arrays with matching lengths.
            objDBComponents.ExecuteNonQuery("INSERT INTO WPT_ProfileSetPoints (ProfileID, SetPointTime, SetPointTemperature) VALUES (@ProfileID, @Time, @Temperature)",
                "@ProfileID", intProfileID, "@Time", dtSetPointTime[intIndex], "@Temperature", intTemperature[intIndex]);
        }
        // Always true once every temperature parses; database errors surface as exceptions.
        return true;
    }

    #endregion
}

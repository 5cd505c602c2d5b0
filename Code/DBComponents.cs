/*
 * Wraps all database access of the site in a few helpers. openConnection opens a new MySQL
 * connection from the WPTConnectionString setting, and createCommand binds name/value pairs as
 * parameters. GetDataSet, GetDataTable, ExecuteScalar and ExecuteNonQuery each run one batch and
 * close their connection before returning. Most public methods pass one SQL batch, often of
 * several statements, through these helpers, and GetDataSet turns each result set of a batch into
 * its own table. No connection or other state is kept between calls, so the methods can be called
 * in any order. BackupDatabase alone skips the helpers and runs mariadb-dump as a child process.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using MySqlConnector;

/// <summary>
/// Data layer of the site: each method is one round trip to the WPT database, or a few, with every
/// value passed as a parameter. Temperatures are stored in °F; a scale or unit flag of 0 asks for °C.
/// </summary>
public class DBComponents
{
    #region Helpers

    /// <summary>
    /// Each call builds and opens a new connection from the WPTConnectionString entry; the caller
    /// owns it and disposes it in a using block, so no connection outlives the helper that asked
    /// for it.
    /// </summary>
    private MySqlConnection openConnection()
    {
        MySqlConnection objConnection = new MySqlConnection(ConfigurationManager.ConnectionStrings["WPTConnectionString"].ConnectionString);
        objConnection.Open();
        return objConnection;
    }

    private MySqlCommand createCommand(MySqlConnection objConnection, string strSql, object[] objParameters)
    {
        MySqlCommand objCommand = new MySqlCommand(strSql, objConnection);
        // Parameters come as name/value pairs: "@Name", value, ...
        for (int intIndex = 0; intIndex < objParameters.Length; intIndex += 2)
        {
            // A null value becomes DBNull.Value, so a C# null arrives in SQL as NULL; QueueCommand
            // relies on this for its optional values and user ID, and UpdateProfile relies on it
            // for an absent special day.
            objCommand.Parameters.AddWithValue((string)objParameters[intIndex], objParameters[intIndex + 1] ?? DBNull.Value);
        }
        return objCommand;
    }

    /// <summary>
    /// Runs the query and returns one table per result set.
    /// </summary>
    internal DataSet GetDataSet(string strSql, params object[] objParameters)
    {
        // Fill adds one table per result set in batch order, so a batch of three SELECT statements
        // fills Tables[0] to Tables[2].
        DataSet dsResult = new DataSet();
        using (MySqlConnection objConnection = openConnection())
        using (MySqlDataAdapter objAdapter = new MySqlDataAdapter(createCommand(objConnection, strSql, objParameters)))
        {
            // The connection is already open, so Fill leaves it open and the enclosing using
            // blocks close it once the adapter is done.
            objAdapter.Fill(dsResult);
        }
        return dsResult;
    }

    internal DataTable GetDataTable(string strSql, params object[] objParameters)
    {
        // Only the first result set is returned, so a batch with more than one SELECT loses the
        // rest; a query that matches no rows still yields an empty table rather than null.
        return GetDataSet(strSql, objParameters).Tables[0];
    }

    internal object ExecuteScalar(string strSql, params object[] objParameters)
    {
        using (MySqlConnection objConnection = openConnection())
        {
            // ExecuteScalar reads the first column of the first row and gives null when there is
            // no row.
            object objResult = createCommand(objConnection, strSql, objParameters).ExecuteScalar();
            // SQL NULL is folded into C# null as well, so callers test a single case: an AVG over
            // no readings in GetTempOffset, the existence check in AddNode and a missing profile
            // in GetProfileID all come back as null.
            return objResult == DBNull.Value ? null : objResult;
        }
    }

    internal int ExecuteNonQuery(string strSql, params object[] objParameters)
    {
        using (MySqlConnection objConnection = openConnection())
        {
            // Returns the row count reported by the server; the Delete and Update methods turn it
            // into a bool by testing for more than zero.
            return createCommand(objConnection, strSql, objParameters).ExecuteNonQuery();
        }
    }

    /// <summary>
    /// The node IDs of a node group; group 0 means every node.
    /// </summary>
    internal List<int> GetGroupNodeIDs(int intNodeGroupID)
    {
        List<int> lstNodeIDs = new List<int>();
        // The @NodeGroupID = 0 test makes group 0 select every node, while any other ID selects
        // only the members listed in WPT_NodeGroupDetails. The IN subquery yields each node once,
        // and ORDER BY ID fixes the order. A group with no members, or an unknown group, gives an
        // empty list.
        DataTable dtNodes = GetDataTable("SELECT ID FROM WPT_Nodes WHERE @NodeGroupID = 0 OR ID IN (SELECT NodeID FROM WPT_NodeGroupDetails WHERE NodeGroupID = @NodeGroupID) ORDER BY ID",
            "@NodeGroupID", intNodeGroupID);
        foreach (DataRow drNode in dtNodes.Rows)
        {
            // Convert.ToInt32 accepts whatever integer type the driver returns for the ID column.
            lstNodeIDs.Add(Convert.ToInt32(drNode["ID"]));
        }
        return lstNodeIDs;
    }

    /// <summary>
    /// Queues a back-channel command for the gateway to carry to the node.
    /// </summary>
    internal void QueueCommand(int intNodeID, int intCommandTypeID, int? intValue1, int? intValue2, string strUserID)
    {
        // Each call inserts one row with IsSent 0 and the server's current time. Value1 and Value2
        // may be null: a set-point command fills only Value1, while a limit command fills low and
        // high.
        ExecuteNonQuery("INSERT INTO WPT_BackChannelCommands (NodeID, CommandTypeID, Value1, Value2, IsSent, CreatedTime, CreatedBy) VALUES (@NodeID, @CommandTypeID, @Value1, @Value2, 0, NOW(), @UserID)",
            "@NodeID", intNodeID, "@CommandTypeID", intCommandTypeID, "@Value1", intValue1, "@Value2", intValue2, "@UserID", strUserID);
    }

    #endregion

    #region Node Monitor

    public DataSet GetNodeGroup()
    {
        return GetDataSet("SELECT NodeGroupID, NodeGroupName, Description FROM WPT_NodeGroup ORDER BY NodeGroupID");
    }

    public DataSet GetNodeGroupDetails()
    {
        // The inner join leaves out any membership row whose node has no WPT_Nodes row.
        return GetDataSet("SELECT d.NodeGroupID, d.NodeID, n.NodeName FROM WPT_NodeGroupDetails d INNER JOIN WPT_Nodes n ON n.ID = d.NodeID ORDER BY d.NodeGroupID, d.NodeID");
    }

    public DataSet GetGridViewData()
    {
        return GetDataSet("SELECT ID AS NodeID, NodeName, Location, BacnetID, OffsetValue FROM WPT_Nodes ORDER BY ID");
    }

    /// <summary>
    /// Three tables: the node's set-point details (newest reading), its node details and its alarms.
    /// </summary>
    public DataSet GetNodeAlarmDetails(int intNodeID, int intTempUnitF)
    {
        // Each CASE converts only when @TempUnitF is 0, using (F - 32) / 1.8; a set point of 77
        // becomes 25, and a zone temperature of 71.6 becomes 22.00. The set point is rounded to a
        // whole degree, and zone and alarm values to two places. Only alarms with AlarmTypeID 2
        // are converted. The first SELECT keeps only the newest reading. The LEFT JOINs keep the
        // node row even when it is in no group, and they give one row for each group it is in.
        return GetDataSet(
            "SELECT CASE WHEN @TempUnitF = 0 THEN ROUND((SetTemp - 32) / 1.8) ELSE SetTemp END AS `Set Point`, " +
            "CASE WHEN @TempUnitF = 0 THEN ROUND((AmbientTemp - 32) / 1.8, 2) ELSE AmbientTemp END AS `Zone Temp`, CreatedTime AS `Time` " +
            "FROM WPT_NodeData WHERE NodeID = @NodeID ORDER BY CreatedTime DESC LIMIT 1; " +
            "SELECT n.NodeName AS `Node Name`, n.Location, n.BacnetID AS `BACnet ID`, n.OffsetValue AS `Offset`, g.NodeGroupName AS `Node Group` " +
            "FROM WPT_Nodes n LEFT JOIN WPT_NodeGroupDetails d ON d.NodeID = n.ID LEFT JOIN WPT_NodeGroup g ON g.NodeGroupID = d.NodeGroupID WHERE n.ID = @NodeID; " +
            "SELECT t.AlarmTypeName AS `Alarm`, a.AlarmTime AS `Time`, " +
            "CASE WHEN @TempUnitF = 0 AND a.AlarmTypeID = 2 THEN ROUND((a.AlarmValue - 32) / 1.8, 2) ELSE a.AlarmValue END AS `Value` " +
            "FROM WPT_Alarms a INNER JOIN WPT_AlarmTypes t ON t.AlarmTypeID = a.AlarmTypeID WHERE a.NodeID = @NodeID ORDER BY a.AlarmTime DESC",
            "@NodeID", intNodeID, "@TempUnitF", intTempUnitF);
    }

    /// <summary>
    /// Readings of one node between two times: NodeID, AmbientTemp, SetTemp, CreatedTime, in °C when
    /// the scale is 0.
    /// </summary>
    public DataTable GetTrendReport(int intNodeID, DateTime dtStart, DateTime dtEnd, int intScale)
    {
        // BETWEEN includes both dtStart and dtEnd, and rows come oldest first. With @Scale 0 both
        // temperatures are converted and rounded to two places, so 68 becomes 20.00; any other
        // scale returns the stored °F values.
        return GetDataTable(
            "SELECT NodeID, CASE WHEN @Scale = 0 THEN ROUND((AmbientTemp - 32) / 1.8, 2) ELSE AmbientTemp END AS AmbientTemp, " +
            "CASE WHEN @Scale = 0 THEN ROUND((SetTemp - 32) / 1.8, 2) ELSE SetTemp END AS SetTemp, CreatedTime " +
            "FROM WPT_NodeData WHERE NodeID = @NodeID AND CreatedTime BETWEEN @Start AND @End ORDER BY CreatedTime",
            "@NodeID", intNodeID, "@Start", dtStart, "@End", dtEnd, "@Scale", intScale);
    }

    #endregion

    #region Commands

    /// <summary>
    /// The node's newest set-point limits, its offset and the time of its newest offset command.
    /// </summary>
    public DataTable GetNodeCommandStatus(int intNodeID)
    {
        // The command type IDs come from WPT_Common, so the limit subqueries match the rows that
        // BCDCommandBuilder.ChangeSetPointLimit queues with the same constant.
        WPT_Common objCommon = new WPT_Common();
        // Both limit subqueries pick the row with the highest command ID, so low and high come
        // from the same newest limit command. Either column is NULL when no limit command was ever
        // queued, and LastOffsetTime is NULL without an offset command. An unknown node gives an
        // empty table.
        return GetDataTable(
            "SELECT (SELECT Value1 FROM WPT_BackChannelCommands WHERE NodeID = n.ID AND CommandTypeID = @LimitType ORDER BY ID DESC LIMIT 1) AS SetpointLowLimit, " +
            "(SELECT Value2 FROM WPT_BackChannelCommands WHERE NodeID = n.ID AND CommandTypeID = @LimitType ORDER BY ID DESC LIMIT 1) AS SetpointHighLimit, " +
            "n.OffsetValue AS TempOffsetValue, " +
            "(SELECT MAX(CreatedTime) FROM WPT_BackChannelCommands WHERE NodeID = n.ID AND CommandTypeID = @OffsetType) AS LastOffsetTime " +
            "FROM WPT_Nodes n WHERE n.ID = @NodeID",
            "@NodeID", intNodeID, "@LimitType", objCommon.constintCmdSetpointLimit, "@OffsetType", objCommon.constintCmdTempOffset);
    }

    /// <summary>
    /// Recommends the node's offset: the rounded mean of zone temperature less set point over its
    /// stored readings, in °F.
    /// </summary>
    public bool GetTempOffset(int intNodeID, int intControlPressure, ref string strOffset, ref string strErrorMessage)
    {
        // Averages zone minus set point over every reading, then rounds to a whole degree.
        // Readings of zone 72 with set point 70 and zone 74 with set point 70 give differences 2
        // and 4, a mean of 3 and the offset "3". A node with no readings makes AVG return NULL.
        object objOffset = ExecuteScalar("SELECT ROUND(AVG(AmbientTemp - SetTemp)) FROM WPT_NodeData WHERE NodeID = @NodeID", "@NodeID", intNodeID);
        if (objOffset == null)
        {
            // X4 writes the ID as four hex digits, so node 26 shows as 001A; strOffset keeps the
            // value passed in.
            strErrorMessage = "No readings found for node " + intNodeID.ToString("X4") + ".";
            return false;
        }
        strOffset = Convert.ToInt32(objOffset).ToString();
        return true;
    }

    /// <summary>
    /// Writes a dump of the database to the given file with mariadb-dump.
    /// </summary>
    public bool BackupDatabase(string strBackupPath)
    {
        // The dump uses the host, port, user and database of the site's own connection string,
        // parsed by MySqlConnectionStringBuilder.
        MySqlConnectionStringBuilder objBuilder = new MySqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["WPTConnectionString"].ConnectionString);
        // Double quotes are stripped from the path so that it stays a single quoted --result-file
        // argument. --single-transaction dumps transactional tables from one consistent snapshot
        // without locking them, and --routines adds stored routines.
        ProcessStartInfo objStart = new ProcessStartInfo("mariadb-dump",
            string.Format("--host={0} --port={1} --user={2} --single-transaction --routines --result-file=\"{3}\" {4}",
                objBuilder.Server, objBuilder.Port, objBuilder.UserID, strBackupPath.Replace("\"", ""), objBuilder.Database));
        // UseShellExecute must be false for stream redirection and for EnvironmentVariables to
        // take effect.
        objStart.UseShellExecute = false;
        objStart.RedirectStandardError = true;
        // mariadb-dump reads its password from MYSQL_PWD, which keeps it out of the argument
        // string.
        objStart.EnvironmentVariables["MYSQL_PWD"] = objBuilder.Password;
        using (Process objProcess = Process.Start(objStart))
        {
            // Standard error is read to the end before WaitForExit, because waiting first could
            // block once the child fills the error pipe; the text itself is discarded.
            objProcess.StandardError.ReadToEnd();
            objProcess.WaitForExit();
            // Success needs both a zero exit code and the output file being present afterwards.
            return objProcess.ExitCode == 0 && System.IO.File.Exists(strBackupPath);
        }
    }

    public DataTable GetPGandESettings()
    {
        // The settings are the single row with ID 1, which AddPGandESettings creates or
        // overwrites.
        return GetDataTable("SELECT * FROM WPT_PGandESettings WHERE ID = 1");
    }

    public bool AddPGandESettings(int intSetTempOption, int intDelta1, int intDelta2, int intPrice1SetTemp, int intPrice3SetTemp, int intPrice5SetTemp,
        string strUsername, string strPassword, string strHost, int intUserParticipation, ref string strErrorMessage)
    {
        // INSERT with ON DUPLICATE KEY UPDATE on the fixed ID 1 creates the row the first time and
        // overwrites every column after that, so this method only ever writes row 1.
        ExecuteNonQuery(
            "INSERT INTO WPT_PGandESettings (ID, SetTempOption, Delta1, Delta2, Price1SetTemp, Price3SetTemp, Price5SetTemp, DRAPWSUsername, DRAPWSPassword, DRAPHost, UserParticipationFlag) " +
            "VALUES (1, @Option, @Delta1, @Delta2, @Price1, @Price3, @Price5, @Username, @Password, @Host, @Participation) " +
            "ON DUPLICATE KEY UPDATE SetTempOption = @Option, Delta1 = @Delta1, Delta2 = @Delta2, Price1SetTemp = @Price1, Price3SetTemp = @Price3, Price5SetTemp = @Price5, " +
            "DRAPWSUsername = @Username, DRAPWSPassword = @Password, DRAPHost = @Host, UserParticipationFlag = @Participation",
            "@Option", intSetTempOption, "@Delta1", intDelta1, "@Delta2", intDelta2, "@Price1", intPrice1SetTemp, "@Price3", intPrice3SetTemp,
            "@Price5", intPrice5SetTemp, "@Username", strUsername, "@Password", strPassword, "@Host", strHost, "@Participation", intUserParticipation);
        // Always true; a database error surfaces as an exception from ExecuteNonQuery instead.
        return true;
    }

    #endregion

    #region Configuration

    /// <summary>
    /// Removes the node with its group memberships, readings, alarms and queued commands.
    /// </summary>
    public bool DeleteNode(int intNodeID)
    {
        // The statements run in one batch, removing the rows that point at the node before the
        // WPT_Nodes row itself. The result is true when the reported count is positive.
        return ExecuteNonQuery(
            "DELETE FROM WPT_NodeGroupDetails WHERE NodeID = @NodeID; DELETE FROM WPT_NodeData WHERE NodeID = @NodeID; " +
            "DELETE FROM WPT_Alarms WHERE NodeID = @NodeID; DELETE FROM WPT_BackChannelCommands WHERE NodeID = @NodeID; " +
            "DELETE FROM WPT_Nodes WHERE ID = @NodeID", "@NodeID", intNodeID) > 0;
    }

    /// <summary>
    /// Removes the group with its members, alarm group links, profiles and holidays.
    /// </summary>
    public bool DeleteNodeGroup(int intNodeGroupID)
    {
        // Profile set points are found through a subquery on WPT_Profiles, so they must be deleted
        // before the profiles themselves. The group row goes last.
        return ExecuteNonQuery(
            "DELETE FROM WPT_NodeGroupDetails WHERE NodeGroupID = @NodeGroupID; DELETE FROM WPT_AlarmGroup WHERE NodeGroupID = @NodeGroupID; " +
            "DELETE FROM WPT_ProfileSetPoints WHERE ProfileID IN (SELECT ProfileID FROM WPT_Profiles WHERE NodeGroupID = @NodeGroupID); " +
            "DELETE FROM WPT_Profiles WHERE NodeGroupID = @NodeGroupID; DELETE FROM WPT_Holidays WHERE NodeGroupID = @NodeGroupID; " +
            "DELETE FROM WPT_NodeGroup WHERE NodeGroupID = @NodeGroupID", "@NodeGroupID", intNodeGroupID) > 0;
    }

    /// <summary>
    /// ID 0 adds a link of the node group, alarm type and user group; any other ID updates that link.
    /// </summary>
    public bool UpdateAlarmGroup(int intAlarmID, int intNodeGroupID, int intAlarmTypeID, int intUserGroupID, ref string strMessage)
    {
        // An ID of 0 means a new link: (0, 3, 1, 2) inserts a row, while (7, 3, 1, 2) rewrites row
        // 7.
        if (intAlarmID == 0)
        {
            return ExecuteNonQuery("INSERT INTO WPT_AlarmGroup (NodeGroupID, AlarmTypeID, UserGroupID) VALUES (@NodeGroupID, @AlarmTypeID, @UserGroupID)",
                "@NodeGroupID", intNodeGroupID, "@AlarmTypeID", intAlarmTypeID, "@UserGroupID", intUserGroupID) > 0;
        }
        return ExecuteNonQuery("UPDATE WPT_AlarmGroup SET NodeGroupID = @NodeGroupID, AlarmTypeID = @AlarmTypeID, UserGroupID = @UserGroupID WHERE ID = @ID",
            "@ID", intAlarmID, "@NodeGroupID", intNodeGroupID, "@AlarmTypeID", intAlarmTypeID, "@UserGroupID", intUserGroupID) > 0;
    }

    public bool DeleteAlarmGroup(int intAlarmGroupID)
    {
        return ExecuteNonQuery("DELETE FROM WPT_AlarmGroup WHERE ID = @ID", "@ID", intAlarmGroupID) > 0;
    }

    #endregion

    #region Scheduler

    public DataTable GetNodeGroupSetPoint(int intNodeGroupID)
    {
        // An unknown group gives an empty table.
        return GetDataTable("SELECT OccupancyTemp, UnOccupancyTemp, IsToDEnabled FROM WPT_NodeGroup WHERE NodeGroupID = @NodeGroupID", "@NodeGroupID", intNodeGroupID);
    }

    public bool UpdateNodeGroupSetPoint(int intNodeGroupID, int intOccupancy, int intUnOccupancy, string strUserID, int intToDEnabled, out string strErrorMessage)
    {
        // The out value is set to empty up front; failure shows only as a false result or an
        // exception.
        strErrorMessage = "";
        return ExecuteNonQuery("UPDATE WPT_NodeGroup SET OccupancyTemp = @Occupancy, UnOccupancyTemp = @UnOccupancy, IsToDEnabled = @ToD, UpdatedBy = @UserID WHERE NodeGroupID = @NodeGroupID",
            "@NodeGroupID", intNodeGroupID, "@Occupancy", intOccupancy, "@UnOccupancy", intUnOccupancy, "@ToD", intToDEnabled, "@UserID", strUserID) > 0;
    }

    public DataSet GetProfileSetPointData(int intProfileID)
    {
        // TIME() sorts by time of day alone, so set points whose stored dates differ still come
        // out in clock order, such as 6:00 AM before 5:00 PM.
        return GetDataSet("SELECT SetPointTime, SetPointTemperature FROM WPT_ProfileSetPoints WHERE ProfileID = @ProfileID ORDER BY TIME(SetPointTime)", "@ProfileID", intProfileID);
    }

    /// <summary>
    /// Two tables: the group's holidays, then its special days.
    /// </summary>
    public DataSet GetHolidayAndSpecialDay(int intNodeGroupID)
    {
        // Both statements filter on the same group parameter; special days are profiles with
        // ProfileTypeID 4, ordered by their SpecialDay date.
        return GetDataSet(
            "SELECT ID, Remarks, HolidayDate FROM WPT_Holidays WHERE NodeGroupID = @NodeGroupID ORDER BY HolidayDate; " +
            "SELECT ProfileID, ProfileName, SpecialDay FROM WPT_Profiles WHERE ProfileTypeID = 4 AND NodeGroupID = @NodeGroupID ORDER BY SpecialDay",
            "@NodeGroupID", intNodeGroupID);
    }

    public bool AddHoliday(string strRemarks, DateTime dtHoliday, string strUserID, int intNodeGroupID, out string strMessage)
    {
        strMessage = "";
        // .Date drops the time of day, so the holiday is stored as midnight of its date.
        return ExecuteNonQuery("INSERT INTO WPT_Holidays (Remarks, HolidayDate, NodeGroupID, CreatedBy) VALUES (@Remarks, @HolidayDate, @NodeGroupID, @UserID)",
            "@Remarks", strRemarks, "@HolidayDate", dtHoliday.Date, "@NodeGroupID", intNodeGroupID, "@UserID", strUserID) > 0;
    }

    public bool DeleteHoliday(int intHolidayID)
    {
        return ExecuteNonQuery("DELETE FROM WPT_Holidays WHERE ID = @ID", "@ID", intHolidayID) > 0;
    }

    public bool DeleteSpecialday(int intProfileID)
    {
        // Set points are removed before the profile row, and the profile row is deleted only when
        // its type is 4.
        return ExecuteNonQuery("DELETE FROM WPT_ProfileSetPoints WHERE ProfileID = @ProfileID; DELETE FROM WPT_Profiles WHERE ProfileID = @ProfileID AND ProfileTypeID = 4",
            "@ProfileID", intProfileID) > 0;
    }

    /// <summary>
    /// Removes the group's profiles of the given type with their set points.
    /// </summary>
    public bool DeleteProfile(int intNodeGroupID, int intProfileTypeID, string strUserID, out string strMessage)
    {
        strMessage = "";
        // The set-point delete finds its rows through WPT_Profiles, so it must run before the
        // profiles are deleted; after that the subquery would match nothing.
        ExecuteNonQuery(
            "DELETE FROM WPT_ProfileSetPoints WHERE ProfileID IN (SELECT ProfileID FROM WPT_Profiles WHERE NodeGroupID = @NodeGroupID AND ProfileTypeID = @ProfileTypeID); " +
            "DELETE FROM WPT_Profiles WHERE NodeGroupID = @NodeGroupID AND ProfileTypeID = @ProfileTypeID",
            "@NodeGroupID", intNodeGroupID, "@ProfileTypeID", intProfileTypeID);
        // Always true, even when the group had no profile of that type.
        return true;
    }

    #endregion

    #region Network Settings

    public DataSet GetNwSettings()
    {
        // Network settings are the single row with ID 1; ValidateSetTemp reads SetPointMinVal and
        // SetPointMaxVal from it.
        return GetDataSet("SELECT * FROM WPT_NetworkSettings WHERE ID = 1");
    }

    public bool UpdateNwSettings(int intSetPointMinVal, int intSetPointMaxVal, int intValue3, int intValue4, int intAmbLowLimit, int intAmbHighLimit,
        int intValue7, int intValue8, int intBatteryAlarmLimit)
    {
        // Updates only row 1; a false result means the update reported no row.
        return ExecuteNonQuery(
            "UPDATE WPT_NetworkSettings SET SetPointMinVal = @Min, SetPointMaxVal = @Max, Value3 = @Value3, Value4 = @Value4, AmbLowLimit = @AmbLow, " +
            "AmbHighLimit = @AmbHigh, Value7 = @Value7, Value8 = @Value8, BatteryAlarmLimit = @Battery WHERE ID = 1",
            "@Min", intSetPointMinVal, "@Max", intSetPointMaxVal, "@Value3", intValue3, "@Value4", intValue4, "@AmbLow", intAmbLowLimit,
            "@AmbHigh", intAmbHighLimit, "@Value7", intValue7, "@Value8", intValue8, "@Battery", intBatteryAlarmLimit) > 0;
    }

    #endregion
}

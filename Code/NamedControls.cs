/// <summary>
/// Controls the pages name but never call into; their views stay empty.
/// </summary>
public class WPT_RptDailyPerformance : System.Web.UI.UserControl
{
}

public class GroupInfo_NodeMonitor : System.Web.UI.UserControl
{
}

public class GroupInfo_NetworkMonitor : System.Web.UI.UserControl
{
}

public class NodeMonitorTab_Search : System.Web.UI.UserControl
{
}

public class Commands_KeypadLock : System.Web.UI.UserControl
{
}

public class Commands_NodeBatteryArchiveDatabase : System.Web.UI.UserControl
{
}

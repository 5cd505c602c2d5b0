/*
 * Shows one of several report views in a MultiView, picked by a menu. The first load selects the
 * first menu item and the first view; each later click switches to the view whose index is the
 * clicked item's value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;

#region PROFILE
public class NodeMonitorTab_WPT_Report : System.Web.UI.UserControl
{
    protected System.Web.UI.WebControls.Menu Menu3;
    protected WPT_RptDailyPerformance WPT_RptDailyPerformance1;
    protected System.Web.UI.WebControls.View Tab1;
    protected WPT_TableAlarmDetails WPT_TableAlarmDetails1;
    protected System.Web.UI.WebControls.View Tab2;
    protected WPT_RptOccOverrideAlarm WPT_RptOccOverrideAlarm1;
    protected System.Web.UI.WebControls.View Tab3;
    protected WPT_Graph TrendReport1;
    protected System.Web.UI.WebControls.View View1;
    protected System.Web.UI.WebControls.MultiView MultiView1;
    protected System.Web.UI.WebControls.Panel Panel1;
    protected System.Web.UI.ScriptManager ScriptManager1;

    protected new DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on the first request only, so a postback keeps the view the user picked earlier.
        if (!IsPostBack)
        {
            Menu3.Items[0].Selected = true ;
            MultiView1.ActiveViewIndex = 0;
        }
    }
    protected void Page_Prerender(object sender, EventArgs e)
    {
    }
    protected void Menu3_MenuItemClick(object sender, MenuEventArgs e)
    {
        // Each item's value must be a view index: "2" shows the third view. A non-numeric value
        // throws FormatException.
        MultiView1.ActiveViewIndex = Int32.Parse(e.Item.Value);
    }
}
#endregion

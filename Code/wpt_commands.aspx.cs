/*
 * Shows one command control at a time: each control sits in a View of MultiView1, and clicking a
 * menuCommand item switches the view by parsing the item's Value as a view index. The first
 * request starts on the first item and view 0, and every request highlights a tab in the master
 * page's menu.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class WPTCommands : System.Web.UI.Page
{
    protected Menu menuCommand;
    protected Commands_KeypadLock KeypadLock1;
    protected View View1;
    protected Commands_SetpointLimits SetpointLimits1;
    protected View View3;
    protected Commands_AutoCalibration AutoCalibration1;
    protected View View4;
    protected Commands_ArchiveDatabase ArchiveDatabase1;
    protected View View5;
    protected Commands_NodeBatteryArchiveDatabase NodeBatteryTimestamp1;
    protected View View7;
    protected WPT_RptCmdDetails WPT_RptCmdDetails1;
    protected View View2;
    protected Commands_PGandESettings PGandESettings1;
    protected View View6;
    protected Commands_RawDataQuery RawDataQuery1;
    protected View View8;
    protected MultiView MultiView1;
    protected Panel Panel1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Selects the "Command" tab on the menu.
        Menu menu = (Menu)Master.FindControl("Menu1");
        // Without a master control named Menu1 the highlighting is skipped; the menu must have at
        // least six items for index 5.
        if (menu != null)
            menu.Items[5].Selected = true;

        // Default pages loaded to initialize the page variables.
        if (!IsPostBack)
        {
            // Only the first request sets defaults, so a postback keeps the view the user last
            // picked.
            menuCommand.Items[0].Selected = true;
            MultiView1.ActiveViewIndex = 0;
        }
    }
    protected void menuCommand_MenuItemClick(object sender, MenuEventArgs e)
    {
        // Value must be an integer string within the view count, e.g. "2" shows the third View.
        MultiView1.ActiveViewIndex = int.Parse(e.Item.Value);
    }
}

/*
 * Highlights the master page's fourth top-menu item and shows the MultiView view whose index the
 * clicked alarm menu item's value holds.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class WPT_ConfigureAlarm : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //Set the appropriate menu item selected
        Menu mtop = (Menu)Master.FindControl("Menu1");        
        if (mtop != null)
        {
            mtop.Items[3].Selected = true;      //WPT tab
        }
        
        // Postbacks keep the view chosen by a click.
        if (!IsPostBack)
        {
            //Select first menu item
            menuAlarm.Items[0].Selected = true;
            MultiView1.ActiveViewIndex = 0;
        }
    }
    
    
    //Menu data to display
    protected void menuAlarm_MenuItemClick(object sender, MenuEventArgs e)
    {
        // Item values must parse as integers; "1" shows the second view.
        MultiView1.ActiveViewIndex = Int32.Parse(e.Item.Value);
    }
}

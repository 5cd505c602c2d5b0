/*
 * Shows a pop-up of one node's alarm details by reading the node ID from the query string and the
 * temperature unit from session, fetching a three-table data set and binding each non-empty table
 * to its own grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class WPT_AlarmDetailsPopUp : System.Web.UI.Page
{
    #region MemberDeclaration

        DBComponents objDBComponents = new DBComponents();

    #endregion

    protected void Page_Load(object sender, EventArgs e)
       {
        int nodeId = 0; int tempUnitF = 0;
        nodeId = Convert.ToInt32(Request.QueryString["NodeID"].ToString());
        // "X4" shows the ID as four-digit uppercase hex, so 255 becomes 00FF.
        lblNodeID.Text = nodeId.ToString("X4");
        
       // Any session value except the string "0", including a missing one, gives 1.
       tempUnitF = (Session["TempUnitF"] as string) == "0" ? 0 : 1;

       DataSet dsAlarmDetails = objDBComponents.GetNodeAlarmDetails(nodeId, tempUnitF);

        if (dsAlarmDetails.Tables[0].Rows.Count > 0)
        {
            gvSetPointDetails.DataSource = dsAlarmDetails.Tables[0];
            gvSetPointDetails.DataBind();
        }
        else
        {
            lblNoSetPoint.Visible = true;
        }
        if (dsAlarmDetails.Tables[1].Rows.Count > 0)
        {
            gvNodeDetails.DataSource = dsAlarmDetails.Tables[1];
            gvNodeDetails.DataBind();
        }
        else
        {
            lblNoNodeDetails.Visible = true;
        }

       // An empty third table shows no message, unlike the first two.
       if (dsAlarmDetails.Tables[2].Rows.Count > 0)
       {
           gvAlarmDetails.DataSource = dsAlarmDetails.Tables[2];
           gvAlarmDetails.DataBind();
       }
       

    }
}

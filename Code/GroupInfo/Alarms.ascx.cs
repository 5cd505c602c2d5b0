/*
 * Lets a user add, edit and delete alarm groups, each linking a node group, an alarm type and a
 * user group. Selecting a grid row copies that row's data keys into the node group picker, both
 * drop-downs and the hidden alarm ID, and switches the button to "Update". The button then sends
 * those values to UpdateAlarmGroup and resets the hidden ID to "0" on success. Deletion goes
 * through the grid's row command and is offered and performed only when the session security level
 * is "9".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Mail;
using System.Net.Mail;
public class GroupInfo_Alarms : System.Web.UI.UserControl
{
    #region Control Declaration
    protected Label lblGroupName;
    protected Common_WPT_NodeGroupList WPT_NodeGroupList1;
    protected Label Label1;
    protected DropDownList ddlAlarmType;
    protected Label Label11;
    protected DropDownList ddlUserGroup;
    protected Button btnAdd;
    protected WPT_DisplayMessage objWPT_DisplayMessage;
    protected GridView gvAlarmDetails;
    protected SqlDataSource sqldsAlarmType;
    protected SqlDataSource sqldsUserGroup;
    protected SqlDataSource sqldsAlarmDetails;
    /// <summary>
    /// Holds the ID of the row being edited across postbacks.
    /// </summary>
    protected HiddenField hdnAlarmID;
    #endregion
    #region private variable Declaration 
    WPT_Common objCommon = new WPT_Common();
    DBComponents objDBComponents = new DBComponents();
    #endregion
    protected void Page_PreRender(object sender, EventArgs e)
    {
    }
    #region Button Events
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            string sMessage = "";
            // An empty or non-numeric hidden value makes int.Parse throw, which ends in the catch
            // block below.
            int iAlarmID = int.Parse(hdnAlarmID.Value);
            int GroupID = 0;
            bool statusAlarm = false;

            GroupID = WPT_NodeGroupList1.NodeGroupID;
            // The save runs only when a user group is chosen; otherwise statusAlarm stays false
            // and "Invalid User group." is appended to the failure text.
            if (ddlUserGroup.Items.Count > 0 && ddlUserGroup.SelectedValue != "")
            {
                // sMessage is passed by ref so the data layer can add detail to the failure
                // message built below.
                statusAlarm = objDBComponents.UpdateAlarmGroup(iAlarmID, GroupID, int.Parse(ddlAlarmType.SelectedValue), Int32.Parse(ddlUserGroup.SelectedValue), ref sMessage);
            }
            else
            {
                sMessage = "Invalid User group.";
            }

            if (statusAlarm)
            {
                //To reset the hidden field value and button text to 'Add' after an item has been updated
                hdnAlarmID.Value = "0";
                btnAdd.Text = "Add";

                objWPT_DisplayMessage.Message = "Successfully Added/Updated.";
                objWPT_DisplayMessage.DisplayMessageBox();
                objWPT_DisplayMessage.Visible = false;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to Add/Update." + sMessage;
                objWPT_DisplayMessage.DisplayError();
                objWPT_DisplayMessage.Visible = true;
            }
            // The grid is rebound whether or not the save worked, so it always shows current rows.
            gvAlarmDetails.DataBind();

            base.ClearChildViewState();
        }
        catch (Exception Ex)
        {
            // Requires Session["ExceptionDisplayFlag"] to be set; when it is "1" the exception
            // text is shown, otherwise only a generic error.
            if (Session["ExceptionDisplayFlag"].ToString() == "1")
            {
                objWPT_DisplayMessage.Message = "Failed to Add/Update." + "System Error." + Ex.Message;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to Add/Update." + "System Error.";
            }
            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
        }


    }
    #endregion
    #region Grid View Events.
    protected void gvAlarmDetails_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridViewRow drvGroup = gvAlarmDetails.SelectedRow;
        // The grid's DataKeys must carry ID, NodeGroupID, AlarmTypeID and UserGroupID; setting
        // SelectedValue to a value not in a drop-down's list throws.
        hdnAlarmID.Value = gvAlarmDetails.DataKeys[drvGroup.RowIndex]["ID"].ToString();
        WPT_NodeGroupList1.NodeGroupID = Int32.Parse(gvAlarmDetails.DataKeys[drvGroup.RowIndex]["NodeGroupID"].ToString());
        ddlAlarmType.SelectedValue = gvAlarmDetails.DataKeys[drvGroup.RowIndex]["AlarmTypeID"].ToString();
        ddlUserGroup.SelectedValue = gvAlarmDetails.DataKeys[drvGroup.RowIndex]["UserGroupID"].ToString();
        btnAdd.Text = "Update";
    }
    protected void gvAlarmDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        string sID = "";
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            sID = DataBinder.Eval(e.Row.DataItem, "ID").ToString();
            ImageButton btnDelete = (ImageButton)e.Row.FindControl("btnDelete");
            // The browser confirm dialog returns false on cancel, which stops the delete postback.
            btnDelete.Attributes.Add("onclick", "javascript:return confirm('This will delete the alarm group " + sID + ". Are you sure you want to delete this record? ')");

            // Users below security level "9" never see the delete button; RowCommand checks the
            // level again before deleting.
            if (Session["SecurityLevel"].ToString() != "9")
            {
                btnDelete.Visible = false;
            }
        }
    }
    protected void gvAlarmDetails_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        int iAlarmGroupID = 0;
        try
        {
            if (e.CommandName == "DeleteAlarmGroup" && Session["SecurityLevel"].ToString() == "9")
            {
                // A command argument that is not an integer is ignored and nothing is deleted.
                if (int.TryParse(e.CommandArgument.ToString(), out iAlarmGroupID))
                {
                    bool statusValue = objDBComponents.DeleteAlarmGroup(iAlarmGroupID);
                    if (statusValue)
                    {
                        gvAlarmDetails.DataBind();
                    }
                }
            }
            // The message control is hidden after any non-throwing delete attempt, so a delete
            // that returns false shows no message.
            objWPT_DisplayMessage.Visible = false;
        }
        catch (Exception Ex)
        {
            if (Session["ExceptionDisplayFlag"].ToString() == "1")
            {
                objWPT_DisplayMessage.Message = "Failed to delete." + "System Error." + Ex.Message;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to delete." + "System Error.";
            }
            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
        }
    }
    #endregion
}

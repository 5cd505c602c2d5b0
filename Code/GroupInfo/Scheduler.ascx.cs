/*
 * Code-behind for a user control that edits the temperature schedule of one node group, which is
 * chosen in ddlNodeGroup, across five MultiView tabs: group setpoints, week day profile, week end
 * profile, holidays and special days. Menu1 picks the tab, and ActiveViewChanged and the dropdown
 * handler then load that tab's data: setpoint rows go into the SetPoints1/2/3 editors and lists go
 * into the two grids. hdnProfileID carries the profile being edited from one postback to the next,
 * and the update handlers send it back to WPT_BusinessLayer.UpdateProfile. Reads and deletes go
 * through DBComponents, and every outcome is reported through objWPT_DisplayMessage.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class GroupInfo_Scheduler : System.Web.UI.UserControl
{
    WPT_Common objCommon = new WPT_Common();
    WPT_BusinessLayer objBusinessLayer = new WPT_BusinessLayer();
    DBComponents objDBComponent = new DBComponents();

    /// <summary>
    /// Node group id taken from the dropdown. It is reassigned during PreRender, the setpoint
    /// update and each grid refresh, so it only reflects the dropdown after one of these has run in
    /// the current request.
    /// </summary>
    public int g_NodeGroupID;
    protected NodeMonitorTab_SetPointSettings objSetPointSettings;

    /// <summary>
    /// On the first request only, this highlights the first menu item and shows view 0, so the page
    /// opens on the group setpoint tab. Postbacks keep whatever tab the menu last chose.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Menu1.Items[0].Selected = true;
            MultiView1.ActiveViewIndex = 0;
        }
    }

    /// <summary>
    /// PreRender runs after every event handler, so on view 0 the text boxes are reloaded from the
    /// database for the currently selected group on each render. Any values that were just saved or
    /// rejected are therefore replaced by the stored values.
    /// </summary>
    protected void Page_PreRender(object sender, EventArgs e)
    {
        g_NodeGroupID = getNodeGroupID();

        if (MultiView1.ActiveViewIndex == 0)//"Temperature Scheme"
            displayGroupSetPoint(g_NodeGroupID);

        // When the session value compares equal to "0", the labels switch to Celsius. Otherwise
        // they keep the text set in the markup.
        if (Session["TempUnitF"] == "0")
        {
            Label5.Text = "Occupied Setpoint (°C)";
            Label6.Text = "Unoccupied Setpoint (°C)";
        }
    }

    /// <summary>
    /// The menu item value is the view index, for example "3" opens the holiday view. The dropdown
    /// is reset to "0", so getNodeGroupID returns 0 until the user picks a group again, and any
    /// message left from the previous tab is hidden.
    /// </summary>
    protected void Menu1_MenuItemClick(object sender, MenuEventArgs e)
    {
        MultiView1.ActiveViewIndex = Int32.Parse(e.Item.Value);
        ddlNodeGroup.SelectedValue = "0";
        objWPT_DisplayMessage.Visible = false;
    }

    /// <summary>
    /// Views 1 and 2 are the week day and week end profiles. Their profile id is looked up and kept
    /// in hdnProfileID so the update buttons can send it back. Every other view stores "0" instead.
    /// </summary>
    protected void MultiView1_ActiveViewChanged(object sender, EventArgs e)
    {
        if (MultiView1.ActiveViewIndex == 1 || MultiView1.ActiveViewIndex == 2)
        {
            hdnProfileID.Value = getProfileID(g_NodeGroupID).ToString();
            displaySetPointValue(hdnProfileID.Value);
        }
        else
            hdnProfileID.Value = "0";

        if (MultiView1.ActiveViewIndex == 3)//"Holiday"
            refreshHolidayGrid();
        else if (MultiView1.ActiveViewIndex == 4)//"Special Days"
            refreshSpecialdayGrid();
    }

    protected void btnScheduleGo_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Saves the SetPoints1 rows as profile type 1 for the selected group under the profile id held
    /// in hdnProfileID. A missing UserID session entry throws, and the catch block reports that
    /// through displayException.
    /// </summary>
    protected void btnUpdateWeekDay_Click(object sender, System.EventArgs e)
    {
        try
        {
            DateTime[] dtSetPointTime = SetPoints1.SetPointTime;
            string[] strSetPointTemperature = SetPoints1.SetPointTemperature;
            if (objBusinessLayer.UpdateProfile(hdnProfileID.Value, "Week Day", 1, getNodeGroupID(), dtSetPointTime, strSetPointTemperature, Session["UserID"].ToString()))
            {
                objWPT_DisplayMessage.Message = "Successfully Updated.";
                objWPT_DisplayMessage.DisplayMessageBox();
                objWPT_DisplayMessage.Visible = false;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to Update.";
                objWPT_DisplayMessage.DisplayError();
                objWPT_DisplayMessage.Visible = true;
            }
        }
        catch (Exception ex)
        {
            displayException(ex);
        }
    }

    /// <summary>
    /// Same flow as the week day save, but it uses the SetPoints2 editor and profile type 2.
    /// </summary>
    protected void btnUpdateWeekEnd_Click(object sender, System.EventArgs e)
    {
        try
        {
            DateTime[] dtSetPointTime = SetPoints2.SetPointTime;
            string[] strSetPointTemperature = SetPoints2.SetPointTemperature;
            if (objBusinessLayer.UpdateProfile(hdnProfileID.Value, "Week End", 2, getNodeGroupID(), dtSetPointTime, strSetPointTemperature, Session["UserID"].ToString()))
            {
                objWPT_DisplayMessage.Message = "Successfully Updated.";
                objWPT_DisplayMessage.DisplayMessageBox();
                objWPT_DisplayMessage.Visible = false;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to Update.";
                objWPT_DisplayMessage.DisplayError();
                objWPT_DisplayMessage.Visible = true;
            }
        }
        catch (Exception ex)
        {
            displayException(ex);
        }
    }

    #region Open Holiday
    //----------------------------------  Holiday Section  -----------------------------
    protected void btnAddSpecialDay_Click(object sender, System.EventArgs e)
    {
        try
        {
            DateTime[] dtSetPointTime = SetPoints3.SetPointTime;
            string[] strSetPointTemperature = SetPoints3.SetPointTemperature;
            DateTime dtUpdate = new DateTime();
            bool blnStatus = false;
            string strMsg = "";

            // The button only reads "Update" after a grid row has been selected. In every other
            // case the id is forced to 0, so an id left over from an earlier selection is not
            // sent.
            if (btnAddSpecialDay.Text != "Update")
                hdnProfileID.Value = "0";
            
            objBusinessLayer.SpecialDayFlag = true;

            // All three checks must pass before any save is tried. An empty or whitespace-only
            // date fails TryParse, so that case later reports "Invalid Date".
            if (txtSpecialDay.Text.Trim() != "" && txtSpecialDayRemarks.Text.Trim() != "" && DateTime.TryParse(txtSpecialDay.Text, out dtUpdate))
            {
                objBusinessLayer.SpecialDay = dtUpdate;
                blnStatus = objBusinessLayer.UpdateProfile(hdnProfileID.Value, txtSpecialDayRemarks.Text, 4, getNodeGroupID(), dtSetPointTime, strSetPointTemperature, Session["UserID"].ToString());
                if (blnStatus)
                {
                    objWPT_DisplayMessage.Message = "Successfully Added/Updated.";
                    objWPT_DisplayMessage.DisplayMessageBox();
                    refreshSpecialdayGrid();
                    hdnProfileID.Value = "0";
                    objWPT_DisplayMessage.Visible = false;
                    btnAddSpecialDay.Text = "Add";
                    
                }
            }
            // The message starts with the business layer's error text. A bad date overrides it
            // first and empty remarks second: a valid date with blank remarks reports "Special day
            // remarks is required".
            if (!blnStatus)
            {
                strMsg = objBusinessLayer.ErrorMessage;
                if (!DateTime.TryParse(txtSpecialDay.Text, out dtUpdate))
                    strMsg = "Invalid Date";
                else if (txtSpecialDayRemarks.Text.Trim() == "")
                    strMsg = "Special day remarks is required";
               
                objWPT_DisplayMessage.Message = "Failed to Add." + strMsg;
                objWPT_DisplayMessage.DisplayError();
                objWPT_DisplayMessage.Visible = true;
            }
        }
        catch (Exception ex)
        {
            displayException(ex);
        }
    }

    /// <summary>
    /// Attaches a confirm dialog to each data row's delete button. The profile name is
    /// JavaScript-encoded, so quotes in the name cannot end the script string early.
    /// </summary>
    protected void gvSpecialDay_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            ImageButton btnDelete = (ImageButton)e.Row.FindControl("linkbtnDelete");
            btnDelete.Attributes.Add("onclick", "javascript:return " + "confirm('Are you sure you want to delete this record " + HttpUtility.JavaScriptStringEncode(Convert.ToString(DataBinder.Eval(e.Row.DataItem, "ProfileName"))) + "')");
        }
    }

    /// <summary>
    /// Deletion only happens when the session security level is the string "9". For any other level
    /// the command does nothing here.
    /// </summary>
    protected void gvSpecialDay_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Delete" && Session["SecurityLevel"].ToString() == "9")
        {
            int intProfileID = Convert.ToInt32(e.CommandArgument);
            objDBComponent.DeleteSpecialday(intProfileID);
        }
    }

    /// <summary>
    /// A GridView raises RowDeleting after RowCommand for a "Delete" command. Rebinding here
    /// reloads the list after the row has been removed in RowCommand.
    /// </summary>
    protected void gvSpecialDay_OnRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
    {
        refreshSpecialdayGrid();
    }

    /// <summary>
    /// Loads the selected special day into the edit fields. Remarks come from cell 2 and the date
    /// from cell 3, so this depends on the grid's column order. DateTime.Parse throws if cell 3
    /// does not hold a date, and this handler has no catch.
    /// </summary>
    protected void gvSpecialDay_SelectedIndexChanged(object sender, EventArgs e)
    {
        int intProfileID = Convert.ToInt32(gvSpecialDay.SelectedDataKey.Value.ToString());
        String strRemarks = gvSpecialDay.SelectedRow.Cells[2].Text.ToString();
        DateTime dtUpdate = DateTime.Parse(gvSpecialDay.SelectedRow.Cells[3].Text);

        hdnProfileID.Value = intProfileID.ToString();
        txtSpecialDayRemarks.Text = strRemarks;
        txtSpecialDay.Text = dtUpdate.ToShortDateString();
        displaySetPointValue(hdnProfileID.Value);

        // Changing the caption to "Update" makes btnAddSpecialDay_Click keep hdnProfileID, so the
        // next save edits this profile instead of adding a new one.
        btnAddSpecialDay.Text = "Update";
        objWPT_DisplayMessage.Visible = false;
    }

    /// <summary>
    /// The grid is bound from code rather than from a DataSourceID, so it has to be rebound after
    /// the page index changes.
    /// </summary>
    protected void gvSpecialDay_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
    {
        gvSpecialDay.PageIndex = e.NewPageIndex;
        refreshSpecialdayGrid();
    }
    #endregion

    #region Close Holiday
    protected void gvHoliday_PageIndexChanging(Object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
    {
        gvHoliday.PageIndex = e.NewPageIndex;
        refreshHolidayGrid();
    }

    /// <summary>
    /// Same confirm prompt as the special day grid, but the text shown comes from the Remarks
    /// column.
    /// </summary>
    protected void gvHoliday_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            ImageButton btnDelete = (ImageButton)e.Row.FindControl("linkbtnDelete");
            btnDelete.Attributes.Add("onclick", "javascript:return " + "confirm('Are you sure you want to delete this record " + HttpUtility.JavaScriptStringEncode(Convert.ToString(DataBinder.Eval(e.Row.DataItem, "Remarks"))) + "')");
        }

    }
    /// <summary>
    /// As with special days, only security level "9" deletes, and gvHoliday_OnRowDeleting then
    /// refreshes the grid.
    /// </summary>
    protected void gvHoliday_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Delete" && Session["SecurityLevel"].ToString() == "9")
        {
            int intProfileID = Convert.ToInt32(e.CommandArgument);
            objDBComponent.DeleteHoliday(intProfileID);
        }
    }

    protected void gvHoliday_OnRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
    {
        refreshHolidayGrid();
    }

    /// <summary>
    /// Holidays are stored directly through AddHoliday, not as setpoint profiles, and any failure
    /// text comes back in strMessage.
    /// </summary>
    protected void btnAddHoliday_Click(object sender, System.EventArgs e)
    {
        string strMessage = "";
        bool blnStatus = false;
        DateTime dtUpdate = new DateTime();

        try
        {
            // The else-if chain reports only one reason. A bad date wins; for example, a valid
            // date with blank remarks gives "Holiday Remarks is required".
            if (txtHolidayDay.Text.Trim() != "" && txtHolidayRemarks.Text.Trim() != "" && DateTime.TryParse(txtHolidayDay.Text, out dtUpdate))
            {
                blnStatus = objDBComponent.AddHoliday(txtHolidayRemarks.Text, dtUpdate, Session["UserID"].ToString(), getNodeGroupID(), out strMessage);
            }
            else if (!DateTime.TryParse(txtHolidayDay.Text, out dtUpdate))
                strMessage = "Invalid Date";
            else if (txtHolidayRemarks.Text.Trim() == "")
                strMessage = "Holiday Remarks is required";

            if (blnStatus)
            {
                objWPT_DisplayMessage.Message = "Successfully Added.";
                objWPT_DisplayMessage.DisplayMessageBox();
                objWPT_DisplayMessage.Visible = false;
                refreshHolidayGrid();
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to Add." + strMessage;
                objWPT_DisplayMessage.DisplayError();
                objWPT_DisplayMessage.Visible = true;
            }
        }
        catch (Exception ex)
        {
            displayException(ex);
        }
    }
    #endregion

    #region Open Temperature Scheme
    /// <summary>
    /// Saves the group's occupied and unoccupied setpoints and its ToD flag. Text that does not
    /// parse becomes 0 and is then checked by ValidateSetTemp.
    /// </summary>
    protected void btnUpdateSetPoint_Click(object sender, System.EventArgs e)
    {
        try
        {
            g_NodeGroupID = getNodeGroupID();
            int intOccupancy = 0;
            int intUnOccupancy = 0;
            int intToDEnabled = 0;

            int.TryParse(txtOccupancy.Text, out intOccupancy);
            int.TryParse(txtUnOccupancy.Text, out intUnOccupancy);

            // Values are stored in Fahrenheit. Entered Celsius values are converted as C × 1.8 +
            // 32 and then rounded, for example 21 becomes 37.8 + 32 = 69.8, which rounds to 70.
            if (Session["TempUnitF"] == "0")// temp unit is in Celsuis,convert it to F before we store it database
            {
                int intTemp = 0;
                int.TryParse(txtOccupancy.Text, out intTemp);
                intOccupancy = short.Parse(Math.Round((intTemp * 1.8) + 32).ToString());
                int.TryParse(txtUnOccupancy.Text, out intTemp);
                intUnOccupancy = short.Parse(Math.Round((intTemp * 1.8) + 32).ToString());
            }

            if (chkIsToDEnabled.Checked)
                intToDEnabled = 1;

            string strErrorMessage = "";
            // Both values have to pass validation before anything is written. EnableToD runs
            // before UpdateNodeGroupSetPoint, whatever that call returns.
            if (objBusinessLayer.ValidateSetTemp(intOccupancy.ToString(), ref strErrorMessage) && objBusinessLayer.ValidateSetTemp(intUnOccupancy.ToString(), ref strErrorMessage))
            {
                objBusinessLayer.EnableToD(chkIsToDEnabled.Checked, g_NodeGroupID);
                if (objDBComponent.UpdateNodeGroupSetPoint(g_NodeGroupID, intOccupancy, intUnOccupancy, Session["UserID"].ToString(), intToDEnabled, out strErrorMessage))
                {
                    objWPT_DisplayMessage.Message = "Successfully Updated.";
                    objWPT_DisplayMessage.DisplayMessageBox();
                    objWPT_DisplayMessage.Visible = false;
                }
                else
                {
                    objWPT_DisplayMessage.Message = "Failed to Update." + strErrorMessage;
                    objWPT_DisplayMessage.DisplayError();
                    objWPT_DisplayMessage.Visible = true;
                }
            }
            else
            {
                // If validation fails without giving its own text, a generic message is used
                // instead.
                if (strErrorMessage == "")
                    strErrorMessage = "Invalid Setpoint Value.";
                objWPT_DisplayMessage.Message = "Failed to Update." + strErrorMessage;
                objWPT_DisplayMessage.DisplayError();
                objWPT_DisplayMessage.Visible = true;
            }
        }
        catch (Exception ex)
        {
            displayException(ex);
        }
    }
    #endregion

    #region General functions
    /*  In this function,it extracts node group id for the selected dropdown item and returns the same.*/
    private int getNodeGroupID()
    {
        if (ddlNodeGroup.SelectedValue != "")
            return int.Parse(ddlNodeGroup.SelectedValue);
        return 0;
    }

    /* In this function,it set empty date */
    private void setDefaultSettings()
    {
        DateTime[] dtSetPointTime = new DateTime[0];
        string[] strSetPointTemperature = new string[0];

        SetPoints1.SetPointTime = dtSetPointTime;
        SetPoints1.SetPointTemperature = strSetPointTemperature;

        SetPoints2.SetPointTime = dtSetPointTime;
        SetPoints2.SetPointTemperature = strSetPointTemperature;

        SetPoints3.SetPointTime = dtSetPointTime;
        SetPoints3.SetPointTemperature = strSetPointTemperature;
    }

    /* In this function,it will get profile id */
    private int getProfileID(int intNodeGroupID)
    {
        int intProfileID = 0;
        int intProfileType = 0;

        //1- Week Day;2-Weekend;3-Holiday;4-Special Days
        switch (MultiView1.ActiveViewIndex)
        {
            case 1://"Week Day"
                intProfileType = 1;
                break;
            case 2://"Week End"
                intProfileType = 2;
                break;
            case 3://"Holiday"
                intProfileType = 3;
                break;
            case 4://"Special Days"
                intProfileType = 4;
                break;
        }

        intProfileID = objBusinessLayer.GetProfileID(intProfileType, intNodeGroupID);
        return intProfileID;
    }

    /* In this function,it display default temp time for the selected group */
    private void displayGroupSetPoint(int intNodeGroupID)
    {
        DataTable dt = objDBComponent.GetNodeGroupSetPoint(intNodeGroupID);

        txtOccupancy.Text = "";
        txtUnOccupancy.Text = "";
        chkIsToDEnabled.Checked = false;

        if (dt.Rows.Count > 0)
        {
            if (!dt.Rows[0].IsNull("OccupancyTemp"))
            {
                txtOccupancy.Text = dt.Rows[0]["OccupancyTemp"].ToString();
                // Stored Fahrenheit values are converted back as (F − 32) / 1.8 and rounded, for
                // example 70 gives 38 / 1.8 = 21.1, which rounds to 21.
                if (Session["TempUnitF"] == "0")
                {
                    txtOccupancy.Text = Math.Round((int.Parse(dt.Rows[0]["OccupancyTemp"].ToString()) - 32) / 1.8).ToString();
                }
            }
            if (!dt.Rows[0].IsNull("UnOccupancyTemp"))
            {
                txtUnOccupancy.Text = dt.Rows[0]["UnOccupancyTemp"].ToString();
                if (Session["TempUnitF"] == "0")
                {
                    txtUnOccupancy.Text = Math.Round((int.Parse(dt.Rows[0]["UnOccupancyTemp"].ToString()) - 32) / 1.8).ToString();
                }
            }

            // The column is read through its string form, so Boolean.Parse expects "True" or
            // "False".
            if (!dt.Rows[0].IsNull("IsToDEnabled") && Boolean.Parse(dt.Rows[0]["IsToDEnabled"].ToString()) == true)
                chkIsToDEnabled.Checked = true;
        }
        dt.Dispose();
    }

    /* In this function,it display time and temp for the currently for the selected profile */
    private bool displaySetPointValue(string ProfileID)
    {
        int intProfileID = int.Parse(ProfileID);
        if (intProfileID == 0)
            return false;

        DateTime[] dtSetPointTime;
        string[] strSetPointTemperature;
        DataSet ds = objDBComponent.GetProfileSetPointData(intProfileID);

        int intRows = ds.Tables[0].Rows.Count;
        if (intRows > 0)
        {
            dtSetPointTime = new DateTime[intRows];
            strSetPointTemperature = new string[intRows];

            for (int iLoop = 0; iLoop < ds.Tables[0].Rows.Count; iLoop++)
            {
                // The cast requires the SetPointTime column to come back as a DateTime value.
                dtSetPointTime[iLoop] = (DateTime)ds.Tables[0].Rows[iLoop]["SetPointTime"];
                strSetPointTemperature[iLoop] = ds.Tables[0].Rows[iLoop]["SetPointTemperature"].ToString();
            }
        }
        else
        {
            dtSetPointTime = new DateTime[0];
            strSetPointTemperature = new string[0];
        }
        //1- Week Day;2-Weekend;3-Holiday;4-Special Days
        switch (MultiView1.ActiveViewIndex)
        {
            case 1://"Week Day"
                SetPoints1.SetPointTime = dtSetPointTime;
                SetPoints1.SetPointTemperature = strSetPointTemperature;
                break;

            case 2://"Week End"
                SetPoints2.SetPointTime = dtSetPointTime;
                SetPoints2.SetPointTemperature = strSetPointTemperature;
                break;

            // Views 3 and 4 also rebind their grids, and view 4 then fills SetPoints3 with the
            // loaded rows.
            case 3://"Holiday"
                refreshHolidayGrid();
                break;

            case 4://"Special Days"
                refreshSpecialdayGrid();
                SetPoints3.SetPointTime = dtSetPointTime;
                SetPoints3.SetPointTemperature = strSetPointTemperature;
                break;
        }
        return true;
    }

    /* In this function,it display exception in display message box */
    private void displayException(Exception ex)
    {
        if (Session["ExceptionDisplayFlag"].ToString() == "1")
            objWPT_DisplayMessage.Message = "Failed to Update.System Error." + ex.Message;
        else
            objWPT_DisplayMessage.Message = "Failed to Update.System Error.";

        objWPT_DisplayMessage.DisplayError();
        objWPT_DisplayMessage.Visible = true;
    }

    //------------------------------  Holiday ---------------------
    /* It will refresh the holiday grid */
    private void refreshHolidayGrid()
    {
        g_NodeGroupID = getNodeGroupID();
        // Table 0 of the dataset holds holidays and table 1 holds special days, and both refresh
        // methods make the same query.
        DataSet ds = objDBComponent.GetHolidayAndSpecialDay(g_NodeGroupID);
        gvHoliday.DataSource = ds.Tables[0];
        // DataSourceID is cleared so that binding uses the DataSource assigned in code, because a
        // grid cannot have both set.
        gvHoliday.DataSourceID = null;
        gvHoliday.DataBind();

        // The holiday inputs are emptied on every refresh, including after a successful add.
        txtHolidayDay.Text = "";
        txtHolidayRemarks.Text = "";
    }

    /* It will refresh the Special day grid */
    private void refreshSpecialdayGrid()
    {
        g_NodeGroupID = getNodeGroupID();
        DataSet ds = objDBComponent.GetHolidayAndSpecialDay(g_NodeGroupID);
        gvSpecialDay.DataSource = ds.Tables[1];
        gvSpecialDay.DataSourceID = null;
        gvSpecialDay.DataBind();
    }
    #endregion

    /// <summary>
    /// Reloads the active view for the newly chosen group. The default branch covers the week day
    /// and week end views: it clears all editors, looks up the profile and stores its id in
    /// hdnProfileID for the next save.
    /// </summary>
    protected void ddlNodeGroup_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        int intProfileID = 0;
        int intNodeGroupID = getNodeGroupID();

        switch (MultiView1.ActiveViewIndex)
        {
            case 0://Temperature Scheme
                displayGroupSetPoint(intNodeGroupID);
                break;
            case 3://Holiday
                refreshHolidayGrid();
                break;
            case 4://SpecialDay
                // The editors are cleared so that setpoints from the previous group do not remain
                // while the new group's special days are listed.
                setDefaultSettings();
                refreshSpecialdayGrid();
                break;
            default:
                setDefaultSettings();
                intProfileID = getProfileID(intNodeGroupID);
                hdnProfileID.Value = intProfileID.ToString();
                displaySetPointValue(intProfileID.ToString());
                break;
        }
    }
    /// <summary>
    /// The week day and week end clear buttons pass profile types 1 and 2 to deleteProfileData.
    /// </summary>
    protected void btnCancelWeekDay_Click(object sender, EventArgs e)
    {
        deleteProfileData(1);//Week Day
    }

    protected void btnCancelWeekend_Click(object sender, EventArgs e)
    {
         deleteProfileData(2);//Week End
    }

    /// <summary>
    /// Deletes the stored profile of the given type for the selected group. On success it empties
    /// only the matching editor; any type other than 1 or 2 leaves the editors unchanged. When
    /// DeleteProfile returns no text, a failure falls back to the generic "Invalid Setpoint Value."
    /// message.
    /// </summary>
    private void deleteProfileData(int profileTypeID)
    {
        try
        {
            string strMsg = "";
            if (objDBComponent.DeleteProfile(getNodeGroupID(), profileTypeID, Session["UserID"].ToString(), out strMsg))
            {
                objWPT_DisplayMessage.Message = "Successfully Cleared.";
                objWPT_DisplayMessage.DisplayMessageBox();
                objWPT_DisplayMessage.Visible = false;
                DateTime[] dtSetPointTime = new DateTime[0];
                string[] strSetPointTemperature = new string[0];
                switch (profileTypeID)
                {
                    case 1:
                        SetPoints1.SetPointTime = dtSetPointTime;
                        SetPoints1.SetPointTemperature = strSetPointTemperature;
                        break;
                    case 2:
                        SetPoints2.SetPointTime = dtSetPointTime;
                        SetPoints2.SetPointTemperature = strSetPointTemperature;
                        break;
                }
            }
            else
            {
                if (strMsg == "")
                    strMsg = "Invalid Setpoint Value.";
                objWPT_DisplayMessage.Message = "Failed to Clear." + strMsg;
                objWPT_DisplayMessage.DisplayError();
                objWPT_DisplayMessage.Visible = true;
            }
        }
        catch (Exception ex)
        {
            displayException(ex);
        }
    }
}

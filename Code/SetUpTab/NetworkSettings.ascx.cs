/*
 * Lets a user view and edit network settings: the setpoint range, the ambient high and low limits
 * and the battery alarm limit. On each render, Page_PreRender loads the first row from
 * GetNwSettings into the inputs. When the session's TempUnitF flag equals "0", it converts the
 * stored Fahrenheit values to Celsius and switches the labels and validator ranges to Celsius.
 * btnUpdate_Click reads the inputs, converts Celsius back to Fahrenheit, checks that max is at
 * least min and saves through UpdateNwSettings. PreRender runs after click events, so the form
 * reloads from the database after each save.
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

public partial class SetUpTab_NetworkSettings : System.Web.UI.UserControl
{
    /// <summary>
    /// Database helper used by both handlers, created once per control instance.
    /// </summary>
    DBComponents objDBComponents = new DBComponents();

    protected void Page_PreRender(object sender, EventArgs e)
    {
        DataSet ds = objDBComponents.GetNwSettings();
        // With no rows the inputs keep their current values, and only the labels and validators
        // below are still adjusted.
        if (ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];
            ddlBatteryLimit.SelectedValue = dr["BatteryAlarmLimit"].ToString();
            txtSetTempMaxVal.Text = dr["SetPointMaxVal"].ToString();
            txtSetTempMinVal.Text = dr["SetPointMinVal"].ToString();
            txtTempHighLimit.Text = dr["AmbHighLimit"].ToString();
            txtTempLowLimit.Text = dr["AmbLowLimit"].ToString();
            if (Session["TempUnitF"] == "0")
            {
                // Setpoints are absolute temperatures, so 32 is subtracted before dividing: 85
                // gives 29.44, rounded to 29, and 55 gives 12.78, rounded to 13, matching the
                // 13–29 range set on the validators below.
                txtSetTempMaxVal.Text = Math.Round(((int.Parse(dr["SetPointMaxVal"].ToString()) - 32) / 1.8), 0).ToString();
                txtSetTempMinVal.Text = Math.Round(((int.Parse(dr["SetPointMinVal"].ToString()) - 32) / 1.8), 0).ToString();
                // Ambient limits use the factor alone, with no 32 offset, as a temperature
                // difference: 2 gives 1.11, rounded to 1.
                txtTempHighLimit.Text = Math.Round(((int.Parse(dr["AmbHighLimit"].ToString())) / 1.8), 0).ToString();
                txtTempLowLimit.Text = Math.Round(((int.Parse(dr["AmbLowLimit"].ToString())) / 1.8), 0).ToString();
            }
        }
        if (Session["TempUnitF"] == "0")
        {
            Label1.Text = "Min.Value(°C)";
            Label2.Text = "Max.Value(°C)";
            // Only the Celsius case changes these ranges here; otherwise the validators keep the
            // ranges they already have.
            RangeValidator1.MaximumValue = "29";
            RangeValidator1.MinimumValue = "13";
            RangeValidator1.ErrorMessage = "Valid Setpoint should be between 13°C and 29°C";
            RangeValidator6.MaximumValue = "29";
            RangeValidator6.MinimumValue = "13";
            RangeValidator6.ErrorMessage = "Valid Setpoint should be between 13°C and 29°C";
            Label6.Text = "HighLimit(°C):";
            Label5.Text = "LowLimit(°C):";
            RangeValidator3.MaximumValue = "5";
            RangeValidator3.MinimumValue = "1";
            RangeValidator3.ErrorMessage = "Valid Setpoint should be between 1°C and 5°C";
            RangeValidator4.MaximumValue = "5";
            RangeValidator4.MinimumValue = "1";
            RangeValidator4.ErrorMessage = "Valid Setpoint should be between 1°C and 5°C";
        }
    }

    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            int SetptMin = 55;
            int SetptMax = 85;
            int AmbLowLimit = 2;
            int AmbHighLimit = 2;
            int BatteryAlarmLimit = 25;
            string strmsg = "";

            // An empty or unparsable field leaves 0 in its variable.
            int.TryParse(ddlBatteryLimit.SelectedValue, out BatteryAlarmLimit);
            int.TryParse(txtTempHighLimit.Text, out AmbHighLimit);
            int.TryParse(txtTempLowLimit.Text, out AmbLowLimit);
            int.TryParse(txtSetTempMaxVal.Text, out SetptMax);
            int.TryParse(txtSetTempMinVal.Text, out SetptMin);

            if (Session["TempUnitF"] == "0")
            {
                // Re-parses the text with int.Parse, so bad input throws and reaches the catch
                // block; 29 gives 84.2, rounded to 84.
                SetptMax = (int)Math.Round(int.Parse(txtSetTempMaxVal.Text) * (1.8) + (32));
                SetptMin = (int)Math.Round(int.Parse(txtSetTempMinVal.Text) * (1.8) + (32));
                // Limits scale by 1.8 with no offset, the inverse of the display conversion: 1
                // gives 1.8, rounded to 2.
                AmbHighLimit = (int)Math.Round(AmbHighLimit * (1.8));
                AmbLowLimit = (int)Math.Round(AmbLowLimit * (1.8));
            }

            // The comparison is made in Fahrenheit after conversion, and equal values pass.
            if (SetptMax < SetptMin)
            { strmsg = "Valid Setpoint Max. Value should be greater than Min. Value"; }

            if (strmsg == "")
            {
                // The remaining arguments are fixed values, not taken from the form.
                objDBComponents.UpdateNwSettings(SetptMin, SetptMax, 2, 2, AmbLowLimit, AmbHighLimit, 0, 30, BatteryAlarmLimit);

            }
            if (strmsg == "")
            {
                objWPT_DisplayMessage.Message = "Successfully Updated.";
                objWPT_DisplayMessage.DisplayMessageBox();
                objWPT_DisplayMessage.Visible = false;
            }
            if (strmsg != "")
            {
                objWPT_DisplayMessage.Message = strmsg;
                objWPT_DisplayMessage.DisplayError();
                objWPT_DisplayMessage.Visible = true;
            }
        }
        catch (Exception ex)
        {
            // Exception text is appended only when the session's ExceptionDisplayFlag is "1".
            if (Session["ExceptionDisplayFlag"].ToString() == "1")
            {
                objWPT_DisplayMessage.Message = "Failed to Update.System Error." + ex.Message;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to Update.";
            }
            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
        }
    }
}

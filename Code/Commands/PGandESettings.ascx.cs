/*
 * Lets a user view and save the settings for demand-response events: host, username, password, how
 * the temperature setpoint is chosen, and whether the user takes part. Values are stored in
 * Fahrenheit through DBComponents. When the session marks Celsius display, values are converted on
 * the way in and out. Page_PreRender reloads the stored row into the form on each request unless a
 * radio-button handler or a failed save has set isRadioBtnChange first. btnSave_Click collects
 * error text into one string, and saves only if that string is still empty.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// The delta option shows panelDelta, with its moderate and high offsets. The fixed option shows
/// panelFixed, with three setpoints whose controls are named Price1, Price3 and Price5.
/// </summary>
public class Commands_PGandESettings : System.Web.UI.UserControl
{
    protected Label Label9;
    protected TextBox txtDRASHost;
    protected Label Label5;
    protected TextBox txtUsername;
    protected Label Label6;
    protected TextBox txtPassword;
    protected RadioButton rbtnDeltaOption;
    protected RadioButton rbtnFixedOption;
    protected Panel panelNode0;
    protected Label Label1;
    protected TextBox txtModDeltaValue;
    protected Label Label12;
    protected Label Label7;
    protected TextBox txtHighDeltaValue;
    protected Label Label10;
    protected Panel panelDelta;
    protected Label Label2;
    protected TextBox txtPrice1;
    protected Label Label13;
    protected Label Label3;
    protected TextBox txtPrice3;
    protected Label Label14;
    protected Label Label4;
    protected TextBox txtPrice5;
    protected Label Label15;
    protected Panel panelFixed;
    protected Label Label8;
    protected Label lblIsDREventPending;
    protected HiddenField hdnNoPendingEvent;
    protected HiddenField hdnPendingEvent;
    protected Label Label11;
    protected RadioButton rbtnYes;
    protected RadioButton rbtnNo;
    protected Button btnSave;
    protected WPT_DisplayMessage objWPT_DisplayMessage;

    /// <summary>
    /// PreRender runs after the postback event handlers, so the flag they set is already known
    /// here. Without the flag, the stored values would overwrite the panel the user just switched
    /// to, or the values behind a failed save. After a successful save the flag stays false, so the
    /// form shows what was just stored.
    /// </summary>
    protected void Page_PreRender(object sender, EventArgs e)
    {
        if (!isRadioBtnChange)
        {
            getPGESettings();
            // When TempUnitF is "0", the unit labels are switched to Celsius to match the
            // converted text boxes filled by getPGESettings.
            if (Session["TempUnitF"] == "0")
            {
                Label10.Text = "(°C)";
                Label12.Text = "(°C)";
                Label13.Text = "(°C)";
                Label14.Text = "(°C)";
                Label15.Text = "(°C)";
            }
        }
    }

    protected void rbtnDeltaOption_CheckedChanged(object sender, EventArgs e)
    {
        changeVisibility(true);
    }

    protected void rbtnFixedOption_CheckedChanged(object sender, EventArgs e)
    {
        changeVisibility(false);
    }

    protected void rbtn_CheckedChanged(object sender, EventArgs e)
    {
        changeVisibility(false);

        if (sender.ToString() == "panelDelta")
        {
            changeVisibility(true);
        }
    }

    /// <summary>
    /// The two radio buttons and the two panels are always set as opposite pairs, so only one
    /// setpoint mode is visible and checked.
    /// </summary>
    void changeVisibility(bool isVisible)
    {
        panelDelta.Visible = isVisible;
        panelFixed.Visible = !isVisible;

        rbtnDeltaOption.Checked = isVisible;
        rbtnFixedOption.Checked = !isVisible;
        // This suppresses the reload in Page_PreRender for this request only, since the field
        // starts false on each new instance of the control.
        isRadioBtnChange = true;
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        DBComponents objDB = new DBComponents();

        int setTemperatureOption;

        int delta1 = 0;
        int delta2 = 0;

        int price1SetTemp = 0;
        int price3SetTemp = 0;
        int price5SetTemp = 0;

        int isUserSelectNo = 0;

        string errorMsg= "";

        if (txtDRASHost.Text.Trim() == "")
        {
            errorMsg = "DRAP Host should not be blank.";
        }

        if (txtUsername.Text.Trim() == "")
        {
            errorMsg += "Username should not be blank.";
        }

        // If the password box is left blank, the password already stored is used, so the other
        // settings can be saved without typing it again.
        string password = txtPassword.Text;
        if (password.Trim() == "")
        {
            password = getStoredPassword(objDB);
        }

        if (password.Trim() == "")
        {
            errorMsg += "Password should not be blank.";
        }

        // A missing or non-numeric DRDeltaSetpointLimit parses to 0 here, which allows only a
        // delta of 0. The limit is in Fahrenheit degrees.
        int deltaSetPointLimit = tryParse(ConfigurationSettings.AppSettings["DRDeltaSetpointLimit"].ToString());

        if (rbtnDeltaOption.Checked)
        {
            // The non-short-circuit | tests both boxes. A non-numeric entry still goes on below
            // and is read as 0.
            if (!isNumeric(txtModDeltaValue.Text) | !isNumeric(txtHighDeltaValue.Text))
            {
                errorMsg += "Delta Setpoint value should be numeric";
            }

            setTemperatureOption = 1;
            delta1 = tryParse(txtModDeltaValue.Text);
            delta2 = tryParse(txtHighDeltaValue.Text);

            // A temperature difference is converted with the factor alone and no +32 offset. For
            // example, a delta of 2 °C becomes round(3.6) = 4 °F, which is then checked against
            // the Fahrenheit limit.
            if (Session["TempUnitF"] == "0")
            {
                delta1 = (int)Math.Round(delta1 * 1.8);
                delta2 = (int)Math.Round(delta2 * 1.8);
            }

            if (delta1 > deltaSetPointLimit | delta1 < -deltaSetPointLimit)
            {
                if (Session["TempUnitF"] == "0")
                {
                    // The Fahrenheit limit is turned back into Celsius for the message. For
                    // example, a limit of 9 gives round(5.0) = 5.
                    short t = short.Parse(Math.Round(deltaSetPointLimit / 1.8).ToString());
                    errorMsg += "Moderate value should be between + or - " + t;
                }
                else
                {
                    errorMsg += "Moderate value should be between + or - " + deltaSetPointLimit;
                }
            }

            if (delta2 > deltaSetPointLimit | delta2 < -deltaSetPointLimit)
            {
                if (Session["TempUnitF"] == "0")
                {
                    short t = short.Parse(Math.Round(deltaSetPointLimit / 1.8).ToString());
                    errorMsg += "High value should be between + or - " + t;
                }
                else
                {
                    errorMsg += "High value should be between + or - " + deltaSetPointLimit;
                }
            }
        }
        else
        {
            setTemperatureOption = 2;
            price1SetTemp = tryParse(txtPrice1.Text);
            price3SetTemp = tryParse(txtPrice3.Text);
            price5SetTemp = tryParse(txtPrice5.Text);

            // Celsius input is stored as Fahrenheit, using the factor 1.8 and the +32 offset. For
            // example, 20 °C becomes 36 + 32 = 68 °F.
            if (Session["TempUnitF"] == "0")
            {
                // convert to farenheight
                price1SetTemp = (int)Math.Round(price1SetTemp * 1.8) + 32;
                price3SetTemp = (int)Math.Round(price3SetTemp * 1.8) + 32;
                price5SetTemp = (int)Math.Round(price5SetTemp * 1.8) + 32;
            }

            // The allowed range is 55 to 85 °F. The Celsius message gives 13 to 29 because 13 °C
            // gives round(23.4) + 32 = 55, while 12 °C gives 54. Likewise 29 °C gives 84, while 30
            // °C gives 86.
            if (price1SetTemp < 55 | price3SetTemp < 55 | price5SetTemp < 55)
            {
                if (Session["TempUnitF"] == "0")
                {
                    errorMsg = "Invalid Setpoint value. Fixed Setpoint value should be between 13 and 29";
                }
                else
                {
                    errorMsg = "Invalid Setpoint value. Fixed Setpoint value should be between 55 and 85";
                }
            }

            if (price1SetTemp > 85 | price3SetTemp > 85 | price5SetTemp > 85)
            {
                if (Session["TempUnitF"] == "0")
                {
                    errorMsg = "Invalid Setpoint value. Fixed Setpoint value should be between 13 and 29";
                }
                else
                {
                    errorMsg = "Invalid Setpoint value. Fixed Setpoint value should be between 55 and 85";
                }
            }
        }

        // A checked Yes sends 1 and a checked No sends 0. If neither is checked, the value stays
        // at 0.
        if (rbtnYes.Checked)
        {
            isUserSelectNo = 1;
        }
        else if (rbtnNo.Checked)
        {
            isUserSelectNo = 0;
        }

        // The && means the database is only called when validation left errorMsg empty. If
        // AddPGandESettings returns false, the error text it wrote through ref is kept and shown
        // below.
        if (errorMsg == "" && objDB.AddPGandESettings(setTemperatureOption, delta1, delta2, price1SetTemp, price3SetTemp, price5SetTemp, txtUsername.Text, password, txtDRASHost.Text,isUserSelectNo,ref errorMsg))
        {
            errorMsg = "";
        }
        if (errorMsg == "")
        {
            objWPT_DisplayMessage.Message = "Successfully Updated.";
            objWPT_DisplayMessage.DisplayMessageBox();
            objWPT_DisplayMessage.Visible = false;
        }
        else
        {
            objWPT_DisplayMessage.Message = "Failed to Update." + errorMsg;
            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
            // The values typed stay in the form beside the error: PreRender does not reload the stored ones.
            isRadioBtnChange = true;
        }
    }

    /// <summary>
    /// Returns the stored DRAPWSPassword of the first settings row. It returns an empty string when
    /// there is no table, no row, or a null value, and the blank-password check then reports that.
    /// </summary>
    private string getStoredPassword(DBComponents objDB)
    {
        DataTable dt = objDB.GetPGandESettings();
        if (dt != null && dt.Rows.Count > 0 && !dt.Rows[0].IsNull("DRAPWSPassword"))
        {
            return dt.Rows[0]["DRAPWSPassword"].ToString();
        }
        return "";
    }

    /// <summary>
    /// Any text that int.TryParse rejects counts as non-numeric, including decimals such as "2.5"
    /// and blank text.
    /// </summary>
    bool isNumeric(string inValue)
    {
        int num = 0;
        if (int.TryParse(inValue, out num))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The flag is set by changeVisibility and by a failed save, and read by Page_PreRender.
    /// </summary>
    private bool isRadioBtnChange = false;

    /// <summary>
    /// Only the first row of the settings table is used. With no rows, none of the controls is
    /// changed, and the default values declared here go unused.
    /// </summary>
    void getPGESettings()
    {
        int setTemperatureOption = 1;
        int delta1 = 2;
        int delta2 = 2;
        int price1SetTemp;
        int price3SetTemp;
        int price5SetTemp;
        int flag = 0;

        DBComponents objDB = new DBComponents();

        DataTable dtPGsettings = objDB.GetPGandESettings();

        if (dtPGsettings.Rows.Count > 0)
        {
            DataRow dr = dtPGsettings.Rows[0];

            // A null option reads as 0 and so shows the delta panel. Only the value 2 selects the
            // fixed panel.
            setTemperatureOption = nullCheck(dr,"SetTempOption");

            if (setTemperatureOption == 2)
            {
                rbtnFixedOption.Checked = true;
                rbtnDeltaOption.Checked = false;
                panelFixed.Visible = true;
                panelDelta.Visible = false;
            }
            else
            {
                rbtnDeltaOption.Checked = true;
                rbtnFixedOption.Checked = false;
                panelDelta.Visible = true;
                panelFixed.Visible = false;
            }

            delta1 = nullCheck(dr, "Delta1");
            delta2 = nullCheck(dr, "Delta2");
            price1SetTemp = nullCheck(dr, "Price1SetTemp");
            price3SetTemp = nullCheck(dr, "Price3SetTemp");
            price5SetTemp = nullCheck(dr, "Price5SetTemp");

            if (!dr.IsNull("IsAPEEventPending"))
            {
                if (bool.Parse(dr["IsAPEEventPending"].ToString()))
                {
                    flag = 1;
                }
            }

            // The pending text made of the hidden field plus the time is shown only when
            // IsAPEEventPending is true and a time is present. Otherwise the no-event text from
            // the other hidden field is shown in black.
            if (!dr.IsNull("APEEventPendingTime") && flag == 1)
            {
                lblIsDREventPending.Text = hdnPendingEvent.Value + dr["APEEventPendingTime"].ToString();
                lblIsDREventPending.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                lblIsDREventPending.Text = hdnNoPendingEvent.Value;
                lblIsDREventPending.ForeColor = System.Drawing.Color.Black;
            }

            if (!dr.IsNull("UserParticipationFlag") && bool.Parse(dr["UserParticipationFlag"].ToString()))
            {
                rbtnYes.Checked = true;
                rbtnNo.Checked = false;
            }
            else
            {
                rbtnNo.Checked = true;
            }

            txtModDeltaValue.Text = delta1.ToString();
            txtHighDeltaValue.Text = delta2.ToString();
            txtPrice1.Text = price1SetTemp.ToString();
            txtPrice3.Text = price3SetTemp.ToString();
            txtPrice5.Text = price5SetTemp.ToString();

            // Stored Fahrenheit values are shown in Celsius. For example, 68 °F gives (68 - 32) /
            // 1.8 = 20, and a delta of 4 gives round(2.22) = 2. Math.Round rounds half to even by
            // default, so a result of 2.5 shows as 2.
            if (Session["TempUnitF"] == "0")
            {
                //farenheight to celsius

                txtPrice1.Text = ((int)Math.Round((price1SetTemp - 32) / 1.8)).ToString();
                txtPrice3.Text = ((int)Math.Round((price3SetTemp - 32) / 1.8)).ToString();
                txtPrice5.Text = ((int)Math.Round((price5SetTemp - 32) / 1.8)).ToString();

                txtModDeltaValue.Text = ((int)Math.Round(delta1 / 1.8)).ToString();
                txtHighDeltaValue.Text = ((int)Math.Round(delta2 / 1.8)).ToString();
            }
           
            // Username and host are only written when the stored value is non-null. Otherwise the
            // box keeps whatever text it already held.
            if (!dr.IsNull("DRAPWSUsername"))
            {
                txtUsername.Text = dr["DRAPWSUsername"].ToString();
            }


            if (!dr.IsNull("DRAPHost"))
            {
                txtDRASHost.Text = dr["DRAPHost"].ToString();
            }
        }
    }

    /// <summary>
    /// Maps a null column to 0. A non-null value that is not an integer makes int.Parse throw, so
    /// stored values must be whole numbers.
    /// </summary>
    int nullCheck(DataRow dr, string columnName)
    {
        if (dr.IsNull(columnName))
        {
            return 0;
        }
        else
        {
            return int.Parse(dr[columnName].ToString());
        }
    }

    /// <summary>
    /// Returns 0 whenever the text is not an integer, so invalid input is treated as a zero value.
    /// </summary>
    private int tryParse(string inValue)
    {
        int num = 0;
        int.TryParse(inValue, out num);
        return num;
    }
}

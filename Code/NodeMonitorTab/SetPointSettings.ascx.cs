/*
 * Handles four rows, each an hour drop-down and a temperature box, found by name as ddlTime1 to
 * ddlTime4 and txtTemperature1 to txtTemperature4. Page_Init fills the drop-downs. The two array
 * properties then read and write the rows in step and skip blank rows the same way, so index i of
 * SetPointTime pairs with index i of SetPointTemperature.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI.WebControls;

/// <summary>
/// Rows of a time and a set-point temperature, for the scheduler's profiles. A row with no
/// temperature is left out.
/// </summary>
public class NodeMonitorTab_SetPointSettings : System.Web.UI.UserControl
{
    private const int intRowCount = 4;
    /// <summary>
    /// A fixed culture keeps the "h:mm tt" text and its parsing the same on any server; hour 13 is
    /// listed as "1:00 PM".
    /// </summary>
    private static readonly CultureInfo objCulture = CultureInfo.GetCultureInfo("en-US");

    protected void Page_Init(object sender, EventArgs e)
    {
        for (int intRow = 1; intRow <= intRowCount; intRow++)
        {
            DropDownList ddlTime = getTimeList(intRow);
            for (int intHour = 0; intHour < 24; intHour++)
            {
                // Items are added in hour order, so each item's index equals its hour, which the
                // SetPointTime setter relies on.
                ddlTime.Items.Add(new DateTime(2000, 1, 1, intHour, 0, 0).ToString("h:mm tt", objCulture));
            }
        }
    }

    private DropDownList getTimeList(int intRow)
    {
        return (DropDownList)FindControl("ddlTime" + intRow);
    }

    private TextBox getTemperatureBox(int intRow)
    {
        return (TextBox)FindControl("txtTemperature" + intRow);
    }

    public DateTime[] SetPointTime
    {
        get
        {
            List<DateTime> lstTime = new List<DateTime>();
            for (int intRow = 1; intRow <= intRowCount; intRow++)
            {
                // Parsing a time of day alone gives that time on the current date.
                if (getTemperatureBox(intRow).Text.Trim() != "")
                    lstTime.Add(DateTime.Parse(getTimeList(intRow).SelectedValue, objCulture));
            }
            return lstTime.ToArray();
        }
        set
        {
            for (int intRow = 1; intRow <= intRowCount; intRow++)
            {
                // Minutes are dropped, so 6:30 selects item 6, "6:00 AM". Rows past the end of the
                // array go back to "12:00 AM".
                getTimeList(intRow).SelectedIndex = intRow <= value.Length ? value[intRow - 1].Hour : 0;
            }
        }
    }

    public string[] SetPointTemperature
    {
        get
        {
            List<string> lstTemperature = new List<string>();
            for (int intRow = 1; intRow <= intRowCount; intRow++)
            {
                if (getTemperatureBox(intRow).Text.Trim() != "")
                    lstTemperature.Add(getTemperatureBox(intRow).Text.Trim());
            }
            return lstTemperature.ToArray();
        }
        set
        {
            for (int intRow = 1; intRow <= intRowCount; intRow++)
            {
                // Rows past the end of the array are cleared, so setting two values empties rows 3
                // and 4, and the getters then skip those rows.
                getTemperatureBox(intRow).Text = intRow <= value.Length ? value[intRow - 1] : "";
            }
        }
    }
}

/*
 * Backs a user control for maintaining nodes: a form adds or updates one node, while a grid lists
 * the nodes and lets the user select or delete them. The form's mode is carried by the Add
 * button's caption. Selecting a grid row fills the form, locks the ID and switches to Update; a
 * successful save or Cancel returns to Add and suggests the next ID. Node IDs are typed and shown
 * as four-digit hexadecimal, and an ID whose last digit is 0 is rejected on save and skipped when
 * suggesting. Saves go through the business layer and deletes through the database component, and
 * the grid is rebound after each success.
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
using System.Globalization;
using System.Data.Common;
using System.Data.SqlClient;

public class Configuration_Repeater : System.Web.UI.UserControl
{
    protected Label Label5;
    protected Label Label1;
    protected TextBox txtNodeID;
    protected Label Label2;
    protected TextBox txtNodeName;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected Label Label4;
    protected TextBox txtLocation;
    protected Label Label6;
    protected TextBox txtBacnetID;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected Label Label7;
    protected TextBox txtOffsetValue;
    protected Label Label3;
    protected Button btnAdd;
    protected Button btnCancel;
    protected WPT_DisplayMessage objWPT_DisplayMessage;
    protected GridView gvNodes;
    protected SqlDataSource SqlDataSource1;

    /// <summary>
    /// Used for adding or updating nodes and for reading the highest node ID; deletes use
    /// objDBComponents instead.
    /// </summary>
    WPT_BusinessLayer objBusinessLayer = new WPT_BusinessLayer();
    DBComponents objDBComponents = new DBComponents();
    public Configuration_Repeater()
    {
    }

    /// <summary>
    /// Typed shortcuts that cast the current context's application instance and profile.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // A fresh ID is suggested on first load and whenever the ID box has been left empty, so
        // the form is never posted without an ID. The name and location typed are kept.
        if (!IsPostBack || txtNodeID.Text == "")
        {
            // GetNextNodeID blanks the name and location boxes, so they are saved here and
            // restored after it runs.
            string strNodeName = txtNodeName.Text;
            string strLocation = txtLocation.Text;
            GetNextNodeID();
            txtNodeName.Text = strNodeName;
            txtLocation.Text = strLocation;
        }
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        int Unit = 1;
        int ID = 0;
        bool bConfigUpdate = false;
        string ErrMsg = "";

        // These settings are parsed before the try block, so a missing or non-numeric value is not
        // handled by the catch below.
        int StartNodeID = int.Parse(System.Configuration.ConfigurationManager.AppSettings["NodeStartID"].ToString());
        int EndNodeID = int.Parse(System.Configuration.ConfigurationManager.AppSettings["NodeEndID"].ToString());

        try
        {

            // The ID text is read as hexadecimal, so "01A1" gives 417. A blank name, or text that
            // is not valid hex, falls to the "Invalid Node ID/Name." branch.
            if (txtNodeID.Text.Trim() != "" && txtNodeName.Text.Trim() != "" && int.TryParse(txtNodeID.Text, System.Globalization.NumberStyles.HexNumber, NumberFormatInfo.CurrentInfo, out ID))
            {
                ID = int.Parse(txtNodeID.Text, System.Globalization.NumberStyles.HexNumber);
                // Inclusive lower bound and exclusive upper bound, both from the same app settings
                // that GetNextNodeID uses.
                if (ID < EndNodeID & ID >= StartNodeID)
                {
                    // The check is made on the typed text rather than on the number. "0110" is
                    // rejected here, while "0111" passes.
                    if (txtNodeID.Text.Substring(txtNodeID.Text.Length - 1, 1) != "0")
                    {
                        // The caption decides the mode: AddNode's fifth argument is false for a
                        // new node and true for an update. With any other caption, bConfigUpdate
                        // stays false and the generic failure message is shown with no detail.
                        if (btnAdd.Text == "Add")
                        {
                            if (objBusinessLayer.AddNode(ID, Unit, txtNodeName.Text, txtLocation.Text, false, txtBacnetID.Text, txtOffsetValue.Text, Session["UserID"].ToString()))
                            {
                                bConfigUpdate = true;
                            }
                            else
                            {
                                ErrMsg = objBusinessLayer.ErrorMessage;
                            }
                        }
                        else if (btnAdd.Text == "Update")
                        {
                            bConfigUpdate = objBusinessLayer.AddNode(ID, Unit, txtNodeName.Text, txtLocation.Text, true, txtBacnetID.Text, txtOffsetValue.Text, Session["UserID"].ToString());
                            if (!bConfigUpdate)
                            {
                                ErrMsg = objBusinessLayer.ErrorMessage;
                            }
                        }
                    }
                    else
                    {
                        ErrMsg = "Node ID should not end with 0";
                    }


                }
                else
                {
                    ErrMsg = "Node ID Should be Between 0101 to FFFE";
                }
            }
            else
            {
                ErrMsg = "Invalid Node ID/Name.";
            }

            if (bConfigUpdate)
            {

                // On success the button goes back to Add, the grid shows the saved row, and the ID
                // box is unlocked and refilled with a new suggestion.
                objWPT_DisplayMessage.Message = "Successfully Updated.";
                objWPT_DisplayMessage.DisplayMessageBox();
                objWPT_DisplayMessage.Visible = false;
                btnAdd.Text = "Add";
                gvNodes.DataBind();

                txtNodeID.ReadOnly = false;
                GetNextNodeID();
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to Update." + ErrMsg;
                objWPT_DisplayMessage.DisplayError();
                objWPT_DisplayMessage.Visible = true;
            }
        }
        catch (Exception ex)
        {
            // The exception text is shown only when the session flag is "1".
            if (Session["ExceptionDisplayFlag"].ToString() == "1")
            {
                objWPT_DisplayMessage.Message = "Failed to Update.System Error." + ex.Message;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to Update.System Error.";
            }
            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
        }


    }

    /// <summary>
    /// Suggests an ID from the business layer's maximum and clears the name and location. A result
    /// of 1 is replaced by the configured NodeStartID. If the value's last hex digit is 0, it is
    /// bumped by one: 272 formats as "0110" and becomes "0111".
    /// </summary>
    private void GetNextNodeID()
    {
        int value = objBusinessLayer.GetMaxNodeID();
        txtLocation.Text = "";
        txtNodeName.Text = "";
        if (value == 1)
        {
            value = int.Parse(System.Configuration.ConfigurationManager.AppSettings["NodeStartID"].ToString());
            string sValue = String.Format("{0:X4}", value);
            if (sValue.Substring(sValue.Length - 1, 1) == "0")
            {
                sValue = String.Format("{0:X4}", value + 1);
            }
            txtNodeID.Text = sValue;

        }
        else
        {

            string sValue = String.Format("{0:X4}", value);
            if (sValue.Substring(sValue.Length - 1, 1) == "0")
            {
                sValue = String.Format("{0:X4}", value + 1);
            }
            txtNodeID.Text = sValue;
        }
        // This takes the value from before the +1 step, in decimal. In the 272 example the BacNet
        // box shows "272" while the ID box shows "0111".
        txtBacnetID.Text = value.ToString();


    }

    protected void gvNodes_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        string ID = "";
        // In this branch, the header of the eighth column is relabelled with a Celsius unit.
        if (Session["TempUnitF"] == (object)"0")
        {
            GridViewRow gr = e.Row;
            if (gr.RowType == DataControlRowType.Header)
            {

                gr.Cells[7].Text = "OffsetValue (°C)";
            }
        }
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The ID is formatted as hex, the same way the form shows it, so the confirm prompt
            // names the node as the user knows it.
            ID = String.Format("{0:X4}", DataBinder.Eval(e.Row.DataItem, "NodeID"));
            ImageButton imgbtn = (ImageButton)e.Row.FindControl("btnDelete");
            imgbtn.Attributes.Add("onclick", "javascript:return confirm('This will delete the entire data associated to Node " + ID + ". Are you sure you want to delete this record? ')");
            // The delete button is hidden unless the security level is "9". gvNodes_RowCommand
            // checks the same level again on the server.
            if (Session["SecurityLevel"].ToString() != "9")
            {
                imgbtn.Visible = false;
            }
        }

    }

    protected void gvNodes_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        int RowID = 0;
        try
        {
            if (e.CommandName == "DeleteNode" && Session["SecurityLevel"].ToString() == "9")
            {

                // A non-numeric argument, or a delete that returns false, is silently ignored and
                // the grid is not rebound.
                if (int.TryParse(e.CommandArgument.ToString(), out RowID))
                {
                    if (objDBComponents.DeleteNode(RowID))
                    {
                        gvNodes.DataBind();

                    }
                }
            }

        }
        catch (Exception ex)
        {
            if (Session["ExceptionDisplayFlag"].ToString() == "1")
            {
                objWPT_DisplayMessage.Message = "Failed to delete.System Error." + ex.Message;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to delete.System Error.";
            }
            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;

        }

    }

    protected void gvNodes_SelectedIndexChanged(object sender, EventArgs e)
    {
        GridView gv = (GridView)sender;

        // The last four cells are read by position from the end: name, location, BacNet ID and
        // offset. Reordering the grid columns would change which values land in each box.
        int cellCount = gv.SelectedRow.Cells.Count;
        string NodeID = "";
        string NodeName = gv.SelectedRow.Cells[cellCount - 4].Text;
        string Location = gv.SelectedRow.Cells[cellCount - 3].Text;
        string BacnetID = gv.SelectedRow.Cells[cellCount - 2].Text;
        string OffsetValue = gv.SelectedRow.Cells[cellCount - 1].Text;

        // The ID comes from a template label, not a plain cell. If the label is missing, the ID
        // box keeps its current text.
        Label lblNodeID = (Label)gv.SelectedRow.FindControl("lblNodeID");
        if (lblNodeID != null)
        {
            NodeID = lblNodeID.Text;
            txtNodeID.Text = NodeID;
        }
        // Name and location are HTML-decoded because the grid encodes cell text. The BacNet ID and
        // offset are copied as they are.
        txtNodeName.Text = HttpUtility.HtmlDecode(NodeName);

        // GridView renders an empty cell as "&nbsp;". Without this, the entity text would be
        // copied into the text boxes and saved back.
        if (Location == "&nbsp;")
        {
            Location = "";
        }
        if (BacnetID == "&nbsp;")
        {
            BacnetID = "";
        }
        if (OffsetValue == "&nbsp;")
        {
            OffsetValue = "";
        }


        txtLocation.Text = HttpUtility.HtmlDecode(Location);
        txtBacnetID.Text = BacnetID;
        txtOffsetValue.Text = OffsetValue;
        // Update mode locks the ID box, so an edit cannot change which node the save targets.
        btnAdd.Text = "Update";
        txtNodeID.ReadOnly = true;
        objWPT_DisplayMessage.Visible = false;

    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // GetNextNodeID already clears the name and location and sets the BacNet box. The offset
        // is reset to "0" and the form returns to Add mode.
        GetNextNodeID();
        txtNodeName.Text = "";
        txtLocation.Text = "";
        txtOffsetValue.Text = "0";
        btnAdd.Text = "Add";
        txtNodeID.ReadOnly = false;
    }

}

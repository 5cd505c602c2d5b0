/*
 * Backs up the database to a timestamped .bak file in the folder named by the BackupPath app
 * setting, then reports the outcome on the page. The button's click handler calls backupDB.
 * backupDB creates the folder, builds the file name and calls DBComponents.BackupDatabase. It then
 * shows either the saved path or an error through the message control, for success, a false return
 * or an exception.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Commands_ArchiveDatabase : System.Web.UI.UserControl
{
    protected System.Web.UI.WebControls.Button btnBackupDatabase;
    protected WPT_DisplayMessage objWPT_DisplayMessage;
    protected System.Web.UI.WebControls.Label lblBackupPath;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    protected void btnBackupDatabase_Click(object sender, EventArgs e)
    {
        backupDB();
    }
    private void backupDB()
    {
        try
        {
            // If the BackupPath key is missing, ToString throws NullReferenceException, which the
            // catch below reports as a system error.
            String backupPath = ConfigurationManager.AppSettings["BackupPath"].ToString();

            // Every level of the path is created, e.g. D:\Backups\Db\Daily\.
            System.IO.Directory.CreateDirectory(backupPath);
            // The setting is joined directly to the file name, so it must end with a separator;
            // ToFileTime gives an 18-digit tick count, keeping names unique and sortable.
            backupPath = backupPath + DateTime.Now.ToFileTime().ToString() + ".bak";
            DBComponents dbComponents = new DBComponents();
            // Hidden before each attempt so a path from an earlier postback is not left showing
            // when this attempt fails.
            lblBackupPath.Visible = false;
            if (dbComponents.BackupDatabase(backupPath))
            {
                objWPT_DisplayMessage.Message = "Successfully Done.";
                objWPT_DisplayMessage.DisplayMessageBox();
                // After DisplayMessageBox the message control is hidden, leaving the path label as
                // the visible result.
                objWPT_DisplayMessage.Visible = false;
                lblBackupPath.Text = "Backup Location : " + backupPath;
                lblBackupPath.Visible = true;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to Backup.";
                objWPT_DisplayMessage.DisplayError();
                objWPT_DisplayMessage.Visible = true;
            }

        }
        catch (Exception ex)
        {

            // Exception text is shown only when this session value is "1". If the value is absent,
            // ToString throws inside the catch and the exception escapes backupDB.
            if(Session["ExceptionDisplayFlag"].ToString() == "1")
            {
                objWPT_DisplayMessage.Message = "Failed to Backup.System Error." + ex.Message;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to Backup.System Error.";
            }
            objWPT_DisplayMessage.DisplayError();
            objWPT_DisplayMessage.Visible = true;
        }
        
    }
}

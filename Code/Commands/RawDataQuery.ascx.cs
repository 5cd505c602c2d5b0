/*
 * Runs a configured SQL script through sqlcmd in a cmd.exe child process when the button is
 * clicked, then reports whether a log file was produced. getRawData reads the base folder and
 * script name from app settings and empties a DiagnosticDataLog subfolder. It builds a timestamped
 * log path, writes the sqlcmd line and "exit" to the shell's standard input, and waits for the
 * shell to end. It then lists the folder to decide between success and failure, and shows the
 * result through the message control and the path label.
 */
using System;
using System.IO;
using System.Configuration;
using System.Net.Mail;
using System.Web.Configuration;
using System.Web;
using System.Web.Caching;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Diagnostics;
using System.Threading;
using System.Xml.XPath;
public class Commands_RawDataQuery : System.Web.UI.UserControl
{
    protected System.Web.UI.WebControls.Button btnGetRawData;
    protected WPT_DisplayMessage objWPT_DisplayMessage;
    protected System.Web.UI.WebControls.Label lblRawdataResultPath;
    protected System.Web.UI.WebControls.HyperLink hLink;
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    protected void btnGetRawData_Click(object sender, System.EventArgs e)
    {
        getRawData();
    }
    /// <summary>
    /// Uses the page's shared message control, label and hyperlink, so each click overwrites what
    /// the previous click displayed.
    /// </summary>
    private void getRawData()
    {
        try
        {
            string RawdataPath = System.Configuration.ConfigurationManager.AppSettings["RawdataPath"].ToString();
            string RawdataFileName = System.Configuration.ConfigurationManager.AppSettings["RawdataFileName"].ToString();

            // The log folder sits under the configured base path and is created on first use.
            System.IO.DirectoryInfo dirRawdata = new System.IO.DirectoryInfo(Path.Combine(RawdataPath, "DiagnosticDataLog"));
            if (!dirRawdata.Exists)
            {
                dirRawdata.Create();
            }
            // Every older log is deleted before the run, so a leftover file cannot be mistaken for
            // this run's output.
            foreach (System.IO.FileInfo fiRawdata in dirRawdata.GetFiles())
            {
                fiRawdata.Delete();
            }

            string fileNm = "WPT_DiagnosticData_V";
            string LogPath = dirRawdata.FullName + System.IO.Path.DirectorySeparatorChar;
            // The timestamp has fourteen digits running from year to second. Two runs in the same
            // second therefore get the same file name.
            string sLogFile = fileNm + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
            LogPath = LogPath + sLogFile;

            // Double quotes are stripped from both values so neither can end its quoted argument
            // early. The script path is relative, so it resolves against the working directory set
            // below.
            string[] command = new string[] { 
            string.Format(@"sqlcmd -U WPTUser -P PASSWORD_PLACEHOLDER -S . -i ""RawDataQuery\{0}.SQL"" -o ""{1}""", RawdataFileName.Replace("\"", ""), LogPath.Replace("\"", "")),
            "exit" };

            ProcessStartInfo start = new ProcessStartInfo("cmd.exe");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            // Standard input must be redirected so the commands can be written in. Closing it
            // after "exit" ends the shell's input.
            start.RedirectStandardInput = true;
            start.RedirectStandardError = true;
            start.WorkingDirectory = RawdataPath;
            System.Diagnostics.Process pro = System.Diagnostics.Process.Start(start);

            System.IO.StreamWriter sw = pro.StandardInput;

            sw.WriteLine(command[0]);
            sw.WriteLine(command[1]);
            sw.Close();
            // The shell ends after sqlcmd has written the whole log.
            pro.WaitForExit();
            pro.Close();
            start = null;

            System.IO.FileInfo[] fiChk = dirRawdata.GetFiles();
            hLink.Visible = false;
            // The check passes only when the first file listed is this run's log; the folder was
            // emptied above, so any other name means sqlcmd wrote nothing.
            if (fiChk.Length > 0 && fiChk[0].Name == sLogFile)
            {
                objWPT_DisplayMessage.Message = "Successfully Done.";
                objWPT_DisplayMessage.DisplayMessageBox();

                objWPT_DisplayMessage.Visible = false;

                lblRawdataResultPath.Text = "Rawdata Location : " + LogPath;
                lblRawdataResultPath.Visible = true;
                return;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to get rawdata.";
                objWPT_DisplayMessage.DisplayError();

                objWPT_DisplayMessage.Visible = true;
                return;
            }
        }
        catch (Exception ex)
        {
            // When the session flag is "1" the exception text is added to the message. Any other
            // value shows only a generic error.
            if (Session["ExceptionDisplayFlag"].ToString() == "1")
            {
                objWPT_DisplayMessage.Message = "Failed to get rawdata." + "System Error." + ex.Message;
            }
            else
            {
                objWPT_DisplayMessage.Message = "Failed to Backup." + "System Error.";
            }
            objWPT_DisplayMessage.DisplayError();

            objWPT_DisplayMessage.Visible = true;
        }
    }
}

/*
 * Shows one stored message text in one of two ways: in a label inside a panel (red for errors,
 * black otherwise) or, through WPT_Common, as a message box on the page. Callers set Message
 * first, then call a display method, since each method reads the stored text when called;
 * HideError hides the panel again.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;


public partial class WPT_DisplayMessage : System.Web.UI.UserControl
{
    #region REFERENCES
    new protected global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    new protected global::ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    protected global::System.Web.UI.WebControls.Label lblMessage;

    protected global::System.Web.UI.WebControls.Panel panelMessageDisplay;

    #endregion

    /// <summary>
    /// Starts empty in the constructor, so displaying before Message is set shows an empty label.
    /// </summary>
    private string strMessage;
    private WPT_Common objCommon;

    public string Message
    {
        get
        {
            return strMessage;
        }
        set
        {
            strMessage = value;
        }
    }

    public void DisplayError()
    {
        lblMessage.Text = strMessage;
        lblMessage.ForeColor = Color.Red;
        // The panel stays visible across later calls until HideError sets it hidden.
        panelMessageDisplay.Visible = true;        
    }
    
    public void DisplayMessage()
    {
        lblMessage.Text = strMessage;
        lblMessage.ForeColor = Color.Black;
        panelMessageDisplay.Visible = true;
    }

    public void DisplayMessageBox()
    {
        // Leaves the label and panel unchanged, unlike DisplayError and DisplayMessage.
        objCommon.DisplayMessageBox(this.Page, strMessage);
    }

    public void HideError()
    {
        panelMessageDisplay.Visible = false;
    }

    public WPT_DisplayMessage()
    {
        strMessage = "";
        objCommon = new WPT_Common();
    }
}

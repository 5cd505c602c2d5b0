using System;
using System.Configuration;
using System.Web;
using Microsoft.Win32;

namespace ASP
{
    /// <summary>
    /// The application class of Global.asax.
    /// </summary>
    public class global_asax : HttpApplication
    {
        protected void Session_Start(object sender, EventArgs e)
        {
            // The temperature unit the setup page stores: "1" °F (the default), "0" °C. The literals are
            // stored because the pages compare Session["TempUnitF"] == "0" by reference.
            RegistryKey objKey = Registry.LocalMachine.CreateSubKey(@"Software\BelmeTec");
            Session["TempUnitF"] = Convert.ToString(objKey.GetValue("TemperatureUnit_F", "1")) == "0" ? "0" : "1";
            objKey.Close();
            Session["ExceptionDisplayFlag"] = ConfigurationManager.AppSettings["ExceptionDisplayFlag"];
            // Stand-in for the sign-in, which is not part of this code: every session gets the user and
            // security level of web.config.
            Session["UserID"] = ConfigurationManager.AppSettings["UserID"];
            Session["SecurityLevel"] = ConfigurationManager.AppSettings["SecurityLevel"];
        }
    }
}

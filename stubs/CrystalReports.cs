// Stand-in for Crystal Reports (SAP's report renderer: CrystalDecisions.CrystalReports.Engine,
// CrystalDecisions.Shared and CrystalDecisions.Web), which cannot be had here. It holds only the
// members that WPT_RptOccOverrideAlarm and WPT_RptNetworkDetails use. No .rpt file is read: a
// ReportDocument only records the path it was loaded from, and the viewer renders plainly which
// report it holds, the server and database it was logged on to, and each parameter's name and
// value.
using System;
using System.Collections.ObjectModel;
using System.Web;
using System.Web.UI;

namespace CrystalDecisions.Shared
{
    public enum OpenReportMethod
    {
        OpenReportByDefault,
        OpenReportByTempCopy
    }

    public class ConnectionInfo
    {
        public string ServerName { get; set; } = "";
        public string DatabaseName { get; set; } = "";
        public string UserID { get; set; } = "";
        public string Password { get; set; } = "";
    }

    public class TableLogOnInfo
    {
        public string TableName { get; set; } = "";
        public ConnectionInfo ConnectionInfo { get; set; } = new ConnectionInfo();
    }

    public class TableLogOnInfos : Collection<TableLogOnInfo>
    {
    }

    public abstract class ParameterValue
    {
    }

    public class ParameterDiscreteValue : ParameterValue
    {
        public object Value { get; set; }
    }

    public class ParameterValues : Collection<ParameterValue>
    {
    }

    public class ParameterField
    {
        public string ParameterFieldName { get; set; } = "";
        public ParameterValues CurrentValues { get; } = new ParameterValues();
    }

    public class ParameterFields : Collection<ParameterField>
    {
    }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    using CrystalDecisions.Shared;

    public class ReportDocument : IDisposable
    {
        private string strFileName = "";
        private bool blnIsLoaded;

        // The path given to Load; the file itself is never opened.
        public string FileName
        {
            get { return strFileName; }
        }

        public bool IsLoaded
        {
            get { return blnIsLoaded; }
        }

        public void Load(string filename, OpenReportMethod openMethod)
        {
            strFileName = filename ?? "";
            blnIsLoaded = true;
        }

        public void Load(string filename)
        {
            Load(filename, OpenReportMethod.OpenReportByDefault);
        }

        public void Close()
        {
            blnIsLoaded = false;
        }

        public void Dispose()
        {
            Close();
        }
    }
}

namespace CrystalDecisions.Web
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;

    public class CrystalReportViewer : System.Web.UI.WebControls.WebControl
    {
        private object objReportSource;
        private TableLogOnInfos objLogOnInfo = new TableLogOnInfos();
        private ParameterFields objParameterFields = new ParameterFields();

        // Setting a ReportDocument gives the viewer one table entry (a report here has one table),
        // so the login that the caller sets on LogOnInfo is received.
        public object ReportSource
        {
            get { return objReportSource; }
            set
            {
                objReportSource = value;
                objLogOnInfo = new TableLogOnInfos();
                if (value is ReportDocument)
                {
                    objLogOnInfo.Add(new TableLogOnInfo());
                }
            }
        }

        public TableLogOnInfos LogOnInfo
        {
            get { return objLogOnInfo; }
            set { objLogOnInfo = value ?? new TableLogOnInfos(); }
        }

        public ParameterFields ParameterFieldInfo
        {
            get { return objParameterFields; }
            set { objParameterFields = value ?? new ParameterFields(); }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "report");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            ReportDocument rptDoc = objReportSource as ReportDocument;
            string strReport = "(none)";
            if (rptDoc != null && rptDoc.IsLoaded)
            {
                // Server.MapPath may keep a Windows "\" in the path, so both separators count.
                strReport = rptDoc.FileName.Substring(rptDoc.FileName.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
            }
            WriteLine(writer, "report-name", "Report: " + strReport);

            foreach (TableLogOnInfo objTable in objLogOnInfo)
            {
                ConnectionInfo objConnection = objTable.ConnectionInfo ?? new ConnectionInfo();
                WriteLine(writer, "report-logon", "Server: " + objConnection.ServerName + "; Database: " + objConnection.DatabaseName);
            }

            if (objParameterFields.Count > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "report-parameters");
                writer.RenderBeginTag(HtmlTextWriterTag.Ul);
                foreach (ParameterField objField in objParameterFields)
                {
                    string strValues = "";
                    foreach (ParameterValue objValue in objField.CurrentValues)
                    {
                        ParameterDiscreteValue objDiscrete = objValue as ParameterDiscreteValue;
                        if (objDiscrete != null)
                        {
                            strValues += (strValues == "" ? "" : ", ") + Convert.ToString(objDiscrete.Value);
                        }
                    }
                    writer.WriteBeginTag("li");
                    writer.Write(HtmlTextWriter.TagRightChar);
                    writer.Write(HttpUtility.HtmlEncode(objField.ParameterFieldName + " = " + strValues));
                    writer.WriteEndTag("li");
                }
                writer.RenderEndTag();
            }

            writer.RenderEndTag();
        }

        // One paragraph on one line, so that its text is not broken by the writer's indentation.
        private static void WriteLine(HtmlTextWriter writer, string strClass, string strText)
        {
            writer.WriteBeginTag("p");
            writer.WriteAttribute("class", strClass);
            writer.Write(HtmlTextWriter.TagRightChar);
            writer.Write(HttpUtility.HtmlEncode(strText));
            writer.WriteEndTag("p");
        }
    }

    // The report's data source in the markup; the stand-in has nothing to show.
    public class CrystalReportSource : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}

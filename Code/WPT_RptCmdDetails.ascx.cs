/*
 * Fills the grid from the SQL data source, filtered by the session's TempUnitF value, and rebinds
 * it on every load and again on a chart-button click.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class WPT_RptCmdDetails : System.Web.UI.UserControl
{
    protected Button btnViewChart;
    protected SqlDataSource SqlDataSource1;
    protected GridView GridView1;

    protected void Page_PreRender(object sender, EventArgs e)
    {
    }

    protected void btnViewChart_Click(object sender, EventArgs e)
    {
        populateGridView();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        populateGridView();
    }

    private void populateGridView()
    {
        // - Prepare Dataset 1 datasource
        SqlDataSource1.SelectParameters.Clear();
        // Session TempUnitF must already be set, or ToString throws; parameters are cleared first
        // because load and click both run this in one postback.
        SqlDataSource1.SelectParameters.Add("TempUnitF", TypeCode.Int32, Session["TempUnitF"].ToString());
        SqlDataSource1.DataBind();

        // - Show Query Data
        GridView1.DataSourceID = SqlDataSource1.ID;
        GridView1.DataBind();
        
    }

}

using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WPTControls
{
    /// <summary>
    /// A GridView whose Delete buttons may carry a record key as CommandArgument, as on .NET: the
    /// row that holds the button is deleted. Mono's GridView takes that argument for the row index
    /// and fails when the key is past the last row.
    /// </summary>
    public class WPTGridView : GridView
    {
        protected override bool OnBubbleEvent(object source, EventArgs e)
        {
            GridViewCommandEventArgs objArgs = e as GridViewCommandEventArgs;
            Control objSource = objArgs == null ? null : objArgs.CommandSource as Control;
            GridViewRow objRow = objSource == null ? null : objSource.NamingContainer as GridViewRow;
            if (objRow != null && objArgs.CommandName == "Delete")
            {
                IButtonControl objButton = objArgs.CommandSource as IButtonControl;
                if (objButton != null && objButton.CausesValidation)
                    Page.Validate(objButton.ValidationGroup);
                OnRowCommand(objArgs);
                DeleteRow(objRow.RowIndex);
                return true;
            }
            return base.OnBubbleEvent(source, e);
        }
    }
}

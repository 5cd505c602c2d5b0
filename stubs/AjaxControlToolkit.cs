// Stand-in for the AjaxControlToolkit CalendarExtender (a pop-up date picker attached to a text
// box), which is not served here. It keeps the properties the markup sets and renders nothing, so
// dates are typed into the text box.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class CalendarExtender : Control
    {
        public string TargetControlID { get; set; } = "";
        public string PopupButtonID { get; set; } = "";
        public string Format { get; set; } = "";
        public string CssClass { get; set; } = "";

        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}

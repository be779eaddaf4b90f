// Stand-in for DevExpress's ASPx web control base: only the members that this library's callers use.
using System.Web;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxClasses
{
    public class ASPxWebControl : WebControl
    {
        /// <summary>
        /// Tells the browser of the current callback to go to url, through the current response
        /// </summary>
        public static void RedirectOnCallback(string url)
        {
            HttpContext.Current.Response.RedirectLocation = url;
        }
    }
}

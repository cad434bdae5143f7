/*
 * Code-behind for the default page; its load handler is empty, so the page only renders markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WPFPerf
{
    public partial class _Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}

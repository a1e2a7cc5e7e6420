using System;
using System.Configuration;
using FT.GenericBL;

namespace FT
{
    /// <summary>
    /// Base of the site's pages: sends the browser to the sign-in page when nobody is signed in
    /// </summary>
    public class BasePage : System.Web.UI.Page
    {
        /// <summary>
        /// Checks the signed-in user before the page is built
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            if (SessionManager.GetLoggedinUser == null)
            {
                Response.Redirect(ConfigurationManager.AppSettings["SignInUrl"] + "?ReturnUrl=" + Server.UrlEncode(Request.RawUrl));
            }
            base.OnPreInit(e);
        }
    }
}

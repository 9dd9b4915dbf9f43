/*
 * At startup, routes any one-segment URL such as /en to Default.aspx, passing that segment as the
 * lang route value.
 */
#region

using System;
using System.Web;
using System.Web.Routing;

#endregion

namespace Web
{
    public class Global : HttpApplication
    {
        #region Methods

        protected void Application_Start(object sender, EventArgs e)
        {
            RouteTable.Routes.MapPageRoute("Language", "{lang}", "~/Default.aspx");
        }

        #endregion Methods
    }
}

/*
 * Chooses the culture for the current request from the route's "lang" value, session state and
 * ResourceHelper. It also exposes the session-held language as an enum. InitializeLanguage sets
 * both CurrentCulture and CurrentUICulture on the request thread, so it must run before
 * culture-dependent resources are read.
 */
#region

using System;

using Constants;
using System.Web;
using System.Web.Routing;
using System.Web.SessionState;
using System.Threading;
using ResourceUtilities;

#endregion

namespace Managers
{
    public static class PageHelper
    {
        #region Properties

        public static CurrentLanguageTextEnum CurrentLanguageText
        {
            // Unboxing a missing session entry to the enum throws NullReferenceException, so the
            // entry must already be in session.
            get { return (CurrentLanguageTextEnum)HttpContext.Current.Session["CurrentLanguageText"]; }
        }

        #endregion Properties

        #region Public Methods

        public static void InitializeLanguage()
        {
            string lang;
            var wrapper = new HttpContextWrapper(HttpContext.Current);
            // Yields null when no registered route matches the current request; both branches
            // below check for that.
            RouteData routeData = RouteTable.Routes.GetRouteData(wrapper);
            // With no session language, a route "lang" wins, and otherwise
            // ResourceHelper.ResolveCulture decides. With a session language, the culture changes
            // only when the route names a language.
            if (HttpContext.Current.Session["CurrentLanguageText"] == null)
            {
                if (routeData == null || routeData.Values["lang"] == null)
                {
                    Thread.CurrentThread.CurrentCulture = ResourceHelper.ResolveCulture();
                    Thread.CurrentThread.CurrentUICulture = ResourceHelper.ResolveCulture();
                }
                else
                {
                    lang = (string)routeData.Values["lang"];
                    Thread.CurrentThread.CurrentCulture = ResourceHelper.SetLanguage(lang);
                    Thread.CurrentThread.CurrentUICulture = ResourceHelper.SetLanguage(lang);
                }
            }
            else
            {
                if (routeData != null && routeData.Values["lang"] != null)
                {
                    lang = (string)routeData.Values["lang"];
                    Thread.CurrentThread.CurrentCulture = ResourceHelper.SetLanguage(lang);
                    Thread.CurrentThread.CurrentUICulture = ResourceHelper.SetLanguage(lang);

                    string str = ((string)HttpContext.GetGlobalResourceObject("GeneralResource", "Link_Activity")).Trim('/');
                }
            }
        }

        #endregion Public Methods
    }
}

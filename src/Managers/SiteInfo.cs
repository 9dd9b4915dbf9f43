/*
 * Exposes the logged-in admin that DatabaseManager.Login stores in session.
 */
#region


using System.Web;
using Model;

#endregion

namespace Managers
{
    public struct SiteInfo
    {
        #region Properties

        public static User CurrentUser
        {
            // as yields null when no one has logged in during this session.
            get { return HttpContext.Current.Session["Admin-48-5678-468"] as User; }
        }

        #endregion Properties
    }
}

/*
 * Reads Page rows in short-lived contexts and offers a redirect that reloads the current URL after
 * an edit or delete.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using Model;

#endregion

namespace Managers
{
    public static class PageManager
    {
        #region Public Methods

        public static Page GetPage(int id)
        {
            using (var context = new DatabaseEntities())
            {
                // Two queries run: a count that returns null when no page has this ID, then First
                // to fetch the page.
                if (context.Pages.Where(entity => entity.ID == id).Count() == 0)
                {
                    return null;
                }
                return context.Pages.Where(entity => entity.ID == id).First();
            }
        }

        public static List<Page> GetPageList()
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                // No ordering is applied.
                return context.Pages.ToList<Page>();
            }
        }

        /// <summary>
        /// Record Edited or Deleted then Refresh the page
        /// </summary>
        public static void Refresh()
        {
            // Redirecting to RawUrl makes the browser request the same URL again with GET;
            // Redirect also ends the current response.
            HttpContext.Current.Response.Redirect(HttpContext.Current.Request.RawUrl);
        }

        #endregion Public Methods
    }
}

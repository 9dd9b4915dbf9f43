/*
 * Wraps data access for settings and products, and performs admin login. Login decrypts the
 * submitted credentials with DecryptStringAES, passes the password through MD5() and looks up a
 * matching User. On success it stores that User in session under the key SiteInfo.CurrentUser
 * reads. It then redirects to a ReturnURL that passes IsLocalUrl, or else to the admin default
 * page.
 */
#region

using System.Linq;
using System.Web;

using Extensions;
using Model;

#endregion

namespace Managers
{
    public static class DatabaseManager
    {
        #region Public Methods

        public static GeneralSetting GetDefaultSettings()
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                // Single throws unless the table holds exactly one row, so exactly one settings
                // row must exist.
                return context.GeneralSettings.Single();
            }
        }

        public static Product GetProduct(int productID)
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                return context.Products.Include("Images").Where(entity => entity.ProductID == productID).SingleOrDefault();
            }
        }

        public static Product GetProduct(int productID, bool includeCategories)
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                if (!includeCategories)
                {
                    return context.Products.Include("Images").Where(entity => entity.ProductID == productID).SingleOrDefault();
                }
                else
                {
                    // "Category" is loaded only on request; otherwise that navigation is not
                    // included before the context is disposed.
                    return context.Products.Include("Images").Include("Category").Where(entity => entity.ProductID == productID).SingleOrDefault();
                }
            }
        }

        public static Product GetProductWithCategory(int categoryID)
        {
            using (DatabaseEntities context = new DatabaseEntities())
            {
                // Returns the first product whose CatID matches, or null. With no ordering, which
                // product comes first depends on the database.
                return context.Products.Include("Images").Where(entity => entity.CatID == categoryID).FirstOrDefault();
            }
        }

        public static void Login(string userName, string password)
        {
            // Both values arrive as AES-encrypted Base64. Empty input makes DecryptStringAES throw
            // ArgumentNullException, and malformed input throws during decryption.
            string user = userName.DecryptStringAES();
            // The stored Password is compared with the MD5() result of the decrypted text, so
            // stored passwords must be in that same form.
            string pass = password.DecryptStringAES().MD5();
            using (DatabaseEntities context = new DatabaseEntities())
            {
                User admin = context.Users.Where(entity => entity.Password == pass && entity.UserName == user).FirstOrDefault();
                // On no match, nothing is written to session and no redirect happens; the failure
                // shows only as SiteInfo.CurrentUser staying null.
                if (admin != null)
                {
                    HttpContext.Current.Session["Admin-48-5678-468"] = admin;
                    string returnUrl = HttpContext.Current.Request.QueryString["ReturnURL"];
                    // Only relative paths that pass IsLocalUrl are followed; anything else falls
                    // back to the admin page.
                    if (returnUrl != null && IsLocalUrl(returnUrl))
                    {
                        HttpContext.Current.Response.Redirect(returnUrl);
                    }
                    else
                    {
                        HttpContext.Current.Response.Redirect("~/admin/default.aspx");
                    }
                }
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Accepts "/path" and "~/path" but rejects "//host", "/\host", absolute URLs and strings
        /// with control characters. For "~/a", start is 1, url[1] is '/' and url[2] is 'a', so it
        /// counts as local. For "//x", url[1] is '/', so it does not.
        /// </summary>
        private static bool IsLocalUrl(string url)
        {
            if (string.IsNullOrEmpty(url) || url.Any(c => char.IsControl(c)))
                return false;
            int start = url.StartsWith("~/") ? 1 : 0;
            if (url[start] != '/')
                return false;
            return url.Length == start + 1 || (url[start + 1] != '/' && url[start + 1] != '\\');
        }
    }
}

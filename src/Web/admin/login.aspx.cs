/*
 * Admin sign-in page. Its button handler AES-encrypts both typed fields and hands them to
 * DatabaseManager.Login.
 */
#region

using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using Managers;

#endregion

namespace Web.Admin
{
    public class LoginPage : Page
    {
        #region Fields

        /// <summary>
        /// Bound to the form controls named userName and password, which are the names the site
        /// tests post.
        /// </summary>
        protected TextBox userName;
        protected TextBox password;

        #endregion Fields

        #region Methods

        protected void Login_Click(object sender, EventArgs e)
        {
            DatabaseManager.Login(userName.Text.EncryptStringAES(), password.Text.EncryptStringAES());
        }

        #endregion Methods
    }
}

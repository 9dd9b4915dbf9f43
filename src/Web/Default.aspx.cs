/*
 * Home page, whose culture is chosen from the language before its controls are built.
 */
#region

using System.Web.UI;

using Managers;

#endregion

namespace Web
{
    public class DefaultPage : Page
    {
        #region Methods

        protected override void InitializeCulture()
        {
            PageHelper.InitializeLanguage();
        }

        #endregion Methods
    }
}

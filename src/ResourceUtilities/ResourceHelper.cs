#region

using System.Collections.Generic;
using System.Globalization;
using System.Web;

using Constants;

#endregion

namespace ResourceUtilities
{
    public static class ResourceHelper
    {
        #region Fields

        private static readonly Dictionary<string, CurrentLanguageTextEnum> Languages = new Dictionary<string, CurrentLanguageTextEnum>
        {
            { "tr", CurrentLanguageTextEnum.Text },
            { "en", CurrentLanguageTextEnum.TextEn },
            { "ar", CurrentLanguageTextEnum.TextAr }
        };

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// The first of the browser's languages that the site has, else Turkish
        /// </summary>
        public static CultureInfo ResolveCulture()
        {
            string[] userLanguages = HttpContext.Current.Request.UserLanguages ?? new string[0];
            foreach (string userLanguage in userLanguages)
            {
                string lang = userLanguage.Split(';')[0].Split('-')[0].Trim().ToLowerInvariant();
                if (Languages.ContainsKey(lang))
                    return SetLanguage(lang);
            }
            return SetLanguage("tr");
        }

        /// <summary>
        /// The specific culture of "tr", "en" or "ar" (anything else: Turkish), kept in the session's language
        /// </summary>
        public static CultureInfo SetLanguage(string lang)
        {
            lang = lang.ToLowerInvariant();
            if (!Languages.ContainsKey(lang))
                lang = "tr";
            HttpContext.Current.Session["CurrentLanguageText"] = Languages[lang];
            return CultureInfo.CreateSpecificCulture(lang);
        }

        #endregion Public Methods
    }
}

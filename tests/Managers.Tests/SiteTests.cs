/*
 * Drives the running site over HTTP. The pages are expected to echo the language column and
 * culture name, and the admin pages the signed-in user. The client keeps cookies, so one SiteTests
 * instance acts as one browser session. It does not follow redirects, so a redirect's Location
 * header can be checked directly.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

using Xunit;

#endregion

namespace Managers.Tests
{
    /// <summary>
    /// Over HTTP against the site that scripts/start.sh started on SITE_PORT
    /// </summary>
    public class SiteTests
    {
        /// <summary>
        /// Redirects are not followed, so a sign-in's 302 and its Location header stay visible. The
        /// cookie container carries the session cookie between requests.
        /// </summary>
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() })
        {
            // The port comes from SITE_PORT; if it is unset the URL has no port number and
            // requests fail.
            BaseAddress = new Uri("http://127.0.0.1:" + Environment.GetEnvironmentVariable("SITE_PORT") + "/")
        };

        public SiteTests()
        {
            TestDatabase.Clear();
            // The password is hashed by the database's MD5(), matching how the site is expected to
            // compare stored passwords.
            TestDatabase.Execute("INSERT INTO Users (UserName, Password) VALUES ({0}, MD5({1}))", "yonetici", "Gizli parola");
        }

        [Theory]
        [InlineData("en", "TextEn en-US")]
        [InlineData("ar", "TextAr ar-SA")]
        [InlineData("xx", "Text tr-TR")]
        public void Lang_SetsTheLanguageAndCulture(string lang, string shown)
        {
            // Each page shows the chosen column and the culture together. "xx" is unknown, so it
            // falls back to Text and tr-TR.
            Assert.Contains(">" + shown + "<", Get(lang));
        }

        [Fact]
        public void FirstVisitWithoutLang_FollowsAcceptLanguage()
        {
            // Entries are tried in header order and any q value is ignored. "fr" is not supported,
            // so "ar" wins and gives ar-SA.
            Assert.Contains(">TextAr ar-SA<", Get("", "fr-FR, ar;q=0.8"));
            // A new SiteTests instance brings a new cookie container and so a fresh session. "de"
            // is not supported, so the default Turkish applies.
            Assert.Contains(">Text tr-TR<", new SiteTests().Get("", "de-DE"));
        }

        [Fact]
        public void LaterVisitWithLang_InTheSameSession_SetsTheLanguage()
        {
            // The first request sets English for this session; the next one, with ar, must replace
            // it.
            Get("en");

            Assert.Contains(">TextAr ar-SA<", Get("ar"));
        }

        [Fact]
        public void SignIn_LandsOnAdminDefaultShowingTheUser()
        {
            // An empty return URL adds no ReturnURL query, so the site uses its default landing
            // page.
            HttpResponseMessage response = SignIn("", "Gizli parola");

            Assert.Equal("/admin/default.aspx", response.Headers.Location.OriginalString);
            Assert.Contains(">yonetici<", Get("admin/default.aspx"));
        }

        [Fact]
        public void SignIn_FollowsOnlyALocalReturnUrl()
        {
            // A local path is followed. Protocol-relative and absolute URLs are both replaced by
            // the admin default page.
            Assert.Equal("/en", SignIn("/en", "Gizli parola").Headers.Location.OriginalString);
            Assert.Equal("/admin/default.aspx", SignIn("//example.com/x", "Gizli parola").Headers.Location.OriginalString);
            Assert.Equal("/admin/default.aspx", SignIn("http://example.com/x", "Gizli parola").Headers.Location.OriginalString);
        }

        [Fact]
        public void WrongPassword_StaysOnTheLoginPageWithNoUser()
        {
            // A wrong password gets a plain 200 with the login form again, not a redirect, and the
            // admin page then shows an empty user paragraph.
            HttpResponseMessage response = SignIn("", "yanlış");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("name=\"password\"", response.Content.ReadAsStringAsync().Result);
            Assert.Contains("<p id=\"user\"></p>", Get("admin/default.aspx"));
        }

        /// <summary>
        /// The path is resolved against BaseAddress. Accept-Language is sent only when given. The
        /// call blocks on Result, and the body is returned whatever the status code.
        /// </summary>
        private string Get(string path, string acceptLanguage = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, path);
            if (acceptLanguage != null)
                request.Headers.Add("Accept-Language", acceptLanguage);
            return client.SendAsync(request).Result.Content.ReadAsStringAsync().Result;
        }

        private HttpResponseMessage SignIn(string returnUrl, string password)
        {
            string path = "admin/login.aspx" + (returnUrl == "" ? "" : "?ReturnURL=" + Uri.EscapeDataString(returnUrl));
            // Collects the WebForms hidden fields (names starting with "__", such as the view
            // state) with their values, so the postback is accepted as coming from this page.
            var form = Regex.Matches(Get(path), "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(match => match.Groups[1].Value, match => match.Groups[2].Value);
            form["userName"] = "yonetici";
            form["password"] = password;
            // Posting the button's name and value is what makes WebForms raise the login click
            // handler.
            form["login"] = "Giriş";
            return client.PostAsync(path, new FormUrlEncodedContent(form)).Result;
        }
    }
}

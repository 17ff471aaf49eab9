/*
 * End-to-end tests drive the web app over HTTP at a fixed local address and check its pages,
 * redirects and database effects. Browser wraps one HttpClient whose cookie container carries the
 * session between calls and which does not follow redirects, so every Get and Post records the
 * status and Location header for the test to check. SignedIn logs in through the login form and
 * returns that session. WebTests then exercise registration, sign-in, requests made without a
 * session and sign-out, reading the database directly through ClsSqlQueries.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using CommonClass;
using Xunit;

namespace lordeTo.Tests
{
    /// <summary>A browser's session with the running web app: cookies kept, redirects not followed.</summary>
    public class Browser
    {
        /// <summary>
        /// With auto-redirect off, 3xx responses stay visible so Location can be asserted; the
        /// cookie container keeps the session cookie across every call made on this instance.
        /// </summary>
        readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false })
        { BaseAddress = new Uri("http://127.0.0.1:58091") };
        /// <summary>
        /// Status and Location describe only the latest response, because Read overwrites both on
        /// each call and sets Location to null when the header is absent.
        /// </summary>
        public HttpStatusCode Status;
        public string Location;

        string Read(HttpResponseMessage response)
        {
            Status = response.StatusCode;
            Location = response.Headers.Location == null ? null : response.Headers.Location.OriginalString;
            // Blocking on .Result keeps the tests synchronous; the body of a redirect response is
            // returned unchanged.
            return response.Content.ReadAsStringAsync().Result;
        }

        public string Get(string path) { return Read(client.GetAsync(path).Result); }

        public string Post(string path, params string[] fields)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            // Fields come as name, value pairs in order, so an odd count makes fields[i + 1] throw
            // IndexOutOfRangeException.
            for (int i = 0; i < fields.Length; i += 2) pairs.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            return Read(client.PostAsync(path, new FormUrlEncodedContent(pairs)).Result);
        }

        /// <summary>The anti-forgery token of the form on a page.</summary>
        public static string Token(string page)
        {
            // When the hidden field is not on the page the match fails and Groups[1].Value is
            // empty, so no token text is returned.
            return Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        }

        public static Browser SignedIn()
        {
            Browser browser = new Browser();
            browser.Post("/Login", "LoginId", "admin@lordeto.local", "Password", "Admin@123");
            // A redirect to /Home is taken as proof that login succeeded; any other Location fails
            // the calling test here.
            Assert.Equal("/Home", browser.Location);
            return browser;
        }
    }

    public class WebTests
    {
        [Fact]
        public void RegistrationGateRefusesKeyThatDoesNotDecrypt()
        {
            Browser browser = new Browser();
            browser.Get("/Login");
            // A fresh session asking for /Login is expected to be sent to /Register first.
            Assert.Equal("/Register", browser.Location);
            // The token is read from a GET of /Register in this same session, so it matches the
            // cookie already held.
            string reply = browser.Post("/Register", "__RequestVerificationToken", Browser.Token(browser.Get("/Register")), "PropPubStrRegisterVal", "bm90IGEga2V5");
            Assert.Contains("Invalid Registration Key", reply);
        }

        [Fact]
        public void SignInFillsSessionAndNamesEachRefusal()
        {
            Browser browser = Browser.SignedIn();
            string home = browser.Get("/Home");
            Assert.Contains(">Admin</span>", home);
            Assert.Contains("Role: 1", home);
            // Checks the database directly to confirm that sign-in stored a token on that user
            // row.
            Assert.Equal(1L, Convert.ToInt64(new ClsSqlQueries().FunPubStaReturnExecuteScalar(
                "select count(*) from users where email_id = 'admin@lordeto.local' and company_id = '40' and token is not null")));

            Assert.Contains("Bad Credentials!!", new Browser().Post("/Login", "LoginId", "admin@lordeto.local", "Password", "wrong"));
            Assert.Contains("User is not Exist in database!!", new Browser().Post("/Login", "LoginId", "auditor@lordeto.local", "Password", "Audit@123"));
            Assert.Contains("Invalid Login-Id or password", new Browser().Post("/Login", "LoginId", " ", "Password", ""));
        }

        [Fact]
        public void RequestsWithoutSignInGetNoDataAndChangeNothing()
        {
            new ClsSqlQueries().FunPubStaReturnExecuteNonQuery(new[] { "INSERT INTO users (user_id, email_id, role_id, plant_code, status) VALUES (90, 'kept@lordeto.local', 2, 'P001', '1')" });
            Browser browser = new Browser();
            // Without a session, the data endpoints answer 200 with an empty body instead of
            // redirecting.
            Assert.Equal("", browser.Get("/Home/GetData?FromDate=2020-01-01&ToDate=2030-01-01"));
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.Equal("", browser.Get("/Home/ViewDocNumberDetails?DocNumber=HOME-LIST-1"));
            Assert.Equal("", browser.Get("/ErrorHandling/ViewDetails?DocNumber=ERR-PIN"));
            browser.Get("/User/RemoveUser?Email=kept%40lordeto.local");
            // Finding user_id 90 afterwards shows that RemoveUser without a session deleted
            // nothing.
            Assert.Equal(90, Convert.ToInt32(new ClsSqlQueries().FunPubStaReturnExecuteScalar("select user_id from users where email_id = 'kept@lordeto.local'")));
            browser.Get("/DataCorrection/Edit/FIX-1");
            Assert.Equal("/", browser.Location);
            browser.Get("/Home/IsExtractionOnly?FromDate=2020-01-01&Todate=2030-01-01&InvoiceTypeId=1");
            Assert.Equal(HttpStatusCode.NotFound, browser.Status);
        }

        [Fact]
        public void SignOutEndsTheSession()
        {
            Browser browser = Browser.SignedIn();
            Assert.Contains(">Admin</span>", browser.Get("/Home"));
            browser.Get("/Home/LogOut");
            Assert.Equal("/", browser.Location);
            // After LogOut the same cookies no longer open /Home, and the request is redirected to
            // the root.
            browser.Get("/Home");
            Assert.Equal("/", browser.Location);
        }
    }
}

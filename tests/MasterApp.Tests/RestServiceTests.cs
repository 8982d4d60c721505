/*
 * Integration tests call RestService and WebService the way the app does and check login, menus,
 * privacy text, bug filing and behaviour when the server cannot be reached. Results land in static
 * state in AppProperties, ConstantsCommon and Constants, so every test first resets that state in
 * the constructor.
 */
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace MasterApp.Tests
{
    /// <summary>
    /// RestService as the app calls it, against the ApiServer.
    /// </summary>
    public class RestServiceTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one and
        /// clears any login token header left behind by an earlier test.
        /// </summary>
        public RestServiceTests()
        {
            Assert.NotNull(AppHost.Origin);
            ConstantsCommon.headers.Clear();
            AppProperties.APIModeDev = false;
        }

        /// <summary>
        /// The service reads credentials from AppProperties, so they must be set before userLoginXP
        /// is called.
        /// </summary>
        static Task<bool> Login(string name, string password)
        {
            AppProperties.UserName = name;
            AppProperties.UserPassword = password;
            return new RestService().userLoginXP();
        }

        [Fact]
        public async Task LoginStoresTokenUserAndAdminFlagOfTheDevMemberOnly()
        {
            Assert.True(await Login("anna", "Sommer2026"));
            Assert.Matches("^[0-9A-F]{32}$", AppProperties.LoginToken);
            // The token is also stored in the shared headers, and the menu test depends on that
            // header being sent.
            Assert.Equal(AppProperties.LoginToken, ConstantsCommon.headers["XD-LOGIN-TOKEN"]);
            Assert.Equal("11", AppProperties.UserID);
            Assert.True(AppProperties.UserIsAdmin);

            Assert.True(await Login("ben", "Winter2026"));
            Assert.Equal("12", AppProperties.UserID);
            Assert.False(AppProperties.UserIsAdmin);
        }

        [Fact]
        public async Task WrongPasswordFailsWithTheServersMessage()
        {
            Assert.False(await Login("ben", "Sommer2026"));
            Assert.Equal("Das Passwort ist nicht korrekt.", ConstantsCommon.errorMessageLogin);
        }

        [Fact]
        public async Task MenusFollowTheLoginAndFillLayoutsAndMenus()
        {
            var service = new RestService();
            // With no login, the result has 4 burger entries and is also stored in Constants.menus
            // and Constants.layouts.
            var menus = await service.GetAllNavItems();
            Assert.Equal(4, menus.burger.Count);
            Assert.Same(menus, Constants.menus);
            Assert.Equal(new[] { "/xd_app/game", "/xd_app/profile" }, Constants.layouts.ConvertAll(rule => rule.url));

            Assert.True(await Login("ben", "Winter2026"));
            Assert.Equal(7, (await service.GetAllNavItems()).burger.Count);

            // After logout, the menus return to the 4 anonymous entries.
            Assert.True(await service.userLogoutXP());
            Assert.Equal(4, (await service.GetAllNavItems()).burger.Count);
        }

        [Fact]
        public async Task BugReportIsPostedToTheBugTrackerOfTheSite()
        {
            // The listener takes the bug tracker's request itself. WhenAny checks that the request
            // arrives while fileBug is still waiting, and closing the response is what lets
            // fileBug finish with true.
            using (var tracker = new HttpListener())
            {
                tracker.Prefixes.Add(AppHost.Origin + "/apis/mantis/api/");
                tracker.Start();
                var request = tracker.GetContextAsync();
                var filed = new WebService().fileBug(new BugModel { summary = "Absturz" });
                Assert.Same(request, await Task.WhenAny(request, filed));
                var context = await request;
                Assert.Equal("/apis/mantis/api/insert_issue", context.Request.Url.AbsolutePath);
                Assert.Contains("\"summary\":\"Absturz\"", new StreamReader(context.Request.InputStream).ReadToEnd());
                context.Response.Close();
                Assert.True(await filed);
            }
        }

        [Fact]
        public async Task PrivacyTextComesFromTheServer()
        {
            Assert.StartsWith("Wir verarbeiten Ihren Benutzernamen", await new RestService().GetPrivacyXP());
        }

        [Fact]
        public async Task UnreachableServerFailsTheLoginAndKeepsTheLastMenus()
        {
            var menus = await new RestService().GetAllNavItems();
            var baseURL = Constants.baseURL;
            // No server listens on the free port, so every call fails.
            Constants.baseURL = "http://127.0.0.1:" + AppHost.FreePort() + "/api/";
            try
            {
                Assert.False(await Login("ben", "Winter2026"));
                Assert.Same(menus, await new RestService().GetAllNavItems());
                Assert.Equal("", await new RestService().GetPrivacyXP());
            }
            finally
            {
                // baseURL is static, so it must be restored for the tests that run later.
                Constants.baseURL = baseURL;
            }
        }
    }
}

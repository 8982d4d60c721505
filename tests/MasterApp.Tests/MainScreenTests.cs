/*
 * Drives the started app's main screen end to end. It covers start states by consent and token,
 * login and logout, the side menu, offline handling, menu routes, the back arrow, developer
 * settings, footer keys and popup, the news page and the QR scanner. The app comes from Start or
 * StartLoggedIn, and the URLs, menu sizes and messages asserted are those the app shows against
 * the ApiServer: four menu items logged out, seven logged in. Every read or change of a view goes
 * through Ui, and every later effect is awaited with WaitFor, which takes a condition and a label
 * for the wait.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MasterApp.Pages.Views;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.Share;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.Net.Mobile.Forms;
using static MasterApp.Tests.AppHost;

namespace MasterApp.Tests
{
    /// <summary>
    /// The jobs of the main screen, through the app started by MainActivity against the ApiServer.
    /// </summary>
    public class MainScreenTests
    {
        /// <summary>
        /// Fills the username and password entries and clicks save within one Ui call, so the save
        /// sees both values. The login answer arrives later and must be awaited.
        /// </summary>
        static void Login(AppHost app, string name, string password)
        {
            var settings = app.Find<SettingsView>("Settings");
            Ui(() =>
            {
                settings.FindByName<Entry>("Username").Text = name;
                settings.FindByName<Entry>("Password").Text = password;
                settings.FindByName<ImageButton>("SaveButton").SendClicked();
            });
        }

        /// <summary>
        /// Returns the info alert's text only while the alert is visible, so a hidden old message
        /// never satisfies a WaitFor.
        /// </summary>
        static string InfoAlert(AppHost app) => Ui(() =>
        {
            var label = app.Find<SettingsView>("Settings").FindByName<Label>("Info_Alert");
            return label.IsVisible ? label.Text : null;
        });

        /// <summary>
        /// The last page on the navigation stack is the one shown; it equals app.Page when nothing
        /// has been pushed.
        /// </summary>
        static Page TopPage(AppHost app) => Ui(() => app.Page.Navigation.NavigationStack.Last());

        [Fact]
        public void StartWithoutConsentShowsPrivacyScreen()
        {
            // Without consent, the privacy view shows over the base web URL, and the menu holds
            // the four logged-out items.
            var app = Start(privacyAccepted: false);
            Assert.True(app.Visible("Privacy"));
            Assert.Equal(Constants.baseWebURL, app.Browser().Url);
            Assert.Equal(new[] { "Start", "Rangliste\r\nder Saison", "Impressum", "Datenschutz" }, app.MenuTitles());
        }

        [Fact]
        public void StartWithConsentAndTokenShowsDashboard()
        {
            var app = StartLoggedIn();
            Assert.Equal(Constants.baseWebURL + "/xd_app/dashboard", app.Browser().Url);
            Assert.False(app.Visible("Settings"));
            Assert.False(app.Visible("Privacy"));
            // Seven menu titles means the logged-in menu arrived.
            Assert.Equal(7, app.MenuTitles().Length);
        }

        [Fact]
        public void StartWithoutTokenShowsLogin()
        {
            var app = Start();
            Assert.True(app.Visible("Settings"));
            Assert.False(app.Visible("Privacy"));
        }

        [Fact]
        public void PrivacySwitchOnShowsLoginAndOffClearsUserAndLogsOut()
        {
            var app = Start(privacyAccepted: false);
            var privacySwitch = Ui(() => app.Find<PrivacyView>("Privacy").FindByName<Switch>("Privacy_Switch"));
            // Turning the switch on records consent and moves to the login screen.
            Ui(() => privacySwitch.IsToggled = true);
            WaitFor(() => app.Visible("Settings") && !app.Visible("Privacy"), "the login screen");
            Assert.True(AppProperties.PrivacyAccepted);

            // A user name is stored first, so turning the switch off must clear the name and token
            // and show the logout message.
            AppProperties.UserName = "ben";
            Ui(() => privacySwitch.IsToggled = false);
            WaitFor(() => InfoAlert(app) == "Sie wurden erfolgreich ausgeloggt" && app.Visible("Privacy"), "the logout");
            Assert.False(AppProperties.PrivacyAccepted);
            Assert.Equal("", AppProperties.UserName);
            Assert.Equal("", AppProperties.LoginToken);
        }

        [Fact]
        public void LoginStoresAndSendsTokenAndShowsDashboard()
        {
            var app = Start();
            Login(app, "ben", "Winter2026");
            WaitFor(() => app.MenuTitles().Length == 7, "the logged-in menu");
            Assert.NotEqual("", AppProperties.LoginToken);
            // The token is also put into the shared headers, so web requests send it as
            // XD-LOGIN-TOKEN.
            Assert.Equal(AppProperties.LoginToken, ConstantsCommon.headers["XD-LOGIN-TOKEN"]);
            WaitFor(() => app.Browser().Url == Constants.baseWebURL + "/xd_app/dashboard", "the dashboard");
            Assert.False(app.Visible("Settings"));
        }

        [Fact]
        public void WrongOrEmptyCredentialsShowTheServersMessageAndClearThem()
        {
            var app = Start();
            // A wrong password shows the server's text and clears the stored name and password.
            // Empty fields give their own message and leave no token.
            Login(app, "ben", "Sommer2026");
            WaitFor(() => InfoAlert(app) == "Das Passwort ist nicht korrekt.", "the server's message");
            Assert.Equal("", AppProperties.UserName);
            Assert.Equal("", AppProperties.UserPassword);

            Login(app, "", "");
            WaitFor(() => InfoAlert(app) == "Bitte geben Sie Benutzername und Passwort ein.", "the server's message");
            Assert.Equal("", AppProperties.LoginToken);
        }

        [Fact]
        public void BurgerOpensAndClosesTheSideMenu()
        {
            var app = Start();
            var menu = app.Find<View>("Navitem_ScrollView");
            var content = app.Find<View>("MainContent");
            // The first tap slides the menu to 160 and the content to -200; the second tap puts
            // them back at 360 and 0.
            app.Tap("Burger");
            WaitFor(() => menu.TranslationX == 160 && content.TranslationX == -200, "the menu to open");
            app.Tap("Burger");
            WaitFor(() => menu.TranslationX == 360 && content.TranslationX == 0, "the menu to close");
        }

        /// <summary>
        /// A connectivity stub that is never connected, reaches no host and ignores handlers added
        /// to its change event.
        /// </summary>
        class Offline : IConnectivity
        {
            public bool IsConnected => false;
            public IEnumerable<ConnectionType> ConnectionTypes => new ConnectionType[0];
            public Task<bool> IsReachable(string host, int msTimeout = 5000) => Task.FromResult(false);
            public event System.EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
        }

        [Fact]
        public void FirstTapWithoutNetworkShowsTheOfflineAlert()
        {
            var app = Start();
            var alerts = new List<string>();
            var connectivity = CrossConnectivity.Current;
            // The plugin's current instance is swapped for the stub before the tap. The finally
            // block restores it and unsubscribes, so later tests run online and stop collecting
            // alerts.
            CrossConnectivity.Current = new Offline();
            // Alerts are caught as the AlertSignalName messages that pages send, and only their
            // titles are kept.
            MessagingCenter.Subscribe<Page, AlertArguments>(alerts, Page.AlertSignalName, (page, args) => alerts.Add(args.Title));
            try
            {
                app.Tap("Burger");
                WaitFor(() => alerts.Contains("Netzwerk"), "the offline alert");
            }
            finally
            {
                CrossConnectivity.Current = connectivity;
                MessagingCenter.Unsubscribe<Page, AlertArguments>(alerts, Page.AlertSignalName);
            }
        }

        [Fact]
        public void MenuItemOpensItsUrlUnderItsLayoutRuleOrRoutesToItsScreen()
        {
            var app = StartLoggedIn();
            // The game page hides the header, and the profile page shows the header without the
            // burger. Datenschutz routes to the privacy view, whose own web view loads the privacy
            // page.
            app.TapMenuItem("Neues\r\nSpiel");
            WaitFor(() => app.Browser().Url == Constants.baseWebURL + "/xd_app/game", "the game page");
            Assert.False(app.Visible("Header"));

            app.TapMenuItem("Mein Profil");
            WaitFor(() => app.Browser().Url == Constants.baseWebURL + "/xd_app/profile", "the profile page");
            Assert.True(app.Visible("Header"));
            Assert.False(app.Visible("Burger"));

            app.TapMenuItem("Datenschutz");
            WaitFor(() => app.Visible("Privacy"), "the privacy screen");
            Assert.Equal(Constants.baseWebURL + "/datenschutzerklaerung", Browser(Ui(() => app.Find<PrivacyView>("Privacy").FindByName<ZoomWebViewWK>("webview"))).Url);
        }

        [Fact]
        public void LogoutItemLogsOutAndShowsLogin()
        {
            var app = StartLoggedIn();
            app.TapMenuItem("Logout");
            // Logout drops the menu back to four items and shows the login screen with its message
            // and an empty token.
            WaitFor(() => app.MenuTitles().Length == 4, "the logged-out menu");
            WaitFor(() => InfoAlert(app) == "Sie wurden erfolgreich ausgeloggt", "the login screen's message");
            Assert.True(app.Visible("Settings"));
            Assert.Equal("", AppProperties.LoginToken);
        }

        [Fact]
        public void BackArrowShowsPrivacyOrLoginWhenLoggedOut()
        {
            var app = Start(privacyAccepted: false);
            // Logged out, the back arrow returns to the privacy screen while consent is missing.
            // Otherwise it returns to the login screen and hides the web view.
            app.TapMenuItem("Impressum");
            WaitFor(() => !app.Visible("Privacy") && app.Browser().Url == Constants.baseWebURL + "/impressum", "the imprint");
            app.Tap("backImage");
            Assert.True(app.Visible("Privacy"));

            app = Start();
            app.TapMenuItem("Start");
            WaitFor(() => !app.Visible("Settings"), "the start page");
            app.Tap("backImage");
            Assert.True(app.Visible("Settings"));
            Assert.False(app.Visible("webview"));
        }

        [Fact]
        public void BackArrowGoesBackInTheWebHistoryWhenLoggedIn()
        {
            var app = StartLoggedIn();
            app.TapMenuItem("Rangliste\r\nder Saison");
            WaitFor(() => app.Browser().Url == Constants.baseWebURL + "/xd_app/ranking", "the ranking");
            // Logged in, the back arrow steps back once in the web history, from the ranking page
            // to the dashboard.
            app.Tap("backImage");
            Assert.Equal(Constants.baseWebURL + "/xd_app/dashboard", app.Browser().Url);
        }

        [Fact]
        public void AdminGetsDeveloperSettingsWhoseApiSwitchReloadsFromTheDevApi()
        {
            // A second ApiServer on a free local port serves the dev API and is disposed at the
            // end of the block.
            var devOrigin = "http://127.0.0.1:" + FreePort();
            using (new ApiServer(devOrigin, System.IO.Path.Combine(System.AppContext.BaseDirectory, "data.json")))
            {
                var app = Start();
                Login(app, "anna", "Sommer2026");
                // An admin login shows the DEV settings title twice in the menu. Rebase then
                // points baseURLDev at the second server before the switch is touched.
                WaitFor(() => app.MenuTitles().Count(t => t == "[DEV]\nEinstellungen") == 2, "the admin's menu");
                Ui(() => Constants.baseURLDev = AndroidHost.Rebase(Constants.baseURLDev, devOrigin));

                app.TapMenuItem("[DEV]\nEinstellungen");
                var settings = app.Find<SettingsView>("Settings");
                WaitFor(() => settings.IsVisible && settings.FindByName<View>("Admin_Area").IsVisible, "the admin area");

                // Turning the API switch on sets APIModeDev and reloads the menu from the dev
                // server. That server has no session, so the menu starts with Start.
                Ui(() => settings.FindByName<Switch>("API_Switch").IsToggled = true);
                WaitFor(() => app.MenuTitles()[0] == "Start", "the menu of the dev API, which has no session");
                Assert.True(AppProperties.APIModeDev);
            }
        }

        [Fact]
        public void ForgotPasswordOpensTheResetPage()
        {
            var app = Start();
            Tap(Ui(() => app.Find<SettingsView>("Settings").FindByName<View>("Forgot_Password")));
            WaitFor(() => app.Browser().Url == "https://login.portal.example/password/reset", "the reset page");
        }

        [Fact]
        public void FollowedLinksGoThroughCustomWebViewClient()
        {
            var app = StartLoggedIn();
            app.TapMenuItem("Rangliste\r\nder Saison");
            var browser = app.Browser();
            // Followed links pass through the app's web view client. A same-site page loads with
            // the token header. The game link hides the header without leaving the page, and
            // cancel_load=true stops the load and shows the header again.
            Ui(() => browser.FollowLink(Constants.baseWebURL + "/xd_app/profile"));
            Assert.Equal(Constants.baseWebURL + "/xd_app/profile", browser.Url);
            Assert.Equal(AppProperties.LoginToken, browser.Loads.Last().Headers["XD-LOGIN-TOKEN"]);

            Ui(() => browser.FollowLink(Constants.baseWebURL + "/xd_app/game"));
            Assert.False(app.Visible("Header"));
            Assert.Equal(Constants.baseWebURL + "/xd_app/profile", browser.Url);

            Ui(() => browser.FollowLink(Constants.baseWebURL + "/xd_app/ranking?cancel_load=true"));
            Assert.Equal(Constants.baseWebURL + "/xd_app/profile", browser.Url);
            Assert.True(app.Visible("Header"));

            // A PDF link opens in an embedded document viewer with the file URL encoded as a
            // parameter. An outside site loads without the token header.
            Ui(() => browser.FollowLink(Constants.baseWebURL + "/files/regeln.pdf"));
            Assert.Equal("https://drive.google.com/viewerng/viewer?embedded=true&url=" + System.Net.WebUtility.UrlEncode(Constants.baseWebURL + "/files/regeln.pdf"), browser.Url);

            Ui(() => browser.FollowLink("https://www.portal.example/verband"));
            Assert.Equal("https://www.portal.example/verband", browser.Url);
            Assert.DoesNotContain("XD-LOGIN-TOKEN", browser.Loads.Last().Headers.Keys);
        }

        [Fact]
        public void NewsPageOpensWithLoginParametersAndItsHomeButtonGoesBack()
        {
            var app = StartLoggedIn();
            // A count of new push messages is set first, and opening the news page resets it to 0.
            // The news URL carries the encoded login parameters with encr=1.
            AppProperties.PushMessagesNew = 3;
            Ui(() => app.Model.gotonews());
            WaitFor(() => TopPage(app) is WebViewPage, "the news page");
            var news = (WebViewPage)TopPage(app);
            var url = Browser(Ui(() => news.FindByName<ZoomWebViewWK>("webview"))).Url;
            Assert.StartsWith("https://app.example/push-nachrichten?fromapp=1&userid=12&doLogin=1&user=", url);
            Assert.Contains("&encr=1&", url);
            Assert.Equal(0, AppProperties.PushMessagesNew);

            // The last child of stack_layout wraps the home button, whose click pops back to the
            // main page.
            Ui(() => ((Button)((ContentView)news.FindByName<StackLayout>("stack_layout").Children.Last()).Content).SendClicked());
            WaitFor(() => TopPage(app) == app.Page, "the main page");
        }

        [Fact]
        public void OtherRoutesOpenTheirScreens()
        {
            var app = StartLoggedIn();
            var nc = SettingsLocal.Default.NavigationControl;
            Ui(() => app.Model.TapCommand.Execute("search"));
            WaitFor(() => app.Browser().Url == "https://www.portal.example/suche/", "the search page");
            Ui(() => app.Model.TapCommand.Execute("imprint"));
            WaitFor(() => app.Browser().Url == "https://www.portal.example/datenschutz/", "the imprint");
            Ui(() => app.Model.TapCommand.Execute("settings"));
            WaitFor(() => app.Visible("Settings"), "the settings");

            app.Tap("Burger");
            // "home" while the side menu is open closes the menu.
            Ui(() => app.Model.TapCommand.Execute("home"));
            WaitFor(() => app.Find<View>("MainContent").TranslationX == 0, "the menu to close");

            Ui(() => app.Model.TapCommand.Execute("feedback"));
            WaitFor(() => TopPage(app) is WebViewPage page && ((WebViewPageModel)page.BindingContext).PageTitle == "Ihre Meinung", "the feedback page");

            // The three trailing arguments choose the target. With 0, 0, 0 the old web view page
            // is pushed with the site's title. With 0, 1, 1 the link opens in the device browser
            // through the share plugin, with fromapp=0 and login parameters, and the main page
            // stays on top.
            Ui(() => nc.TapCommandExecute("webview_old", "https://www.portal.example/verband", "", null, 0, 0, 0));
            WaitFor(() => TopPage(app) is WebViewPage page && ((WebViewPageModel)page.BindingContext).PageTitle == "Fachverband Muster e.V.", "the old web view");

            Ui(() => nc.TapCommandExecute("webview_old", "https://www.portal.example/verband", "", null, 0, 1, 1));
            WaitFor(() => CrossShare.Current.OpenedUrls.LastOrDefault()?.StartsWith("https://www.portal.example/verband?fromapp=0&userid=12&doLogin=1") == true, "the device browser");
            Assert.Equal(app.Page, TopPage(app));
        }

        [Fact]
        public void FooterKeysAndPopupItemsOpenTheirPages()
        {
            var app = StartLoggedIn();
            app.Tap("Footer_Left");
            WaitFor(() => app.Browser().Url == Constants.baseWebURL + "/xd_app/ranking", "the left footer page");
            app.Tap("Footer_Middle");
            WaitFor(() => app.Browser().Url == Constants.baseWebURL + "/xd_app/game", "the middle footer page");

            // The right footer key slides the popup menu to 0. Tapping its first item opens that
            // item's page and slides the popup back to 105.
            app.Tap("Footer_Right");
            WaitFor(() => app.Find<View>("PopupMenu").TranslationY == 0, "the popup menu to open");
            Tap(Ui(() => ((ContentView)app.Find<StackLayout>("Footer_Menu_1").Children[0]).Content));
            WaitFor(() => app.Browser().Url == "https://www.portal.example/regeln", "the popup item's page");
            WaitFor(() => app.Find<View>("PopupMenu").TranslationY == 105, "the popup menu to close");
        }

        /// <summary>
        /// Runs the opener on the UI, waits until a ZXing scanner page is on top and scanning, then
        /// returns it.
        /// </summary>
        static ZXingScannerPage OpenScanner(AppHost app, System.Action open)
        {
            Ui(open);
            WaitFor(() => TopPage(app) is ZXingScannerPage scanner && scanner.IsScanning, "the scanner");
            return (ZXingScannerPage)TopPage(app);
        }

        /// <summary>
        /// Renders the text into a 200×200 QR frame and feeds it to ProcessFrame. It checks that
        /// the decoded text matches before the app reacts to it.
        /// </summary>
        static void Scan(ZXingScannerPage scanner, string text)
        {
            var frame = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 200, Height = 200 } }.Write(text);
            Assert.Equal(text, scanner.ProcessFrame(frame.Pixels, frame.Width, frame.Height).Text);
        }

        [Fact]
        public void QrScanOfAWebLinkOpensItAndOtherTextOnlyClosesTheScanner()
        {
            var app = StartLoggedIn();
            // Plain text only closes the scanner and leaves the dashboard. A web link closes the
            // scanner and loads in the main browser.
            Scan(OpenScanner(app, () => app.Model.TapCommand.Execute("qr")), "Hallo Welt");
            WaitFor(() => TopPage(app) == app.Page, "the scanner to close");
            Assert.Equal(Constants.baseWebURL + "/xd_app/dashboard", app.Browser().Url);

            Scan(OpenScanner(app, () => app.Model.TapCommand.Execute("qr")), "https://www.portal.example/aktion");
            WaitFor(() => TopPage(app) == app.Page && app.Browser().Url == "https://www.portal.example/aktion", "the scanned page");
        }

        [Fact]
        public void QrScannerOfDisplayHelperOpensAScannedWebLink()
        {
            var app = StartLoggedIn();
            // DisplayHelper.showQRScanner takes the same path and opens the scanned link in the
            // main browser.
            Scan(OpenScanner(app, () => DisplayHelper.showQRScanner(app.Page, app.Page, SettingsLocal.Default.NavigationControl)), "https://www.portal.example/aktion");
            WaitFor(() => TopPage(app) == app.Page && app.Browser().Url == "https://www.portal.example/aktion", "the scanned page");
        }
    }
}

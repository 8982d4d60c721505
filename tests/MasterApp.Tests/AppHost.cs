/*
 * Builds one shared test environment and drives the app through it. The static constructor points
 * the app's local folder at a fresh temporary folder, starts the ApiServer, starts a background
 * thread as Android's main looper and initializes Forms. Start resets the static settings the app
 * reads, launches MainActivity on that thread and waits for the menu. The helpers that read or tap
 * views go through Ui, which runs each call on the main thread and rethrows its exception on the
 * test thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.OS;
using MasterApp;
using MasterApp.Pages.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MasterApp.Tests
{
    /// <summary>
    /// Runs the ApiServer on a free loopback port and Android's main thread, once for all tests, with the
    /// app's local folder in a fresh temporary folder; starts the app through MainActivity against that
    /// server and drives it on its main thread as a user would.
    /// </summary>
    public class AppHost
    {
        /// <summary>
        /// Static field initializers run before the static constructor body, so Server and
        /// UseServer already see this port.
        /// </summary>
        public static readonly string Origin = "http://127.0.0.1:" + FreePort();
        public static readonly ApiServer Server;

        static AppHost()
        {
            // Set before the server or app is created, so the stored settings of one test run
            // never carry into the next.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("masterapp-").FullName);
            Server = new ApiServer(Origin, Path.Combine(AppContext.BaseDirectory, "data.json"));
            AndroidHost.UseServer(Origin);
            // ready keeps the constructor waiting until PrepareMainLooper has set MainLooper; any
            // Post before that would find it null.
            var ready = new ManualResetEventSlim();
            new Thread(() => { Looper.PrepareMainLooper(); ready.Set(); Looper.Loop(); }) { IsBackground = true }.Start();
            ready.Wait();
            Forms.Init(new MasterApp.Droid.MainActivity(), null);
        }

        public MasterAppPage Page;
        public MasterAppPageModel Model;

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port; the listener is stopped so the ApiServer
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Starts the app as a new process would find it, but for the stored consent and login token,
        /// and waits until its menu has been built.
        /// </summary>
        public static AppHost Start(bool privacyAccepted = true, string loginToken = "")
        {
            var host = new AppHost();
            Ui(() =>
            {
                // Resets the static state that earlier tests or logins change, so each Start
                // behaves like a fresh process apart from the consent and token passed in.
                ConstantsCommon.headers.Clear();
                ConstantsCommon.firstAndroidWebViewLoad = true;
                Constants.navigationOpened = false;
                // Makes dev mode call the same test server.
                Constants.baseURLDev = Constants.baseURL;
                SettingsLocal.Default.startUpInfoShown = 0;
                AppProperties.PrivacyAccepted = privacyAccepted;
                AppProperties.LoginToken = loginToken;
                AppProperties.UserIsAdmin = false;
                AppProperties.APIModeDev = false;
                AndroidHost.Launch();
                // The casts expect MainActivity to leave a NavigationPage as MainPage; a failed
                // cast is rethrown on the test thread.
                host.Page = (MasterAppPage)((NavigationPage)Application.Current.MainPage).RootPage;
                host.Model = (MasterAppPageModel)host.Page.BindingContext;
            });
            // The menu is filled after the page appears, so Start waits until it shows at least
            // one title.
            WaitFor(() => host.MenuTitles().Length > 0, "the menu");
            return host;
        }

        /// <summary>
        /// Logs the user in through the server and starts the app with that login stored.
        /// </summary>
        public static AppHost StartLoggedIn(string name = "ben", string password = "Winter2026")
        {
            AppProperties.APIModeDev = false;
            AppProperties.UserName = name;
            AppProperties.UserPassword = password;
            // A successful login leaves the token in AppProperties.LoginToken, which is then
            // handed to Start.
            Assert.True(new RestService().userLoginXP().Result);
            return Start(true, AppProperties.LoginToken);
        }

        public static T Ui<T>(Func<T> func)
        {
            // On the main thread the function runs directly, because posting and then waiting
            // there would block the thread that must run it.
            if (Looper.MainLooper.IsCurrentThread)
                return func();
            T result = default(T);
            ExceptionDispatchInfo error = null;
            var done = new ManualResetEventSlim();
            Looper.MainLooper.Post(() =>
            {
                try { result = func(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                done.Set();
            });
            // Waits at most 10 seconds; a captured exception is rethrown with its original stack
            // trace.
            Assert.True(done.Wait(10000), "the main thread answers");
            error?.Throw();
            return result;
        }

        public static void Ui(Action action) => Ui(() => { action(); return 0; });

        public static void WaitFor(Func<bool> condition, string what)
        {
            // Checks the condition on the main thread every 20 ms for up to 10 seconds.
            var until = DateTime.Now.AddSeconds(10);
            while (!Ui(condition))
            {
                Assert.True(DateTime.Now < until, "timed out waiting for " + what);
                Thread.Sleep(20);
            }
            // Crashes is not cleared here, so one crash on the main thread also fails every later
            // WaitFor.
            Assert.Empty(Looper.MainLooper.Crashes);
        }

        public T Find<T>(string name) => Ui(() => Page.FindByName<T>(name));

        /// <summary>
        /// Expects the view's first gesture recognizer to be a TapGestureRecognizer.
        /// </summary>
        public static void Tap(View view) => Ui(() => ((TapGestureRecognizer)view.GestureRecognizers[0]).SendTapped(view));

        public void Tap(string name) => Tap(Find<View>(name));

        public string[] MenuTitles() => Ui(() => Find<StackLayout>("Navitem_Container").Children.Select(item => ((HorizontalNavItem)item).FindByName<Label>("Label").Text).ToArray());

        public void TapMenuItem(string title)
        {
            // First throws when no menu item has this title.
            var item = Ui(() => Find<StackLayout>("Navitem_Container").Children.First(i => ((HorizontalNavItem)i).FindByName<Label>("Label").Text == title));
            Tap(Ui(() => ((HorizontalNavItem)item).FindByName<View>("Container")));
        }

        /// <summary>
        /// The Android web view behind a Xamarin.Forms web view.
        /// </summary>
        public static Android.Webkit.WebView Browser(Xamarin.Forms.WebView view) => Ui(() => ((WebViewRenderer)Platform.GetRenderer(view)).Control);

        public Android.Webkit.WebView Browser() => Browser(Find<ZoomWebViewWK>("webview"));

        public bool Visible(string name) => Ui(() => Find<VisualElement>(name).IsVisible);
    }
}

/*
 * Routes every navigation tap in the app from a string key. Each tap first pops to the root page
 * and resets the shared PageStack in SettingsLocal.Default to just "home". The key and the URL's
 * ending then pick a branch: most branches call the cached home page model to toggle menus, show
 * settings or privacy views, log in or out, or load a URL. Other branches push a cached imprint or
 * web view page, or a QR scanner whose http and https results re-enter as a "webview" tap. After
 * any branch, missing connectivity raises an alert.
 */
using System;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;
using Xamvvm;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.Share;
using System.Linq;

using ZXing.Net.Mobile.Forms;

namespace MasterApp
{
	/// <summary>
	/// The fields page and scanPage outlive a single tap: later taps and scanner callbacks read the
	/// values that earlier taps left.
	/// </summary>
	public class NavigationControl
    {
        private BasePageModel pageModel;
        private IBasePage<MasterAppPageModel> homePage;
        private ContentPage page;
        ZXingScannerPage scanPage;
        /// <summary>
        /// PageStack lives on SettingsLocal.Default, so every NavigationControl shares one list.
        /// The Contains check adds "home" only if it is missing, so a second instance does not add
        /// it again.
        /// </summary>
        public NavigationControl(BasePageModel pageModel)
        {
            this.pageModel = pageModel;


            if (SettingsLocal.Default.PageStack == null)
            {
                SettingsLocal.Default.PageStack = new System.Collections.Generic.List<string>();
            }
            if (!SettingsLocal.Default.PageStack.Contains("home"))
            {
                SettingsLocal.Default.PageStack.Add("home");
            }

        }

        /// <summary>
        /// Passes empty url and title, so the URL-ending checks in the main overload never match,
        /// and only s picks the branch.
        /// </summary>
        public async Task TapCommandExecute(object s)
        {
            await TapCommandExecute(s, "", "", null, 0,0,0,true);
        }

        /// <summary>
        /// Forwards to the main overload with checkTracking set to true, whatever the caller
        /// passed.
        /// </summary>
        public async Task TapCommandExecute(object s, string url, string title, MessagingModel extra, string meta_name, int install = 0, int showHeaderFooter = 0, int openNewWindow = 0)
        {
            await TapCommandExecute(s, url, title, extra, install, showHeaderFooter, openNewWindow, true);
        }

        public async Task TapCommandExecute(object s, string url, string title, MessagingModel mm, int install = 0, int showHeaderFooter = 0, int openNewWindow = 0, bool checkTracking = true)
        {
            int headerFooter = showHeaderFooter;

            // The current page is read before the pop to root. Every later currPage comparison and
            // the QR branch therefore use the page that was showing when the tap came in.
            IBasePage<BasePageModel> currPage = pageModel.GetCurrentPage();
            bool pop = false;
            if (currPage == pageModel.GetPageFromCache<MasterAppPageModel>())
            {
                pop = false;
            }

            await pageModel.PopPagesToRootAsync(false, true);
            // After the pop, PageStack is rebuilt as ["home"]. Each branch then appends the key of
            // the page it shows, e.g. "imprint" gives ["home","imprint"].
            SettingsLocal.Default.PageStack.Clear();
            SettingsLocal.Default.PageStack.Add("home");

            // s.ToString() is called on every tap, so a null s throws here.
            string choice = s.ToString();

            // "imprint" and "search" become "webview" with a fixed URL and title, so they load in
            // the home page's web view.
            if (s.ToString() == "imprint")
            {
                choice = "webview";
                url = "https://www.portal.example/datenschutz/";
                title = "Datenschutz";
            }

            if (s.ToString() == "search")
            {
                choice = "webview";
                url = "https://www.portal.example/suche/";
                title = "Datenschutz";
            }

            // The URL ending overrides choice, and each later check wins over an earlier one. For
            // example, s "burger" with a URL ending in "logout" routes to "logout". A null url
            // throws here.
            if (url.EndsWith("logout")) choice = "logout";
            if (url.EndsWith("dev-settings")) choice = "dev-settings";
            if (url.EndsWith("datenschutzerklaerung"))
            {
                choice = "privacy";
            }

            switch (choice)
            {
                case "dev-settings":
                    {

                        // Taken from the tap before the pop, this tells whether the tap came from
                        // another page; only then is home recorded as page for the connectivity
                        // alert and "home" appended.
                        homePage = pageModel.GetPageFromCache<MasterAppPageModel>();
                        if (currPage != homePage)
                        {
                            page = (ContentPage)homePage;
                            SettingsLocal.Default.PageStack.Add("home");
                        }

                        // The menu toggle is awaited, so it finishes before the settings view is
                        // shown.
                        await homePage.GetPageModel().toggleMenu();
                        homePage.GetPageModel().showSettingsView();
                        break;
                    }

                case "privacy":
                    {

                        homePage = pageModel.GetPageFromCache<MasterAppPageModel>();
                        if (currPage != homePage)
                        {
                            page = (ContentPage)homePage;
                            SettingsLocal.Default.PageStack.Add("home");
                        }

                        await homePage.GetPageModel().toggleMenu();
                        // The true flag here is the opposite of the false that the webview group
                        // passes, with this branch's URL instead of an empty one.
                        homePage.GetPageModel().showPrivacyView(url,true);
                        break;
                    }
                case "logout":
                    {

                        homePage = pageModel.GetPageFromCache<MasterAppPageModel>();
                        if (currPage != homePage)
                        {
                            page = (ContentPage)homePage;
                            // Of the home-page branches, only logout, footer_right and the webview
                            // group call Init when arriving from another page.
                            homePage.GetPageModel().Init();
                            SettingsLocal.Default.PageStack.Add("home");
                        }


                        homePage.GetPageModel().logout();
                        break;
                    }

                case "login":
                    {
                        homePage = pageModel.GetPageFromCache<MasterAppPageModel>();
                        if (currPage != homePage)
                        {
                            page = (ContentPage)homePage;
                            SettingsLocal.Default.PageStack.Add("home");
                        }

                      
                        homePage.GetPageModel().login();
                        break;
                    }
                case "footer_right":
                    {
                        homePage = pageModel.GetPageFromCache<MasterAppPageModel>();
                        if (currPage != homePage)
                        {
                            page = (ContentPage)homePage;
                            homePage.GetPageModel().Init();
                            SettingsLocal.Default.PageStack.Add("home");
                        }

                        homePage.GetPageModel().togglePopupMenu();
                        break;
                    }
                
                case "burger":
                    {
                        // Toggles the menu without setting page or touching PageStack.
                        homePage = pageModel.GetPageFromCache<MasterAppPageModel>();
                        if (choice == "burger")
                        {
                            await homePage.GetPageModel().toggleMenu();
                        }
                        break;
                    }

                case "home":
                case "webview":
                case "footer_left":
                case "footer_middle":
                case "forgot_password":
                    {


                        // A footer link becomes baseWebURL plus its link only when the menu data
                        // is loaded. Otherwise choice stays "footer_left" or "footer_middle", no
                        // URL is set, and the branch only resets views and closes the menus.
                        if (choice == "footer_left" && Constants.menus != null && Constants.menus.footerLeft !=null)
                        {
                            url = Constants.baseWebURL + Constants.menus.footerLeft.link;
                            choice = "webview";
                        }
                        if (choice == "footer_middle" && Constants.menus != null && Constants.menus.footerMiddle != null)
                        {
                            url = Constants.baseWebURL + Constants.menus.footerMiddle.link;
                            choice = "webview";
                        }

                        // Replaces any incoming url.
                        if (choice == "forgot_password")
                        {
                            url = "https://login.portal.example/password/reset";

                            choice = "webview";
                        }

                        homePage = pageModel.GetPageFromCache<MasterAppPageModel>();
                        if (currPage != homePage)
                        {
                            page = (ContentPage)homePage;
                            homePage.GetPageModel().Init();
                            SettingsLocal.Default.PageStack.Add("home");
                        }

                        // Every route through this group resets the privacy view with an empty URL
                        // before any URL is loaded. "home" ends here without setURL and only
                        // closes the menus.
                        homePage.GetPageModel().showPrivacyView("", false);

                        if (choice == "webview")
                        {
                            // Only routes that resolved to "webview" change the loaded URL.
                            homePage.GetPageModel().setURL(url);
                        }

                        homePage.GetPageModel().showMenu(false);
                        homePage.GetPageModel().showPopupMenu(false);
                        break;
                    }
                case "settings":
                    {
                        homePage = pageModel.GetPageFromCache<MasterAppPageModel>();
                        if (currPage != homePage)
                        {
                            page = (ContentPage)homePage;
                            SettingsLocal.Default.PageStack.Add("home");
                        }

                        homePage.GetPageModel().showSettingsView();
                        break;
                    }

                case "imprint":
                    // The imprint page comes from the page cache, so repeated taps reuse one
                    // instance.
                    Xamvvm.IBasePage<ImprintPageModel> newPages = pageModel.GetPageFromCache<ImprintPageModel>();
                    page = (ContentPage)newPages;

                    // The page is pushed and "imprint" recorded only if it is not already the page
                    // that was showing.
                    if (newPages != currPage)
                    {
                        try
                        {


                            // Init runs on the page model as part of the push and sets the title
                            // label to the Legal resource string.
                            await pageModel.PushPageAsync<BasePageModel, ImprintPageModel>(newPages, (v) => { v.Init(MasterApp.Resources.AppResource.Legal);  }, Constants.isAnimated);
                            }
                        catch (Exception ex)
                        {

                        }

                        SettingsLocal.Default.PageStack.Add("imprint");
                    }
                    break;
                case "news":
                    // The new-message count is cleared and the visit time stored before
                    // navigating; the "setMenuIcons" message lets subscribers refresh their icons.
                    AppProperties.PushMessagesNew = 0;
                    AppProperties.PushArchiveLastVisited = DateTime.Now;
                    MessagingCenter.Send<string>("setMenuIcons", "setMenuIcons");
                    Xamvvm.IBasePage<WebViewPageModel> newPage = pageModel.GetPageFromCache<WebViewPageModel>();
                    page = (ContentPage)newPage;
                    try
                    {
                        // Unlike imprint and feedback, this push runs even if the web view page
                        // was already showing, and "webview" is recorded either way.
                        await pageModel.PushPageAsync<BasePageModel, WebViewPageModel>(newPage, (v) => { v.Init(Constants.URL_News, "Xperts-Mitteilungen", 0); }, Constants.isAnimated);
                    }
                    catch (Exception ex)
                    {

                    }
                    SettingsLocal.Default.PageStack.Add("webview");

                    break;
                case "feedback":

                    
                    Xamvvm.IBasePage<WebViewPageModel> newPages2 = pageModel.GetPageFromCache<WebViewPageModel>();
                    page = (ContentPage)newPages2;

                    if (newPages2 != currPage)
                    {
                        // pop is never set to true, so no extra pop happens here.
                        if (pop)
                        {
                            await pageModel.PopPageAsync(false);
                        }

                        // Init runs on the page model as part of the push, with the feedback URL
                        // and title and a header-footer value of 0.
                        await pageModel.PushPageAsync<BasePageModel, WebViewPageModel>(newPages2, (v) => { v.Init(ConstantsCommon.URL_Feedback, "Ihre Meinung", 0); }, Constants.isAnimated);
                    }
                    // "webview" is appended even when no push happened because the page was
                    // already showing.
                    SettingsLocal.Default.PageStack.Add("webview");
                    break;
                case "qr":
                    // The scanner is pushed on the page that was current before the pop, not on
                    // the root.
                    ContentPage cp = (ContentPage)currPage;
                    // This layout becomes the scanner's overlay, holding the cancel and torch
                    // buttons.
                    var layout = new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };

                    var buttonLight = new Button
                    {
                        Text = MasterApp.Resources.AppResource.Switch_Light,
                        BackgroundColor = Color.Transparent
                    };
                    buttonLight.Clicked += (b, c) =>
                    {
                        // Reads the field, so the handler acts on whichever scanner page was
                        // created last.
                        scanPage.ToggleTorch();
                    };

                    var buttonCancel = new Button
                    {
                        Text = MasterApp.Resources.AppResource.Abort,
                        BackgroundColor = Color.Transparent
                    };
                    buttonCancel.Clicked += (b, c) =>
                    {
                        // Cancel pops the scanner without any result reaching the handler below.
                        cp.Navigation.PopAsync();
                    };
                    layout.Children.Add(buttonCancel);
                    layout.Children.Add(buttonLight);
                    scanPage = new ZXingScannerPage( null, layout);

                    NavigationPage.SetHasNavigationBar(scanPage, false);

                    // Scanning stops first so no further results arrive while the page closes.
                    // Popping and re-routing run on the main thread because the result event may
                    // arrive off it.
                    scanPage.OnScanResult += (result) =>
                    {
                        // Stop scanning
                        scanPage.IsScanning = false;

                        // Pop the page and show the result
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            cp.Navigation.PopAsync();
                            // Only absolute http or https text re-enters as a "webview" tap with
                            // an empty title; any other scanned text is dropped. The returned Task
                            // is not awaited.
                            if (IsWebLink(result.Text))
                            {
                                TapCommandExecute("webview", result.Text,"", null, 0, 0, 0,true);
                            }
                        });
                    };

                    await cp.Navigation.PushAsync(scanPage);


                    // Recorded right after the push; the scanner's later pop does not remove it.
                    SettingsLocal.Default.PageStack.Add("qr");
                    break;

                default:
                    {

                        // Other keys that reach default do nothing here, but still get the
                        // connectivity check below.
                        if (choice == "webview_old")
                        {
                            bool topMenu = true;
                            // A showHeaderFooter of 1 turns off the top menu parameter; any other
                            // value keeps it on.
                            if (showHeaderFooter == 1)
                            {
                                topMenu = false;
                            }

                            if (openNewWindow == 1)
                            {
                                // With openNewWindow 1 the URL gets app parameters and opens in
                                // the external browser. PageStack is not changed.
                                url = WebService.addURLParameters(url, false, topMenu, false);
                                Plugin.Share.CrossShare.Current.OpenBrowser(url);
                            }
                            else
                            {
                                newPages2 = pageModel.GetPageFromCache<WebViewPageModel>();
                                page = (ContentPage)newPages2;

                                if (newPages2 != currPage)
                                {
                                    try
                                    {
                                        if (pop)
                                        {
                                            await pageModel.PopPageAsync(true);
                                        }
                                        // The caller's title is replaced with this fixed title.
                                        title = "Fachverband Muster e.V.";

                                        // The push callback runs Init with the URL, the fixed
                                        // title and the caller's showHeaderFooter.
                                        await pageModel.PushPageAsync<BasePageModel, WebViewPageModel>(newPages2, (v) => { v.Init(url, title, showHeaderFooter); }, Constants.isAnimated);
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }
                                SettingsLocal.Default.PageStack.Add("webview");
                            }
                        }

                        break;
                    }
            }

            {
                // page is set only by some cases, so for the others it is left from an earlier tap,
                // or, before any such tap, the home page that the tap popped to shows the alert.
                if (!Network.hasConnectivity())
                {
                    // The check runs after navigation, so a tap still navigates while offline and
                    // the alert appears afterwards.
                    await (page ?? (ContentPage)pageModel.GetPageFromCache<MasterAppPageModel>()).DisplayAlert("Netzwerk", "Es besteht keine Internetverbindung. Um alle Funktionen der Xperts App nutzen zu können ist eine Vernindung zum Internet zwingend erforderlich.", "OK");
                }

            }
        }

        private static bool IsWebLink(string text)
        {
            Uri uri;
            if (string.IsNullOrWhiteSpace(text) || !Uri.TryCreate(text.Trim(), UriKind.Absolute, out uri))
            {
                return false;
            }
            return string.Equals(uri.Scheme, "http", StringComparison.OrdinalIgnoreCase)
                || string.Equals(uri.Scheme, "https", StringComparison.OrdinalIgnoreCase);
        }
    }
}

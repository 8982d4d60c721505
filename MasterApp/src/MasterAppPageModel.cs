/*
 * Runs the app's main page: Init looks up named controls on the current page, ReloadData fetches
 * menu data over REST into the side menu and four footer popup slots, and a web view shows the
 * dashboard or other pages. Header, footer and header buttons are shown or hidden per URL by
 * matching the URL's ending against Constants.layouts. MessagingCenter subscriptions made in the
 * constructor let other parts of the app reload data, drive the web view or raise alerts. Init
 * must run before any method that touches controls, because every control field stays null until
 * Init assigns it. The side menu and footer popup open and close by translating views, and their
 * open state is kept in menuOpened and popupMenuOpen.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamvvm;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Newtonsoft.Json;
using Plugin.Share;
using MasterApp.Pages.Views;
using DLToolkit.Forms.Controls;
using MasterApp.Pages;
using MasterApp.Models;
using MasterApp.@static.Models;
using Plugin.Multilingual;

namespace MasterApp
{
    /// <summary>
    /// Page model bound to the main page; it holds references to the page's controls and switches
    /// which overlay is visible: web view, settings or privacy.
    /// </summary>
    public class MasterAppPageModel : BasePageModel
    {
        /// <summary>
        /// Created in the constructor and also published through
        /// SettingsLocal.Default.NavigationControl, so menu items built elsewhere share this same
        /// navigation instance.
        /// </summary>
        NavigationControl nc;

        /// <summary>
        /// Last URL passed to setURL or loaded by Init; ReloadData reapplies its layout and
        /// Navigated reads it, and it stays empty until Init runs.
        /// </summary>
        string actualURL = "";
        Network network;
        ContentPage page;
        bool gotoNewsAfterStart;
        bool showHeaderAndFooter = true;
        FlowListView navIconView;
        StackLayout navItemContainer;
        StackLayout navItemScrollView;
        MenusXPModel menus;
        List<NavMeuItemXPModel> navItemsBurger;
        ZoomWebViewWK webView;
        ActivityIndicator activity;
        /// <summary>
        /// Animation durations in milliseconds, passed to TranslateTo, RotateTo and FadeTo.
        /// </summary>
        uint burger_animation_length = 250;
        uint navmenu_animation_length = 400;
        uint popmenu_animation_length = 250;
        /// <summary>
        /// Flipped by showMenu and read by toggleMenu, so toggling always opens or closes relative
        /// to the last call rather than the view's actual position.
        /// </summary>
        bool menuOpened;
        bool popupMenuOpen;
        /// <summary>
        /// Set by login and by ReloadData when the side menu has more than five items;
        /// backImageTapped uses it to choose between web back navigation and the settings view.
        /// </summary>
        bool loggedIn = false;
        StackLayout mainContent;
        AbsoluteLayout header;
        StackLayout burger;
        Image backImage;
        StackLayout burger_top;
        StackLayout burger_middle;
        StackLayout burger_bottom;
        /// <summary>
        /// Raised by the PushReceived message and cleared again by ReloadData.
        /// </summary>
        bool messageReceived;
        AbsoluteLayout popupMenu;
        AbsoluteLayout footer;
        StackLayout footer_Left;
        StackLayout footer_Middle;
        StackLayout footer_Right;
        Image footer_Right_Img;
        StackLayout popup1;
        StackLayout popup2;
        StackLayout popup3;
        StackLayout popup4;
        PrivacyView privacyView;
        SettingsView settingsView;
        Switch apiSwitch;
        StackLayout adminArea;

        public MasterAppPageModel()
        {
            // Both flags start false; logged-in state is later inferred from login, logout or the
            // menu size in ReloadData.
            loggedIn = false;
            gotoNewsAfterStart = false;
            ItemTappedCommand = new BaseCommand(param =>
            {
                // Only SimpleItem values trigger navigation; any other tapped object is ignored.
                var item = LastTappedItem as SimpleItem;
                if (item != null)
                {
                    // The item's ShowHeaderFooter and OpenNewWindow ints go straight to the
                    // navigation control together with its URL and title.
                    nc.TapCommandExecute("webview", item.Url, item.Title, null, item.ShowHeaderFooter, item.OpenNewWindow, 0, true);
                }
            });
            // The login header is added only when a token is stored, while the version header
            // below is set on every start.
            if (AppProperties.LoginToken != "")
            {
                ConstantsCommon.headers["XD-LOGIN-TOKEN"] = AppProperties.LoginToken;
            }
            ConstantsCommon.headers["XD-APP-VERSION"] = Tools.getAppVersion();
            nc = new NavigationControl(this);
            SettingsLocal.Default.NavigationControl = nc;

            // TapCommand hands its parameter straight to the navigation control's handler.
            this.TapCommand = new BaseCommand(nc.TapCommandExecute);
            var fRead = new FileHelpers();
            fRead.init().ContinueWith((t1) => { });
            // Makes the first Init call run ReloadData; Init clears the flag afterwards so later
            // Init calls skip the reload.
            SettingsLocal.Default.reloadMenu = true;
            MessagingCenter.Subscribe<string>(this, "messagereceived", (sender) =>
            {
                // Messages sent with sender "fromnote" are swallowed; any other text is shown as
                // an alert, which needs page to be set by Init.
                if (sender != "fromnote")
                {
                    displayAlert(sender);
                }
            });
            MessagingCenter.Subscribe<string>(this, "navItemTapped", (sender) =>
            {
                int i = int.Parse(sender);
            });
            MessagingCenter.Subscribe<string>(this, "apimodechanged", (sender) =>
            {
                ReloadData();
            });
            MessagingCenter.Subscribe<object, MessagingModel>(this, "PushReceived", (sender, message) =>
            {
                messageReceived = true;
            });
            // The sender string names the action and model carries its arguments; reload_page and
            // navigating read model[0] as a URL, stop_loading reads model[1].
            MessagingCenter.Subscribe<string, string[]>(this, "webview", (sender, model) =>
            {
                switch (sender)
                {
                    case "reload_page":
                        string url = model[0];
                        setURL(url);
                        break;
                    case "goBack":
                        webView.GoBack();
                        break;
                    case "navigating":
                        string u = model[0];
                        setLayout(u);
                        break;
                    case "canGoBack":
                        break;
                    case "start_loading":
                        Navigating(null, null);
                        break;
                    case "stop_loading":
                        // Builds a synthetic navigated event so that the stop_loading message runs
                        // the same path as a real web view Navigated event and hides the activity
                        // indicator.
                        WebNavigationEvent e = new WebNavigationEvent();
                        WebViewSource source = null;
                        WebNavigationResult result = new WebNavigationResult();
                        WebNavigatedEventArgs ee = new WebNavigatedEventArgs(e, source, model[1], result);
                        Navigated(null, ee);
                        break;
                }
            });
        }

        /// <summary>
        /// Awaits the page's modal alert with a fixed title and a single OK button.
        /// </summary>
        public async Task displayAlert(string message)
        {
            await page.DisplayAlert("Neue Nachricht", message, "OK");
        }

        public void gotonews()
        {
            nc.TapCommandExecute("news");
        }

        /// <summary>
        /// Must run after the page exists, since every control is found by its name on the current
        /// page and cached in a field.
        /// </summary>
        public void Init()
        {
            page = (ContentPage)this.GetCurrentPage();
            navItemContainer = page.FindByName<StackLayout>("Navitem_Container");
            navIconView = page.FindByName<FlowListView>("NavIconView_Container");
            navItemScrollView = page.FindByName<StackLayout>("Navitem_ScrollView");

            activity = page.FindByName<ActivityIndicator>("activity");


            mainContent = page.FindByName<StackLayout>("MainContent");
            backImage = page.FindByName<Image>("backImage");

            var backImageTapGestureRecognizer = new TapGestureRecognizer();
            backImageTapGestureRecognizer.Tapped += (s, e) =>
            {
                backImageTapped();
            };
            backImage.GestureRecognizers.Add(backImageTapGestureRecognizer);

            header = page.FindByName<AbsoluteLayout>("Header");
            burger = page.FindByName<StackLayout>("Burger");
            burger_top = page.FindByName<StackLayout>("burger_top");
            burger_middle = page.FindByName<StackLayout>("burger_middle");
            burger_bottom = page.FindByName<StackLayout>("burger_bottom");

            popupMenu = page.FindByName<AbsoluteLayout>("PopupMenu");

            footer = page.FindByName<AbsoluteLayout>("Footer");

            footer_Left = page.FindByName<StackLayout>("Footer_Left");
            footer_Middle = page.FindByName<StackLayout>("Footer_Middle");
            footer_Right = page.FindByName<StackLayout>("Footer_Right");
            footer_Right_Img = page.FindByName<Image>("Footer_Right_Image");

            popup1 = page.FindByName<StackLayout>("Footer_Menu_1");
            popup2 = page.FindByName<StackLayout>("Footer_Menu_2");
            popup3 = page.FindByName<StackLayout>("Footer_Menu_3");
            popup4 = page.FindByName<StackLayout>("Footer_Menu_4");

            privacyView = page.FindByName<PrivacyView>("Privacy");
            settingsView = page.FindByName<SettingsView>("Settings");


            if (SettingsLocal.Default.reloadMenu == true)
            {
                ReloadData();
                SettingsLocal.Default.reloadMenu = false;

            }
            MessagingCenter.Send<string>("setMenuIcons", "setMenuIcons");

            // Wiring happens only on the first Init, so calling Init again does not attach the
            // Navigating and Navigated handlers twice.
            if (webView == null)
            {

                webView = page.FindByName<ZoomWebViewWK>("webview");
                webView.Navigating += (sender, e) => Navigating(sender, e);
                webView.Navigated += (sender, e) => Navigated(sender, e);
            }

            // Without privacy consent the base URL loads behind the privacy overlay; with consent
            // the dashboard loads and its per-URL layout is applied.
            if (AppProperties.PrivacyAccepted == false)
            {
                string url = Constants.baseWebURL ?? "";
                webView.Source = url;

                showPrivacyView("");

            }
            else
            {
                string url = Constants.baseWebURL + "/xd_app/dashboard";
                webView.Source = url;

                setLayout(url);
                actualURL = url;
            }

            // Parks the side menu off screen to the right so it starts closed.
            resetMenu();

        }
        /// <summary>
        /// When logged out, the back image opens the privacy view until consent is given and the
        /// settings view after that; when logged in it goes back in the web history and also posts
        /// a go_back message.
        /// </summary>
        private void backImageTapped()
        {
            if (loggedIn == false)
            {
                if(AppProperties.PrivacyAccepted == false)
                {
                    showPrivacyView("");
                }
                else
                {
                    backImage.IsVisible = false;
                    webView.IsVisible = false;
                    settingsView.IsVisible = true;
                    privacyView.IsVisible = false;
                    settingsView.showInfo("", false);
                }
                
            }
            else
            {
                MessagingCenter.Send<string>("go_back", "webview");
                try
                {

                    webView.GoBack();
                }
                catch (Exception e)
                {

                }
            }

        }
        /// <summary>
        /// Order matters: the server logout runs first, then the settings view is shown and reset,
        /// the menu is reloaded and the side menu toggled. loggedIn is cleared after ReloadData, so
        /// a large menu returned by the reload cannot leave the flag true.
        /// </summary>
        public async void logout()
        {
            var service = new RestService();
            await service.userLogoutXP();
            webView.IsVisible = false;
            settingsView.IsVisible = true;
            settingsView.resetUserData();
            settingsView.Init();

            await ReloadData();
            toggleMenu();
            loggedIn = false;

            settingsView.showInfo("Sie wurden erfolgreich ausgeloggt", true);
        }
        /// <summary>
        /// Marks the user as logged in before reloading the menus; the dashboard URL is set without
        /// waiting for the reload to finish.
        /// </summary>
        public void login()
        {
            loggedIn = true;
            ReloadData();

            setURL(Constants.baseWebURL + "/xd_app/dashboard");
        }



        /// <summary>
        /// Re-initialises the settings view each time it is shown and hides the back image.
        /// </summary>
        public void showSettingsView()
        {
            settingsView.Init();
            privacyView.IsVisible = false;
            settingsView.IsVisible = true;
            backImage.IsVisible = false;
        }
        /// <summary>
        /// An empty url keeps whatever page the privacy view already has. With show false the view
        /// is hidden, but the back image is still made visible.
        /// </summary>
        public void showPrivacyView(string url = "", bool show = true)
        {
            if(url != "")
            {
                privacyView.setURL(url);
            }
             
            privacyView.IsVisible = show;
            backImage.IsVisible = true;
        }
        /// <summary>
        /// Loads a URL into the web view and applies its layout, with a privacy gate in front of
        /// it.
        /// </summary>
        public void setURL(String newURL)
        {
            Constants.navigationOpened = true;
            string[] urlsIgnore = { "impressum", "rechtliches", "datenschutz" };

            // Without consent, only URLs ending in one of the three ignored suffixes load. For
            // example, base + "/impressum" loads, while base + "/xd_app/dashboard" shows the
            // privacy view instead and returns.
            if (AppProperties.PrivacyAccepted == false)
            {
                bool setUrl = false;
                foreach (var url in urlsIgnore)
                {
                    if (newURL.EndsWith(url))
                    {
                        setUrl = true;
                    }
                }

                if (setUrl == false)
                {
                    showPrivacyView("");
                    backImage.IsVisible = true;
                    return;
                }
            }
            webView.IsVisible = true;
            settingsView.IsVisible = false;

            // Keeps the back image visible for logged-out users so they can return to settings,
            // although setLayout at the end can hide it again if a layout entry turns header
            // buttons off.
            if (loggedIn == false)
            {
                backImage.IsVisible = true;
            }
            webView.loadRequest(newURL);
            actualURL = newURL;
            setLayout(newURL);
        }

        /// <summary>
        /// First shows header, footer and header buttons, then lets every Constants.layouts entry
        /// whose url is a suffix of the address hide parts flagged with 0. Matches use EndsWith, so
        /// an entry "news" matches both ".../news" and ".../mynews", and hides from several
        /// matching entries add up.
        /// </summary>
        public void setLayout(string url)
        {
            // Strips the cancel_load query before matching, so "…/news?cancel_load=true" matches
            // the same entries as "…/news".
            url = url.Replace("?cancel_load=true", "");

            showHeader(true);
            showFooter(true);
            showHeaderButtons(true);

            foreach (var item in Constants.layouts)
            {
                if (url.EndsWith(item.url))
                {
                    if (item.show_footer == 0)
                    {
                        showFooter(false);
                    }
                    if (item.show_header == 0)
                    {
                        showHeader(false);
                    }
                    if (item.show_buttons_in_header == 0)
                    {
                        showHeaderButtons(false);
                    }
                }
            }
        }

        public void showHeader(bool show)
        {
            header.IsVisible = show;
        }

        public void showFooter(bool show)
        {
            footer.IsVisible = show;
        }

        /// <summary>
        /// The back image is tied to the burger, so hiding header buttons also hides the back
        /// navigation.
        /// </summary>
        public void showHeaderButtons(bool show)
        {
            burger.IsVisible = show;
            backImage.IsVisible = show;

        }

        /// <summary>
        /// Snaps the menu off screen first so the slide-in always starts from the same position.
        /// </summary>
        public async void startMenu()
        {
            await resetMenu();
            await showMenu(true);
        }

        #region Properties

        public ICommand TapCommand { get { return GetField<ICommand>(); } set { SetField(value); } }

        #region SimpleItem class

        /// <summary>
        /// Bindable list item; ShowHeaderFooter and OpenNewWindow are ints passed on to the
        /// navigation control when the item is tapped.
        /// </summary>
        public class SimpleItem : BaseModel
        {
            string title;
            public string Title
            {
                get { return title; }
                set { SetField(ref title, value); }
            }

            Color color;
            public Color Color
            {
                get { return color; }
                set { SetField(ref color, value); }
            }

            string url;
            public string Url
            {
                get { return url; }
                set { SetField(ref url, value); }
            }

            string icon;
            public string Icon
            {
                get { return icon; }
                set { SetField(ref icon, value); }
            }

            string icon_active;
            public string IconActive
            {
                get { return icon_active; }
                set { SetField(ref icon_active, value); }
            }

            int showHeaderFooter;
            public int ShowHeaderFooter
            {
                get { return showHeaderFooter; }
                set { SetField<int>(ref showHeaderFooter, value); }
            }

            int openNewWindow;
            public int OpenNewWindow
            {
                get { return openNewWindow; }
                set { SetField<int>(ref openNewWindow, value); }
            }
        }

        #endregion

        /// <summary>
        /// Stored through the base model's field helpers, so assigning a new collection raises
        /// change notification.
        /// </summary>
        public ObservableCollection<SimpleItem> Items
        {
            get { return GetField<ObservableCollection<SimpleItem>>(); }
            set { SetField(value); }
        }

        #endregion

        /// <summary>
        /// Fetches the menu definitions and rebuilds the side menu and footer popup, then reapplies
        /// visibility and finally picks the privacy or settings overlay if one is needed.
        /// </summary>
        public async Task ReloadData()
        {
            var navMenuData = new ObservableCollection<SimpleItem>();
            bool burgerHasItems = false;

            // Without connectivity an alert is shown and the method returns before anything
            // changes, so the previous menus and layout stay in place.
            if (Network.hasConnectivity() == true)
            {
                RestService callout = new RestService();
                menus = await callout.GetAllNavItems();
            }
            else
            {
                displayAlert("Es besteht keine Internetverbindung");
                return;
            }

            if (menus.burger != null)
            {
                navItemsBurger = menus.burger;
                if (menus.burger.ToArray().Length != 0)
                {
                    burgerHasItems = true;
                }
            }

            if (burgerHasItems)
            {
                var navItemList = new List<NavItemModel>();

                // Each burger entry is turned into absolute URLs: a link "/news" becomes
                // baseWebURL + "/news", and an icon "img/a.png" becomes baseWebURL + "/img/a.png".
                foreach (NavMeuItemXPModel item in navItemsBurger)
                {
                    var nM = new NavItemModel();
                    nM.title = Tools.ReplaceBRwithNewline(item.title);
                    nM.url = Constants.baseWebURL + item.link;
                    nM.icon = Constants.baseWebURL + "/" + item.icon;
                    nM.icon_active = Constants.baseWebURL + "/" + item.icon_active;


                    // Any entry whose URL contains "/debug" is turned into the local dev-settings
                    // entry instead of a web link.
                    if (nM.url.Contains("/debug"))
                    {
                        nM.title = "[DEV]\nEinstellungen";
                        nM.url = "dev-settings";
                    }

                    navItemList.Add(nM);
                }

                // More than five burger entries is taken as a logged-in menu; the count is made
                // before the admin entry below is appended, so that entry never adds to it.
                if (navItemList.Count > 5)
                {
                    loggedIn = true;
                }
                // Admins get an extra dev-settings entry, so the list can hold two such entries if
                // the server also sent a debug link.
                if (AppProperties.UserIsAdmin)
                {

                    var dM = new NavItemModel();
                    dM.title = "[DEV]\nEinstellungen";
                    dM.url = "dev-settings";
                    navItemList.Add(dM);
                }

                // Layout of the side menu is delegated to DisplayHelper according to the stored
                // MainMenuType; navMenuData starts empty here.
                DisplayHelper.createMainMenu(AppProperties.MainMenuType, navIconView, navItemContainer, navItemScrollView, navItemList, navMenuData, nc, page);

            }


            //FooterPopup Menu
            if (menus.footerPopup != null && menus.footerPopup.Count > 0)
            {
                // The slots are cleared only when the server sent popup items, so an empty or
                // missing list leaves the old popup entries in place.
                popup1.Children.Clear();
                popup2.Children.Clear();
                popup3.Children.Clear();
                popup4.Children.Clear();

                // Fills up to four fixed slots in order; items past the fourth are ignored, and
                // unused slots stay empty.
                if (menus.footerPopup.Count > 0)
                {
                    var nM = new NavItemModel(menus.footerPopup[0].title, menus.footerPopup[0].link, menus.footerPopup[0].icon);
                    var navItemView = new NavItemView(nM.title, nM.icon, null, nM);
                    popup1.Children.Add(navItemView);
                }
                if (menus.footerPopup.Count > 1)
                {
                    var nM = new NavItemModel(menus.footerPopup[1].title, menus.footerPopup[1].link, menus.footerPopup[1].icon);
                    var navItemView = new NavItemView(nM.title, nM.icon, null, nM);
                    popup2.Children.Add(navItemView);
                }
                if (menus.footerPopup.Count > 2)
                {
                    var nM = new NavItemModel(menus.footerPopup[2].title, menus.footerPopup[2].link, menus.footerPopup[2].icon);
                    var navItemView = new NavItemView(nM.title, nM.icon, null, nM);
                    popup3.Children.Add(navItemView);
                }
                if (menus.footerPopup.Count > 3)
                {
                    var nM = new NavItemModel(menus.footerPopup[3].title, menus.footerPopup[3].link, menus.footerPopup[3].icon);
                    var navItemView = new NavItemView(nM.title, nM.icon, null, nM);
                    popup4.Children.Add(navItemView);
                }

                // Parks the rebuilt popup below the footer so it starts closed.
                resetPopupMenu();

            }

            // The general footer setup runs first and hides the footer and settings, then the URL
            // layout turns the footer back on unless a matching entry hides it.
            setLayout();
            setLayout(actualURL);

            if (messageReceived)
            {
                messageReceived = false;
            }

            // This runs last because setLayout() has just made the web view visible and hidden
            // settings; missing consent shows privacy, and a missing login token shows settings.
            if (AppProperties.PrivacyAccepted == false)
            {
                showPrivacyView("");
            }
            else if (AppProperties.LoginToken == "")
            {
                showSettingsView();
            }

        }

        /// <summary>
        /// Resets the footer sections and overlays, then shows only the footer sections that
        /// Constants.menus defines; the right section appears only when footerPopup has at least
        /// one item.
        /// </summary>
        public void setLayout()
        {
            footer_Left.IsVisible = false;
            footer_Middle.IsVisible = false;
            footer_Right.IsVisible = false;
            footer.IsVisible = false;
            settingsView.IsVisible = false;
            webView.IsVisible = true;

            if (Constants.menus != null)
            {
                if (Constants.menus.footerLeft != null)
                {
                    footer_Left.IsVisible = true;
                }
                if (Constants.menus.footerMiddle != null)
                {
                    footer_Middle.IsVisible = true;
                }

                if (Constants.menus.footerPopup != null && Constants.menus.footerPopup.Count > 0)
                {
                    footer_Right.IsVisible = true;
                }

            }
        }

        /// <summary>
        /// Counts archive posts newer than the last archive visit and stores that count as the
        /// number of new push messages. For example, one post older and one newer than the last
        /// visit gives 1. The count is reset only when posts were returned, and menu icons are
        /// refreshed afterwards either way.
        /// </summary>
        private async void getPushArchive()
        {
            var service = new RestService();
            List<WP_PostModel> postsPush = await service.GetPushMessages();


            if (postsPush.Count > 0)
            {
                AppProperties.PushMessagesNew = 0;

                foreach (var item in postsPush)
                {
                    if (DateTime.Compare(AppProperties.PushArchiveLastVisited, item.post_date_gmt) < 0)
                    {
                        AppProperties.PushMessagesNew++;
                    }
                }

            }

            MessagingCenter.Send<string>("setMenuIcons", "setMenuIcons");

        }


        /// <summary>
        /// Posts go_back for other listeners and also steps the web view back directly.
        /// </summary>
        public void Back(object sender, EventArgs e)
        {
            MessagingCenter.Send<string>("go_back", "webview");
            try
            {
                webView.GoBack();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Forward navigation is only announced by message; the web view itself is not called here.
        /// </summary>
        public void Forward(object sender, EventArgs e)
        {
            MessagingCenter.Send<string>("go_forward", "webview");
        }

        /// <summary>
        /// Reassigns the current URL string to Source to make the web view load it again; this
        /// needs the source to be a UrlWebViewSource.
        /// </summary>
        public void Reload()
        {
            this.webView.Source = (webView.Source as UrlWebViewSource).Url;
        }

        /// <summary>
        /// Trims one trailing slash from a copy of actualURL, so ".../dashboard/" becomes
        /// ".../dashboard"; Math.Max keeps Substring's start at 0 for an empty URL. It then hides
        /// the activity indicator.
        /// </summary>
        public void Navigated(object sender, WebNavigatedEventArgs e)
        {
            var url = actualURL;
            if (url.Substring(Math.Max(0, url.Length - 1)) == "/")
            {
                url = url.Substring(0, url.Length - 1);
            }

            activity.IsRunning = false;
            activity.IsVisible = false;
        }

        public void Navigating(object sender, WebNavigatingEventArgs e)
        {
        }

        private void handlePushMessage(string payloadURL)
        {


        }

        /// <summary>
        /// Translates the side menu one screen width to the right with zero duration, so it jumps
        /// off screen at once.
        /// </summary>
        public async Task resetMenu()
        {
            double width = Xamarin.Forms.Device.Info.ScaledScreenSize.Width;
            await navItemScrollView.TranslateTo(width, 0, 0, null);
        }

        public async Task toggleMenu()
        {
            await showMenu(!menuOpened);
        }

        /// <summary>
        /// Moves the popup 105 units down instantly and only then makes it visible, so it does not
        /// flash in the open position.
        /// </summary>
        public async Task resetPopupMenu()
        {
            await popupMenu.TranslateTo(0, 105, 0, null);
            popupMenu.IsVisible = true;
        }

        public async Task togglePopupMenu()
        {
            await showPopupMenu(!popupMenuOpen);
        }

        /// <summary>
        /// Swaps the footer arrow image and slides the popup to 0 (open) or 105 (closed); the open
        /// flag changes right away, before the slide completes.
        /// </summary>
        public async Task showPopupMenu(bool show)
        {
            if (show)
            {
                footer_Right_Img.Source = "footer_right_down.png";
                var a = popupMenu.TranslateTo(0, 0, popmenu_animation_length, null);
                popupMenuOpen = true;
            }
            else
            {
                footer_Right_Img.Source = "footer_right.png";
                var a = popupMenu.TranslateTo(0, 105, popmenu_animation_length, null);
                popupMenuOpen = false;
            }
        }

        /// <summary>
        /// Opening first snaps the menu off screen, then slides it to width - 200 while the main
        /// content slides to -200, so both move 200 units left together. With a width of 375 the
        /// menu goes from 375 to 175. Closing returns both to their rest positions.
        /// </summary>
        public async Task showMenu(bool show)
        {
            double width = Xamarin.Forms.Device.Info.ScaledScreenSize.Width;
            double left = -200;
            burgerAnimation(show);
            if (show)
            {
                await resetMenu();
                var a = navItemScrollView.TranslateTo(width + (left), 0, navmenu_animation_length, null);
                var b = mainContent.TranslateTo((left), 0, navmenu_animation_length, null);
                menuOpened = true;
            }
            else
            {
                var a = navItemScrollView.TranslateTo(width, 0, navmenu_animation_length, null);
                var b = mainContent.TranslateTo(0, 0, navmenu_animation_length, null);
                menuOpened = false;
            }
        }

        /// <summary>
        /// Opening fades out the bottom bar, rotates the top and middle bars by 315 and -315
        /// degrees into a cross, and moves the top bar 12 units down. Closing restores all three
        /// bars. The animations start together and are not awaited.
        /// </summary>
        private async Task burgerAnimation(bool show)
        {
            if (show)
            {
                int degree = 315;
                var a = burger_bottom.FadeTo(0, burger_animation_length);
                var b = burger_top.RotateTo(degree, burger_animation_length);
                var c = burger_top.TranslateTo(0, 12, burger_animation_length);
                var d = burger_middle.RotateTo(-degree, burger_animation_length);
                var e = burger_middle.TranslateTo(0, 0, burger_animation_length);
            }
            else
            {
                var a = burger_bottom.FadeTo(1, burger_animation_length);
                var b = burger_top.RotateTo(0, burger_animation_length);
                var c = burger_top.TranslateTo(0, 0, burger_animation_length);
                var d = burger_middle.RotateTo(0, burger_animation_length);
                var e = burger_middle.TranslateTo(0, 0, burger_animation_length);
            }
        }

        /// <summary>
        /// Runs the navigation for LastTappedItem when it is a SimpleItem.
        /// </summary>
        public ICommand ItemTappedCommand { get { return GetField<ICommand>(); } set { SetField(value); } }

        /// <summary>
        /// Read by ItemTappedCommand; holds the last tapped list item as a plain object.
        /// </summary>
        public Object LastTappedItem { get { return GetField<object>(); } set { SetField(value); } }
    }
}

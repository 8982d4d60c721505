/*
 * Static UI helpers for the main screen. One opens a QR scanner and sends the scanned code to a
 * module or a web view. Another builds the navigation menu, either as horizontal rows with
 * collapsible submenus or as an icon grid. A third slides one menu view out while another slides
 * in. While building the menu, createMainMenu may also open one startup message page, gated by the
 * SettingsLocal counter and the AppProperties timestamps. showHideMessageAlert writes the cut-off
 * time that this gate compares against, and all navigation goes through
 * NavigationControl.TapCommandExecute with a command name and URL.
 */
using System.Collections.ObjectModel;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using MasterApp.Pages.Views;
using Xamarin.Essentials;
using ZXing.Mobile;
using ZXing;

namespace MasterApp
{
    public class DisplayHelper {

        /// <summary>
        /// Values are compared as ints against createMainMenu's menuType; DEFAULT and ICONS take
        /// the same branch there.
        /// </summary>
        public enum MenuType
        {
            DEFAULT,
            ICONS,
            LIST
        }

        /// <summary>
        /// Static so the torch button's handler, which reads this field at click time, reaches the
        /// scanner page most recently created by showQRScanner.
        /// </summary>
        private static ZXingScannerPage scanPage;

        public DisplayHelper() {
            
        }

        /// <summary>
        /// Pushes a full-screen scanner onto currentPage's navigation stack, while page is used
        /// only for the offline alert. Being async void, callers cannot await it, and the PageStack
        /// entry is added only after the push completes.
        /// </summary>
        public async static void showQRScanner(ContentPage currentPage, ContentPage page, NavigationControl nc) {

            var stackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var switch_torch = new Button
            {
                Text = Resources.AppResource.Switch_light_on,
                BackgroundColor = Color.Transparent,
                FontSize = 20.0
            };
            switch_torch.Clicked += (s, e) => scanPage.ToggleTorch();

            var abortButton = new Button
            {
                Text = Resources.AppResource.Abort,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 25, 0, 0),
                FontSize = 20.0
            };

            abortButton.Clicked += (s, e) => {
                currentPage.Navigation.PopAsync(); // pop back to previous page
            };

            // The stack layout becomes the scanner's custom overlay, so the abort button sits
            // above the torch button in add order.
            stackLayout.Children.Add(abortButton);
            stackLayout.Children.Add(switch_torch);

            scanPage = new ZXingScannerPage(customOverlay: stackLayout);

            NavigationPage.SetHasNavigationBar(scanPage, false);

            // Scanning is turned off first, then navigation is switched to the main thread, where
            // Xamarin.Forms UI calls must run.
            scanPage.OnScanResult += (result) =>
            {
                // Stop scanning and pop page
                scanPage.IsScanning = false;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The scanner is popped before routing, so the next page lands on
                    // currentPage's stack rather than on top of the scanner.
                    await currentPage.Navigation.PopAsync();

                    // check if valid mApp QR
                    if(result.Text.StartsWith(ConstantsCommon.QR_URL_Scheme, System.StringComparison.CurrentCultureIgnoreCase)) {

                        // Text starting with the app's QR scheme, compared case-insensitively, is
                        // parsed into an AppURLModel and sent to "surveyPages" with sid, mid and
                        // install in longs, one false flag in bools and the parsed model in
                        // extraObjects.
                        AppURLModel url = new AppURLModel(result.Text, true);
                        MessagingModel mm = new MessagingModel();
                        mm.bools = new bool[1]; 
                        mm.text = new string[] { "openModule" };
                        mm.longs = new long[] { url.sid, url.mid, url.install };
                        mm.extraObjects = new object[] { url };

                        nc.TapCommandExecute( "surveyPages", "", "", mm, 0,0,0);
                        
                    } else {
                        // Any other text is opened as an address in the web view, but only when
                        // the device is online; otherwise the alert is shown on page.
                        if (!Network.hasConnectivity()) {
                            await page.DisplayAlert(Resources.AppResource.Network, Resources.AppResource.Err_no_internet_connection_needed, Resources.AppResource.OK);
                        }
                        else
                        {
                            nc.TapCommandExecute("webview", result.Text, "", null, 0, 0, 0);
                        }
                    }
                });
            };

                // Navigate to our scanner page
            await currentPage.Navigation.PushAsync(scanPage);

            SettingsLocal.Default.PageStack.Add("qr");
        }

        /// <summary>
        /// Rebuilds the menu from navItems and may open one startup message page on the way. It
        /// changes the models: drive items get the user's drive URL, tracking notes lose their
        /// meta_name, and list items get hview and parent set. Only navItemContainer is cleared;
        /// navMenuData is appended to without clearing. The result is false on every path.
        /// </summary>
        public static bool createMainMenu(int menuType, FlowListView navIconView, StackLayout navItemContainer,
                View navItemScrollView, System.Collections.Generic.List<NavItemModel> navItems, 
                ObservableCollection<MasterAppPageModel.SimpleItem> navMenuData, 
                NavigationControl nc, Page page) {
            
            navItemContainer.Children.Clear();

            string currentIcon = "";

            // Becomes true when any item asks to be shown on startup or is an INFO_ item; if it
            // stays false, the stored startup message date is reset at the end.
            bool showStartup = false;
            var enumerator = navItems.GetEnumerator();
            while (enumerator.MoveNext())
            {
                bool include = true;

                NavItemModel navItem = enumerator.Current;
                string title = navItem.post_title;
                bool skip = false;

                // Falls back to the plain title only when post_title is empty, not when it is
                // null.
                if (title == "") title = navItem.title;
                currentIcon = navItem.icon;

                // skip only gates the startup and INFO_ messages; the list branch repeats the
                // platform checks itself, and the icon branch does not check them.
                if (Device.RuntimePlatform == Device.iOS && navItem.hide_ios == 1)
                    skip = true;
                if (Device.RuntimePlatform == Device.Android && navItem.hide_android == 1)
                    skip = true;

                if (navItem.meta_name != "" && navItem.meta_name == "gdrive_folder" && AppProperties.UserGDriveURL != "")
                {
                    navItem.url = AppProperties.UserGDriveURL;
                }
                // A drive folder item is dropped from both layouts when the user has no drive URL.
                if (navItem.meta_name == "gdrive_folder" && AppProperties.UserGDriveURL == "")
                {
                    include = false;
                }

                // Set even for items hidden on the current platform.
                if (navItem.show_on_startup == 1)
                    showStartup = true; // if at least one navItem want to show msg need to test it!

                bool trackingNote = false;
                // A tracking note suppresses its startup message only when tracking is allowed.
                // Its meta_name is cleared either way, so the version and INFO_ checks below see
                // an empty value, and a later call treats it as a plain item.
                if (navItem.meta_name == "tracking_note")
                {
                    if (ConstantsCommon.appTrackingAllowed)
                        trackingNote = true;
                    navItem.meta_name = "";
                }

                // At most one startup page opens while startUpInfoShown is below one, since every
                // path that opens a page increments it.
                if (navItem.show_on_startup == 1 && SettingsLocal.Default.startUpInfoShown < 1 && !skip && !trackingNote)
                {
                    showStartup = true;
                    // version is the whole meta value parsed as an integer: "3" gives 3, while
                    // "2.4.1" fails to parse and gives 0. A version above the stored
                    // StartupMessageVersion resets the date, which makes the message eligible
                    // again.
                    int version = 0;
                    if (navItem.meta_name != "")
                    {
                        try
                        {
                            version = int.Parse(navItem.meta_name);
                        } catch (System.Exception)
                        {
                            version = 0;
                        }
                    }
                    if (version > AppProperties.StartupMessageVersion) AppProperties.StartupMessageDate = 0;

                    // The message passes when it has never been stamped, or was stamped after the
                    // moment the user chose to hide messages in showHideMessageAlert. A first pass
                    // stamps the current Unix seconds even if the version check below then keeps
                    // the page closed.
                    if (AppProperties.StartupMessageDate == 0 || AppProperties.StartupMessageDate > AppProperties.ShowStartupMessageAfter)
                    {
                        if (AppProperties.StartupMessageDate == 0)
                        {
                            System.TimeSpan time_since = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0);
                            AppProperties.StartupMessageDate = time_since.TotalSeconds;
                        }

                        if (navItem.meta_name != null && navItem.meta_name != "")
                        {
                            // Compares the first three digits once dots are removed. For example,
                            // "2.4.1" becomes 241. A meta value that fails to parse, or has fewer
                            // than three digits such as "2.5", stays at -1, so it never triggers.
                            int appVersion = System.Convert.ToInt32(Tools.getAppVersion().Replace(".", "").Substring(0, 3));
                            string metaVer = navItem.meta_name.Replace(".", "");
                            int metaVerInt = -1;
                            try
                            {
                                metaVerInt = System.Convert.ToInt32(metaVer.Substring(0, 3));
                            } catch(System.Exception) {}

                            if (appVersion < metaVerInt)
                            {
                                SettingsLocal.Default.startUpInfoShown++;
                                nc.TapCommandExecute("webview", navItem.url, title, null, 0, navItem.show_header_footer, navItem.open_new_window, false);
                                ConstantsCommon.showHideStartupMessageDialogue = true;
                            }
                        }
                        else
                        {
                            // With an empty meta value, the page opens as soon as the date gate
                            // passes.
                            SettingsLocal.Default.startUpInfoShown++;
                            ConstantsCommon.showHideStartupMessageDialogue = true;
                            nc.TapCommandExecute("webview", navItem.url, title, null, 0, navItem.show_header_footer, navItem.open_new_window, false);
                        }
                    }
                }
                // INFO_ items carry a condition and a three-digit version, so "INFO_kl_250" splits
                // into "kl" and 250. With an app version of 241, "kl" includes the item because
                // 241 < 250, "gl" needs equality and "gr" needs 241 > 250; any other condition
                // leaves it excluded. The same include decides both the menu entry and the
                // message.
                if (navItem.meta_name.StartsWith("INFO_") && !skip)
                {
                    showStartup = true;
                    try
                    {
                        // If either parse throws, the catch leaves include at its earlier value,
                        // because the reset to false has not run yet, and no message opens.
                        int appVersion = int.Parse(Tools.getAppVersion().Replace(".", "").Substring(0, 3));
                        string[] infoVerArray = navItem.meta_name.Replace("INFO_", "").Split('_');
                        int infoVer = int.Parse(infoVerArray[1]);
                        string ifCon = infoVerArray[0];
                        include = false;
                        switch (ifCon)
                        {
                            case "kl":
                                if (appVersion < infoVer)
                                {
                                    include = true;
                                }
                                break;
                            case "gl":
                                if (appVersion == infoVer)
                                {
                                    include = true;
                                }
                                break;
                            case "gr":
                                if (appVersion > infoVer)
                                {
                                    include = true;
                                }
                                break;
                        }

                        if (include && SettingsLocal.Default.startUpInfoShown < 1)
                        {
                            // Unlike the startup block above, the date is stamped only after the
                            // message has actually opened.
                            if (AppProperties.StartupMessageDate == 0 || AppProperties.StartupMessageDate > AppProperties.ShowStartupMessageAfter)
                            {
                                SettingsLocal.Default.startUpInfoShown++;
                                ConstantsCommon.showHideStartupMessageDialogue = true;
                                nc.TapCommandExecute("webview", navItem.url, title, null, 0, navItem.show_header_footer, navItem.open_new_window, false);

                                if (AppProperties.StartupMessageDate == 0)
                                {
                                    System.TimeSpan time_since = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0);
                                    AppProperties.StartupMessageDate = time_since.TotalSeconds;
                                }
                            }
                        }
                    }
                    catch (System.Exception) { }
                }

                switch (menuType) {
                case (int)MenuType.LIST:
                    
                    // List rows repeat the platform hiding checks. A "show" item is dropped when
                    // its URL is empty or a placeholder, or when it is an http(s) link and
                    // tracking is not allowed for a named or verifying user. A QUAVARO app also
                    // drops it when no password is set.
                    if(include &&
                       navItem.hide_element != 1 &&
                       !(Device.RuntimePlatform == Device.iOS && navItem.hide_ios == 1) &&
                       !(Device.RuntimePlatform == Device.Android && navItem.hide_android == 1) &&
                       !(navItem.meta_name == "show" && (
                           navItem.url == "" ||
                           navItem.url == "https://." ||
                           ((navItem.url.StartsWith("https://") || navItem.url.StartsWith("http://")) &&
                           (!ConstantsCommon.appTrackingAllowed && AppProperties.UserName != "" || 
                            !ConstantsCommon.appTrackingAllowed && AppProperties.UserIsVerification)) ||
                            ConstantsCommon.appType == ConstantsCommon.AppType.QUAVARO && (navItem.url != "https://." && navItem.url != "" && !ConstantsCommon.appTrackingAllowed && AppProperties.UserIsVerification ||
                                AppProperties.UserPassword == "")
                           )
                       )
                       ) {
                        // The row view is made visible only once an item passes, so a list with no
                        // visible items leaves its visibility as the caller set it.
                        navItemScrollView.IsVisible = true;

                        HorizontalNavItem menu = new HorizontalNavItem(title, navItem.url, currentIcon, navItem);
                        navItemContainer.Children.Add(menu);

                        // for changing
                        navItem.hview = menu;

                        if (navItem.hasChildren) {
                            
                            // countSubmenu uses the same two drop conditions as keepSubmenu, so j
                            // runs from 0 to countSubmenu - 1 over kept children; with four kept
                            // children the styles are 1, 2, 2, 3.
                            int countSubmenu = navItem.children.FindAll(c => c.hide_element != 1 && !(c.meta_name == "gdrive_folder" && AppProperties.UserGDriveURL == "")).Count;
                            int j = 0;
                            foreach (NavItemModel submenu in navItem.children) {
                                                                
                                bool keepSubmenu = true;

                                if (submenu.meta_name != "" && submenu.meta_name == "gdrive_folder" && AppProperties.UserGDriveURL != "")
                                {
                                    submenu.url = AppProperties.UserGDriveURL;
                                }
                                if (submenu.meta_name == "gdrive_folder" && AppProperties.UserGDriveURL == "")
                                {
                                    keepSubmenu = false;
                                }

                                // A child's startup page is checked before the keep checks, so a
                                // hidden or dropped child can still open it. This path neither
                                // checks the date gate nor sets the hide-dialogue flag.
                                if(submenu.show_on_startup == 1 && SettingsLocal.Default.startUpInfoShown < 1)
                                {
                                    SettingsLocal.Default.startUpInfoShown++;
                                    nc.TapCommandExecute("webview", submenu.url, submenu.title, null, 0, submenu.show_header_footer, submenu.open_new_window);
                                }
                                if (keepSubmenu && submenu.hide_element != 1)
                                {
                                    
                                    HorizontalNavItem menu2 = new HorizontalNavItem(submenu.title, submenu.url, submenu.icon, submenu);

                                    // The edge style is 1 for the first, 2 for middle and 3 for
                                    // the last submenu, and 0 for a single one. j and countSubmenu
                                    // both count only kept submenus.
                                    int r = 0;

                                    // http://stackoverflow.com/a/31110804
                                    if (countSubmenu > 2)
                                    {
                                        if (j == 0)
                                        {
                                            r = 1;
                                        }
                                        else if (j == countSubmenu - 1)
                                        {
                                            r = 3;
                                        }
                                        else
                                        {
                                            r = 2;
                                        }
                                    }
                                    else if (countSubmenu == 2)
                                    {
                                        if (j == 0)
                                        {
                                            r = 1;
                                        }
                                        else
                                        {
                                            r = 3;
                                        }
                                    }

                                    menu2.setSubmenu(r);

                                    navItemContainer.Children.Add(menu2);

                                    // for changing
                                    submenu.hview = menu2;

                                    // default = false
                                    submenu.hview.IsVisible = false;

                                    // store parent
                                    submenu.parent = navItem;

                                    // j advances only for kept children, which keeps it aligned
                                    // with countSubmenu.
                                    j++;
                                }

                            }

                        }

                    }
                    break;
                case (int)MenuType.DEFAULT:
                case (int)MenuType.ICONS:
                    // Both icon layouts hide the row view and fill navMenuData. Here an item needs
                    // hide_element equal to 0, whereas the list accepts any value other than 1.
                    navItemScrollView.IsVisible = false;
                    navIconView.IsVisible = true;
                    if(include && navItem.hide_element == 0)
                    navMenuData.Add(new MasterAppPageModel.SimpleItem
                    {

                        Title = title,
                        Icon = navItem.icon,
                        Url = navItem.url,
                        ShowHeaderFooter = navItem.show_header_footer,
                        OpenNewWindow = navItem.open_new_window

                        });
                    break;
                    
                }
            }

            // When no startup or INFO_ item remains in the menu, the date is cleared, so a future
            // startup item counts as never shown.
            if (!showStartup)
                AppProperties.StartupMessageDate = 0;

            return false;

        }

        /// <summary>
        /// Slides newMenu in from dir * width while currentMenu slides out to -dir * width; with
        /// dir 1 the new view enters from the right and the old one leaves to the left. A width of
        /// 0 means the screen width in device-independent units: 1080 pixels at density 3 gives
        /// 360.
        /// </summary>
        public static async System.Threading.Tasks.Task switchMenu(View currentMenu, View newMenu, uint animationDuration, int dir, double width = 0)
        {
            DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

            if (width == 0)
            {
                width = mainDisplayInfo.Width / mainDisplayInfo.Density;
            }

            newMenu.TranslationX = dir * width;
            newMenu.IsVisible = true;

            // This animation is not awaited, so the returned task completes when currentMenu's
            // animation does. currentMenu stays visible, only translated off-screen.
            System.Threading.Tasks.Task.Run(async () => {
                newMenu.TranslateTo(0, 0, animationDuration);
            });

            await System.Threading.Tasks.Task.Run(async () => {
                await currentMenu.TranslateTo(-dir * width, 0, animationDuration);
            });

        }

        /// <summary>
        /// A Yes answer stores the current Unix seconds as ShowStartupMessageAfter. From then on,
        /// createMainMenu's date gate rejects messages stamped earlier until their date is reset to
        /// 0.
        /// </summary>
        public async static void showHideMessageAlert(Page page) {
            bool ret = await page.DisplayAlert(Resources.AppResource.Info, Resources.AppResource.Err_hide_message, Resources.AppResource.Yes, Resources.AppResource.No);
            if (ret)
            {
                System.TimeSpan time_since = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0);
                AppProperties.ShowStartupMessageAfter = time_since.TotalSeconds;
            }
        }

    }
}

/*
 * Sets up the Xamarin.Forms application. The constructor registers a Xamvvm factory whose
 * navigation page wraps the cached master page, then keeps that page and its page model for the
 * lifecycle hooks. On start and resume it flags the menu for reload, warns when there is no
 * connectivity and sends a setMenuIcons message. Start also launches App Center analytics and
 * crash reporting and forwards a stored push model.
 */
using Xamarin.Forms;
using Xamarin.Essentials;
using MasterApp.Resources;
using Plugin.Multilingual;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms.Xaml;
using Xamvvm;

namespace MasterApp
{
    public partial class App : Application
    {
        /// <summary>
        /// Cached master page, used as the host for connectivity alerts.
        /// </summary>
        ContentPage page;
        MasterAppPageModel pageModel;
        static bool appStarted = false;

        static MessagingModel pushModel;

        public App()
        {
            InitializeComponent();

            DLToolkit.Forms.Controls.FlowListView.Init();
            AppResource.Culture = CrossMultilingual.Current.DeviceCultureInfo;

            //Xamvvm Setup
            var factory = new XamvvmFormsFactory(this, 6, true);

            // The null variable only gives GetPageFromCache its type, so the navigation page's
            // root is the cached MasterAppPageModel page.
            factory.RegisterNavigationPage<MainNavigationPageModel>(() => {
                MasterAppPageModel mp = null;
                return this.GetPageFromCache(mp);
            });


            XamvvmCore.SetCurrentFactory(factory);



            // The cache lookups here go through the factory set as current just above.
            MainPage = this.GetPageFromCache<MainNavigationPageModel>() as Page;

            var masterPage = this.GetPageFromCache<MasterAppPageModel>();
            page = masterPage as ContentPage;
            pageModel = masterPage.GetPageModel(); //so kann man permanent auf das pramenter zugreifen



            // Init runs once at construction, while OnResume calls ReloadData instead.
            pageModel.Init();

            NavigationPage.SetHasNavigationBar(this, false);
        }


        protected override void OnStart()
        {
            SettingsLocal.Default.reloadMenu = true;


            if (!Network.hasConnectivity())
            {
                page.DisplayAlert("Netzwerk", "Es besteht keine Internetverbindung. Um alle Funktionen der Quavanex App nutzen zu können ist eine Verbindung zum Internet zwingend erforderlich.", "OK");
            }
            // Analytics and Crashes are the App Center services started.
            AppCenter.Start("ios={your-ios-app-secret};android={your-android-app-secret}", typeof(Analytics), typeof(Crashes));
            MessagingCenter.Send("setMenuIcons", "setMenuIcons");

            // Forwarded only when a push model exists and its first extra object is set.
            if (pushModel != null && pushModel.extraObjects[0] != null)
            {
                handlePushOpened();
            }
            appStarted = true;
        }




        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
            SettingsLocal.Default.reloadMenu = true;
            pageModel.ReloadData();
            if (!Network.hasConnectivity())
            {
                page.DisplayAlert("Netzwerk", "Es besteht keine Internetverbindung. Um alle Funktionen der Quavanex App nutzen zu können ist eine Verbindung zum Internet zwingend erforderlich.", "OK");
            }

            MessagingCenter.Send("setMenuIcons", "setMenuIcons");
        }

        /// <summary>
        /// Sends the static push model to subscribers of PushReceived.
        /// </summary>
        private static void handlePushOpened()
        {
            MessagingCenter.Send(new object(), "PushReceived", pushModel);
        }
    }
}

/*
 * Shows privacy content in a web view next to a switch that records whether the privacy terms are
 * accepted. The constructor starts fetching the privacy text when the network is reachable. It
 * then sets the switch from the stored acceptance and only after that enables the toggle handler.
 * Turning the switch off clears the stored user data and login token, flags the menu for reload,
 * sends a "logindone" message and navigates to logout. Turning it on navigates to settings.
 */
using System;
using ZXing;
using ZXing.Common;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MasterApp.@static.Models;
using Plugin.Connectivity;
using FFImageLoading.Forms;
using Plugin.Share;
using Plugin.Multilingual;
using MasterApp.Resources;

namespace MasterApp.Pages.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyView : ContentView
    {
        private string privacyText = "";
        /// <summary>
        /// Stays false until the constructor has set the switch, so that setting IsToggled in code
        /// does not run the accept or logout logic.
        /// </summary>
        private bool hearToggle = false;

        public PrivacyView()
        {
            InitializeComponent();
            ReloadData();
            
            Privacy_Switch.IsToggled = AppProperties.PrivacyAccepted;
            hearToggle = true;
        }

        public void setURL(String url)
        {
            webview.Source = url;
        }

        public async void ReloadData()
        {
            if (Network.hasConnectivity())
            {
                RestService restService = new RestService();

                privacyText = await restService.GetPrivacyXP();
            }
        }

        private void Privacy_Switch_Toggled(object sender, ToggledEventArgs e)
        {
            if (hearToggle)
            {
                AppProperties.PrivacyAccepted = Privacy_Switch.IsToggled;

                if (!Privacy_Switch.IsToggled)
                {
                    resetUserData();
                    SettingsLocal.Default.reloadMenu = true;
                    MessagingCenter.Send<string>("logindone", "logindone");
                    SettingsLocal.Default.NavigationControl.TapCommandExecute("logout");
                }
                else
                {
                    SettingsLocal.Default.NavigationControl.TapCommandExecute("settings");
                }
            }
        }

        private void resetUserData()
        {
            AppProperties.UserName = "";
            AppProperties.UserPassword = "";
            AppProperties.UserID = "";
            AppProperties.UserEmail = "";

            AppProperties.MainMenuName = Constants.WP_Menu_Name;

            AppProperties.LoginToken = "";
            // The shared request header takes the now-empty token, so it no longer holds the
            // previous login token.
            ConstantsCommon.headers["XD-LOGIN-TOKEN"] = AppProperties.LoginToken;
        }
    }
}

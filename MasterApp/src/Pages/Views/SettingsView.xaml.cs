/*
 * Drives the settings panel, which shows the stored login fields, runs a login when Save is
 * pressed and toggles the API dev mode. Init fills the fields from AppProperties, hooks up the
 * handlers and calls setLayout, which shows the admin area only when AppProperties.UserIsAdmin is
 * set. saveData stores the entered credentials, awaits RestService.userLoginXP and then either
 * opens the login target or clears the user data and shows an error. Other listeners learn of
 * changes through the "logindone" and "apimodechanged" MessagingCenter messages.
 */
using System;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using Xamarin.Forms.Xaml;
using System.Net.Http;

namespace MasterApp.Pages.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentView
    {
        public SettingsView()
        {
            InitializeComponent();
            Init();
        }
        public void Init()
        {
            Info_Alert.IsVisible = false;

            
            // Removing the handler before adding it keeps saveData attached only once, even if
            // Init runs again, so one click never starts two logins.
            SaveButton.Clicked -= saveData;
            SaveButton.Clicked += saveData;

            Username.Text = AppProperties.UserName;
            Password.Text = AppProperties.UserPassword;


            if (Constants.useLogin == false)
            {
                LoginContainer.IsVisible = false;
            }

            API_Switch.IsToggled = AppProperties.APIModeDev;



            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {
                SettingsLocal.Default.NavigationControl.TapCommandExecute("forgot_password");
            };
            Forgot_Password.GestureRecognizers.Add(tapGestureRecognizer);

            setLayout();

            DebugOut.Text = AppProperties.DebugMessage;
        }

        public void setLayout()
        {
            Admin_Area.IsVisible = false;
            if (AppProperties.UserIsAdmin){
                Admin_Area.IsVisible = true;
            }
        }
        /// <summary>
        /// The entered credentials are written to AppProperties before the login call; they stay
        /// there on success and are wiped by resetUserData on failure.
        /// </summary>
        public async void saveData(object sender, EventArgs e)
        {
            string pUsername = Username.Text;
            string pPassword = Password.Text;

            AppProperties.UserName = pUsername;
            AppProperties.UserPassword = pPassword;

            RestService rest = new RestService();
            var loginResult = await rest.userLoginXP();
            if (loginResult)
            {
                SettingsLocal.Default.reloadMenu = true;
                SettingsLocal.Default.NavigationControl.TapCommandExecute("login");

                setLayout();
                ConstantsCommon.firstAndroidWebViewLoad = true;
                ConstantsCommon.afterLogin = true;
            }
            else
            {
                resetUserData();
                var defaultMessage = "Die Daten waren nicht korrekt.";
                // A non-empty error text from ConstantsCommon replaces the default message.
                if(ConstantsCommon.errorMessageLogin != "")
                {
                    defaultMessage = ConstantsCommon.errorMessageLogin;
                }
                showInfo(defaultMessage, true);
            }
            // reloadMenu and "logindone" are sent after every attempt, failed or not, so receivers
            // cannot tell the outcome from the message alone.
            SettingsLocal.Default.reloadMenu = true;
            Xamarin.Forms.MessagingCenter.Send<string>("logindone", "logindone");
        }
        /// <summary>
        /// With no arguments this sets the logout text but leaves the alert hidden, because show
        /// defaults to false.
        /// </summary>
        public void showInfo(string text = "Sie wurden erfolgreich ausgeloggt", bool show = false)
        {
            Info_Alert.IsVisible = show;
            Info_Alert.Text = text;
            Info_Alert.TextColor = Color.FromHex("#9C1414");
        }

        public void resetUserData()
        {
            AppProperties.UserName = "";
            AppProperties.UserPassword = "";
            AppProperties.UserID = "";
            AppProperties.UserEmail = "";
            AppProperties.MainMenuName = Constants.WP_Menu_Name;
            AppProperties.LoginToken = "";
            // The token in the shared request headers is set to the cleared token as well.
            ConstantsCommon.headers["XD-LOGIN-TOKEN"] = AppProperties.LoginToken;
        }

        public void showAdminArea(bool show)
        {
            Admin_Area.IsVisible = show;
        }

        private void API_Switch_Toggled(object sender, ToggledEventArgs e)
        {                                             
           // The new state is read from the sender, cast to a Switch.
           AppProperties.APIModeDev = ((Xamarin.Forms.Switch)sender).IsToggled;
            Xamarin.Forms.MessagingCenter.Send<string>("apimodechanged", "apimodechanged");
        }
    }
}

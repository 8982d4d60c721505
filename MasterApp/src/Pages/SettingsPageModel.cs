/*
 * View model for a settings page where the user enters a username and password, tries a login
 * through a REST call, or logs out. Init must run once the page is current: it takes the named
 * controls from that page, fills the bindable label texts from resources, loads the saved
 * credentials into the entries and attaches the two click handlers. Both handlers set
 * SettingsLocal.Default.reloadMenu and send a "logindone" message after their alert, so listeners
 * can rebuild the menu. The bindable properties keep their values through the base
 * GetField/SetField helpers.
 */
using System;
using Xamarin.Forms;
using Xamvvm;
using MasterApp.Pages;
using MasterApp.Resources;
 

namespace MasterApp.Pages
{
    public class SettingsPageModel : BasePageModel
    {
        /// <summary>
        /// Shared navigation control; its TapCommandExecute is what TapCommand runs.
        /// </summary>
        NavigationControl nc;
        Button SaveButton;
        Button LogoutButton;
        ContentPage page;
        Entry UserName;
        Entry UserPassword;
        StackLayout LoginContainer;
        public SettingsPageModel()
        {
            nc = SettingsLocal.Default.NavigationControl;
            this.TapCommand = new BaseCommand(nc.TapCommandExecute);
        }
 
        public void Init(string title)
        {
            // The cast throws if the current page is not a ContentPage, and every FindByName below
            // depends on this page.
            page = (ContentPage)this.GetCurrentPage(); 
            PageTitle = title;
            Text1 = AppResource.settings_text;
            Text2 = "";

            Name = AppResource.Username;
            Password = AppResource.Password;
            Save = AppResource.save;

            Logout = AppResource.logout;

            SaveButton = page.FindByName<Button>("SaveButton");
            // Removing the handler before adding it means calling Init again on the same page
            // still leaves one subscription, so one click saves only once.
            SaveButton.Clicked -= saveData;
            SaveButton.Clicked += saveData;

            LogoutButton = page.FindByName<Button>("LogoutButton");
            LogoutButton.Clicked -= logoutUser;
            LogoutButton.Clicked += logoutUser;
            
            UserName = page.FindByName<Entry>("Username");
            UserPassword = page.FindByName<Entry>("Password");
            UserName.Text = AppProperties.UserName;
            UserPassword.Text = AppProperties.UserPassword;
 
            // The container stays visible only if it was already visible and Constants.useLogin is
            // true, so once it is hidden, a later Init does not show it again.
            LoginContainer = page.FindByName<StackLayout>("LoginContainer");

            //hide if login is not used
            LoginContainer.IsVisible = LoginContainer.IsVisible && Constants.useLogin;
        }

        public async void saveData(object sender, EventArgs e)
        {
            String UserName_str = UserName.Text;
            String UserPassword_str = UserPassword.Text;

            // The credentials are stored in AppProperties before the login call, which is given no
            // arguments.
            AppProperties.UserName = UserName_str;
            AppProperties.UserPassword = UserPassword_str;
            
            RestService restService = new RestService();
            var loginResult = await restService.userLoginXP();
            if(loginResult)
            {
                await page.DisplayAlert("Login", Resources.AppResource.login_success, "OK");
                SettingsLocal.Default.reloadMenu = true;
            }
            else
            {
                // On failure the stored user data is cleared, but the entries still show what was
                // typed.
                resetUserData();

                await page.DisplayAlert("Login", Resources.AppResource.login_failed, "OK");
            } 
            
            // This runs on both paths after the alert is closed, so the message goes out only
            // after the user dismisses the alert.
            SettingsLocal.Default.reloadMenu = true;
            MessagingCenter.Send<string>("logindone", "logindone");
        }
         
        public async void logoutUser(object sender, EventArgs e)
        {
            // Clears the visible entries as well as the stored values, unlike the failed-login
            // path.
            UserName.Text = "";
            UserPassword.Text = "";

            resetUserData(); 
            SettingsLocal.Default.reloadMenu = true;
            await page.DisplayAlert("Logout", Resources.AppResource.Logout_complete, "OK");
            MessagingCenter.Send<string>("logindone", "logindone");
             
        }

        void resetUserData()
        {
            AppProperties.UserName = "";
            AppProperties.UserPassword = "";
            AppProperties.UserID = "";
            AppProperties.UserEmail = "";
            // The menu name falls back to Constants.WP_Menu_Name, while the other fields become
            // empty.
            AppProperties.MainMenuName = Constants.WP_Menu_Name; 
        }

        #region BINDABLE METHODS AND PROPERTIES  

        //bindable
        public System.Windows.Input.ICommand TapCommand
        {
            // Each bindable property below delegates storage to the base helpers, which keys the
            // value by property.
            get { return this.GetField<System.Windows.Input.ICommand>(); }
            set { this.SetField<System.Windows.Input.ICommand>(value); }
        }
        //bindable
        public string PageTitle
        {
            get { return this.GetField<string>(); }
            set { this.SetField<string>(value); }
        }
        //bindable
        public string Text1
        {
            get { return this.GetField<string>(); }
            set { this.SetField<string>(value); }
        }
        //bindable
        public string Text2
        {
            get { return this.GetField<string>(); }
            set { this.SetField<string>(value); }
        }
        //bindable
        public string Name
        {
            get { return this.GetField<string>(); }
            set { this.SetField<string>(value); }
        }
        //bindable
        public string Password
        {
            get { return this.GetField<string>(); }
            set { this.SetField<string>(value); }
        }
        //bindable
        public string Save
        {
            get { return this.GetField<string>(); }
            set { this.SetField<string>(value); }
        }

        //bindable
        public string Logout
        {
            get { return this.GetField<string>(); }
            set { this.SetField<string>(value); }
        }

         
        #endregion
    }
}

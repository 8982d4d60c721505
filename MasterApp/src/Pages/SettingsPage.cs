/*
 * Sets up a XAML page with its navigation bar hidden and a label showing the app version.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamvvm;

namespace MasterApp.Pages
{
    public partial class SettingsPage : ContentPage, IBasePage<SettingsPageModel>
    {
        public SettingsPage()
        {
            // Must run first, since it creates the XAML-named VersionString used below.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            VersionString.Text = "Version " + Tools.getAppVersion();
        }
    }
}

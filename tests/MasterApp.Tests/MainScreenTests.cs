using System.Linq;
using MasterApp.Pages.Views;
using Xamarin.Forms;
using Xunit;
using static MasterApp.Tests.AppHost;

namespace MasterApp.Tests
{
    public class MainScreenTests
    {
        [Fact]
        public void StartWithoutConsentShowsPrivacyScreen()
        {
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
            Assert.Equal(7, app.MenuTitles().Length);
        }

        [Fact]
        public void StartWithoutTokenShowsLogin()
        {
            var app = Start();
            Assert.True(app.Visible("Settings"));
            Assert.False(app.Visible("Privacy"));
        }
    }
}

/*
 * Shows one navigation entry as a text label and an image, and keeps the NavItemModel it was built
 * from. Tapping the image sends the item's URL, title and header and window flags to the shared
 * NavigationControl as a "webview" tap. That control then shows the URL in the home page's web
 * view.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MasterApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavItemView : ContentView
    {
        NavItemModel navItem;
        public NavItemView()
        {
            InitializeComponent();
        }

        public NavItemView(string text, string url, string callback, NavItemModel ni)
        {
            InitializeComponent();
            // The try covers the gesture setup as well, so if an earlier assignment throws, the
            // image gets no tap recognizer and taps do nothing.
            try
            {
                TextLabel.Text = text;
                image.Source = url;
                navItem = ni;

                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) => {
                    // handle the tap
                    OnTapGestureRecognizerTapped(s,e);
                };
                // Only the image is tappable; the label has no recognizer.
                image.GestureRecognizers.Add(tapGestureRecognizer);
            }
            catch (Exception ex)
            {

            }
        }

        void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {

            // This call matches the eight-argument overload, so install is 0 and checkTracking is
            // true. If the parameterless constructor was used, navItem is null and this line
            // throws.
            SettingsLocal.Default.NavigationControl.TapCommandExecute("webview", navItem.url, navItem.title, null, 0, navItem.show_header_footer, navItem.open_new_window, true);
        }
    }
}

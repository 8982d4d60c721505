using Xamarin.Forms;

namespace MasterApp
{
    /// <summary>
    /// The pages' own bottom bar in place of the hidden platform bar: a home button bound to the page
    /// model's TapCommand.
    /// </summary>
    public class NavigationBarView : ContentView
    {
        public NavigationBarView()
        {
            var home = new Button { Text = "Home", CommandParameter = "home" };
            home.SetBinding(Button.CommandProperty, "TapCommand");
            Content = home;
        }
    }
}

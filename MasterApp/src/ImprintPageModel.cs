/*
 * Holds the view model for a page that shows a title label and a navigation bar. Its constructor
 * takes the shared NavigationControl from SettingsLocal.Default and binds that control's tap
 * handler to TapCommand. Init must run after the page exists, because it looks up the named views
 * on that page.
 */
using Xamarin.Forms;
using Xamvvm;
using Plugin.Settings;
using System.Windows.Input;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MasterApp;
using Plugin.Connectivity;

namespace MasterApp
{
    public class ImprintPageModel : BasePageModel
    {
        private NavigationControl nc;
        public ImprintPageModel()
        {
            nc = SettingsLocal.Default.NavigationControl;
            // The command passes its parameter to TapCommandExecute, which routes the tap by the
            // parameter's string value.
            TapCommand = new BaseCommand(nc.TapCommandExecute);
        }

        ContentPage page;
        NavigationBarView navBar;

        public void Init(string title)
        {
            // GetCurrentPage is cast to ContentPage, so Init must be called while a ContentPage is
            // the current page.
            page = (ContentPage)this.GetCurrentPage();
            Label label = page.FindByName<Label>("title");
            navBar = page.FindByName<NavigationBarView>("navBar");


            // If no view is named "title", label is null and this line throws.
            label.Text = title;
        }

        public ICommand TapCommand
        {
            get { return GetField<ICommand>(); }
            set { SetField<ICommand>(value); }
        }
    }


}

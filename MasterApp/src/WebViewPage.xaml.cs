/*
 * Web view page bound to WebViewPageModel, shown without a navigation bar.
 */
using Xamarin.Forms;
using Xamvvm;

namespace MasterApp
{
  public partial class WebViewPage : ContentPage, IBasePage<WebViewPageModel> 
  {

    public WebViewPage()
    {
      InitializeComponent();
 		  NavigationPage.SetHasNavigationBar(this, false);
    }

  }
}

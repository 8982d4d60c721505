/*
 * Builds the imprint page from its XAML, then hides the navigation bar.
 */
using Xamarin.Forms;
using Xamvvm;

namespace MasterApp
{
	public partial class ImprintPage : ContentPage, IBasePage<ImprintPageModel>
	{
		public ImprintPage()
		{
			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);

		}

		
	}
}

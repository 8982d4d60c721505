/*
 * Code-behind for a Xamarin.Forms page tied to MasterAppPageModel via Xamvvm; the constructor
 * loads the XAML, hides the navigation bar and clears the main layout's margin on iOS.
 */
using System;
using Xamarin.Forms;
using Xamvvm;

namespace MasterApp
{
	public partial class MasterAppPage : ContentPage, IBasePage<MasterAppPageModel>
	{
		private StackLayout stackLayout;

		public MasterAppPage()
		{
			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);
			// MainContent is set by InitializeComponent, so this must come after that call.
			this.stackLayout = MainContent;

			if (Device.OS == TargetPlatform.iOS)
			{
				stackLayout.Margin = new Thickness(0, 0, 0, 0);
			}

			try
			{
				Image img = this.FindByName<Image>("myimage");
			}
			catch (System.Exception e)
			{ }

		}
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
	}


}

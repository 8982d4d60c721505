/*
 * Drives an embedded web view and its back button and loading spinner. Init looks up the page's
 * WebView, buttons and spinner once, then loads a URL with added parameters. Navigation events,
 * whether from the control or from "webview" messages keyed by a sender string, toggle the spinner
 * and set the back button from a shared canGoBack string. Except on iOS, links to PDF files are
 * cancelled and reopened through the Google Drive viewer. Init must run before any message or
 * button handler, because those handlers use the controls it looks up.
 */
using System;
using System.IO;
using System.Windows.Input;
using Xamarin.Forms;
using Xamvvm;

namespace MasterApp
{
	public class WebViewPageModel : BasePageModel
	{

		private NavigationControl nc;


		private WebView webView;
		private Button backButton, forwardButton;

		private ActivityIndicator activity;

		private bool secondNavigation;

		/// <summary>
		/// The same prefix is used to build viewer URLs and to recognise them in Navigating, so a
		/// viewer URL that ends in .pdf is not redirected a second time.
		/// </summary>
		private string googleString = @"https://drive.google.com/viewerng/viewer?embedded=true&url=";

		private string actualURL = "";
		/// <summary>
		/// Holds the flag text from the last canGoBack or stop_loading message; Navigated shows the
		/// back button only when it is exactly "true".
		/// </summary>
		private string actualCanGoBack = "";
	

		public WebViewPageModel()
		{

			nc = SettingsLocal.Default.NavigationControl;
			TapCommand = new BaseCommand(nc.TapCommandExecute);

			// model[0] carries the can-go-back flag, and for stop_loading model[1] carries the URL
			// that was loaded.
			MessagingCenter.Subscribe<String, String[]>(this, "webview", (sender, model) => {
				switch(sender) {
					case "canGoBack": {
						actualCanGoBack = model[0];
						if(model[0] == "true") {
							backButton.IsVisible = true;
						} else {
							backButton.IsVisible = false;
						}


					break;
				}
					case "start_loading": {
						Navigating(null,null);
						break;
				}
					case "stop_loading": {
						// Builds navigated arguments from the message so that the same Navigated
						// handler updates the button and the spinner.
						WebNavigatedEventArgs args = new WebNavigatedEventArgs(default(WebNavigationEvent), null, model[1], default(WebNavigationResult));
						actualCanGoBack = model[0];
						Navigated(null,args);
						break;
				}
					case "goBack": {
						if(webView.CanGoBack) {
							webView.GoBack();
						}
						break;
				}
			}
			});

		}


		public void Init(string url, string title,int showHeaderFooter = 0)
		{

			ContentPage page = (ContentPage)Xamvvm.PageModelExtensions.GetCurrentPage(this);

			// Controls are looked up and handlers attached only on the first call, so repeated
			// Init calls don't subscribe twice.
			if (webView == null)
			{
				webView = page.FindByName<WebView>("webview");

				webView.Navigating += (sender, e) => Navigating(sender, e);
				webView.Navigated += (sender, e) => Navigated(sender, e);
				backButton = page.FindByName<Button>("backButton");
				if (backButton != null)
				{
					backButton.Clicked += Back;
				}
				forwardButton = page.FindByName<Button>("forwardButton");
				if (forwardButton != null)
				{
					forwardButton.IsEnabled = false;
					forwardButton.Clicked += Forward;
				}
			}
		
			webView.Source = "gears.gif";

			bool showHeader = true;
			if(showHeaderFooter == 1) {
				showHeader = false;
			}


			// A showHeaderFooter value of 1 passes showHeader as false; any other value keeps the
			// header.
			url = WebService.addURLParameters(url,false,showHeader,false);

			webView.Source = url;
			PageTitle = title;
			activity = page.FindByName<ActivityIndicator>("activity");
			activity.IsVisible = true;
			activity.IsRunning = true;
			backButton.IsVisible = false;
			secondNavigation = false;
		}

		public void openPDFWithGoogle(String url)
		{

			url = googleString + System.Net.WebUtility.UrlEncode(url);

			webView.Source = url;
		}

		public void Back(object sender, EventArgs e)
		{
			MessagingCenter.Send<String>("go_back", "webview");
			try
			{
				webView.GoBack();
			}
			catch (Exception)
			{
			}

		}

		public void Forward(object sender, EventArgs e)
		{
			MessagingCenter.Send<String>("go_forward", "webview");
		}


		public void Reload()
		{

			webView.Source = (webView.Source as UrlWebViewSource).Url;

		}

		public void Navigated(object sender, WebNavigatedEventArgs e)
		{
			if (secondNavigation)
			{
				backButton.IsVisible = true;
			}

			// This check runs last, so the canGoBack string alone decides whether the back button
			// is visible.
			if(actualCanGoBack == "true") {
				backButton.IsVisible = true;
			} else {
				backButton.IsVisible = false;
			}

			activity.IsRunning = false;
			activity.IsVisible = false;
			secondNavigation = true;
		}

		public void Navigating(object sender, WebNavigatingEventArgs e)
		{
			if(e != null) {
				actualURL = e.Url;
				// A file name such as doc.pdf is redirected unless the URL already starts with the
				// viewer prefix or the app runs on iOS.
				if (Path.GetFileName(e.Url).ToLower().EndsWith(".pdf",System.StringComparison.CurrentCulture) == true && e.Url.StartsWith(googleString,System.StringComparison.CurrentCulture) == false && Device.RuntimePlatform != Device.iOS)
				{
					e.Cancel = true;

					openPDFWithGoogle(e.Url);
				}
			}
			activity.IsVisible = true;
			activity.IsRunning = true;
		}

		public ICommand TapCommand
		{
			get
			{
				return this.GetField<ICommand>();
			}
			set
			{
				this.SetField<ICommand>(value);
			}
		}

		public string PageTitle
		{
			get
			{
				return this.GetField<string>();
			}
			set
			{
				this.SetField<string>(value);
			}
		}
	}
}

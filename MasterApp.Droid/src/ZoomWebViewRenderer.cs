using Android.Content;
using MasterApp;
using MasterApp.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ZoomWebViewWK), typeof(ZoomWebViewRenderer))]
namespace MasterApp.Droid
{
    /// <summary>
    /// Hands the Android web view a CustomWebViewClient, which decides how followed links load.
    /// </summary>
    public class ZoomWebViewRenderer : WebViewRenderer
    {
        public ZoomWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            Control.SetWebViewClient(new CustomWebViewClient());
        }
    }
}

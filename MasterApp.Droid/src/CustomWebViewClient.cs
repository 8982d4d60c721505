/*
 * Intercepts every navigation in an Android WebView and chooses whether and how to reload it,
 * steered by shared static flags in ConstantsCommon and Constants. Until a login token exists,
 * each load is replayed with headers; later ones are announced through MessagingCenter, reloaded
 * while navigation is open, or sent to a PDF viewer.
 */
using System;
using Android.App;
using Android.Net;
using Android.Webkit;
using Xamarin.Forms;
using WebView = Android.Webkit.WebView;
namespace MasterApp.Droid
{
    public class CustomWebViewClient : WebViewClient
    {
        /// <summary>
        /// Last URL handled, so the reload at 41 skips a repeat of the same address.
        /// </summary>
        string oldURL = "";
         public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            var uri = request.Url;
            // The login token goes only to the app's own site, never to other hosts.
            var headers = string.Equals(uri.Host, new System.Uri(Constants.baseWebURL).Host, StringComparison.OrdinalIgnoreCase) ? ConstantsCommon.headers : new System.Collections.Generic.Dictionary<string, string>();
            ConstantsCommon.lastURLs.Add(uri.ToString());
            // Returns before the navigating message is sent, so early loads are never announced.
            if (ConstantsCommon.firstAndroidWebViewLoad)
            {
                if ((ConstantsCommon.headers.ContainsKey("XD-LOGIN-TOKEN")) && (ConstantsCommon.headers["XD-LOGIN-TOKEN"] != ""))
                {
                    ConstantsCommon.firstAndroidWebViewLoad = false;
                }
                view.LoadUrl(uri.ToString(), headers);
                oldURL = uri.ToString();
                return true;
            }
            if (ConstantsCommon.afterLogin)
            {
                ConstantsCommon.afterLogin = false;
            }
            MessagingCenter.Send<string, string[]>("navigating", "webview", new string[]{ uri.ToString()});
            // Such a URL is recorded but never loaded.
            if (uri.ToString().EndsWith("?cancel_load=true"))
            {
                oldURL = uri.ToString();
                return true;
            }
            if ((Constants.navigationOpened) && (uri.ToString() != oldURL)&&!uri.ToString().EndsWith("xd_app/game"))
            {
                view.LoadUrl(uri.ToString(), headers);
            }
            oldURL = uri.ToString();
            
            if (uri.ToString().EndsWith(".pdf"))
            {
                // Encoding keeps the PDF URL's own '?' and '&' from splitting the viewer's query.
                view.LoadUrl("https://drive.google.com/viewerng/viewer?embedded=true&url=" + System.Net.WebUtility.UrlEncode(uri.ToString()));
            }
            // Returning true means the WebView never performs the original load itself.
            return true;
        }
    }
}

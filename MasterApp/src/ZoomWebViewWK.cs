/*
 * A Xamarin.Forms WebView whose loadRequest passes a URL on iOS through MessagingCenter and sets
 * Source directly on other platforms.
 */
using System;
using Xamarin.Essentials;
using Uri = System.Uri;

namespace MasterApp
{
    public class ZoomWebViewWK : Xamarin.Forms.WebView
    {
        public ZoomWebViewWK() : base()
        {
            
        }
        
        internal void OnNavigating(Uri uri)
        {
        }

        public void loadRequest(string url)
        {
            if(Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                // The url string is the sender and "webview" is the message, so only subscribers
                // registered with a string sender type and that message receive it.
                Xamarin.Forms.MessagingCenter.Send(url, "webview");
            }
            else
            {
                Source = url;

            }
        }

    }
    
}

/*
 * A WebView subclass that adds a bindable string Uri property. The property defaults to null and
 * binds one-way by default. Its setter stores the value through UriProperty and then raises a
 * change notification for Uri.
 */
using System;

using Xamarin.Forms;

namespace MasterApp
{
    public class PDFWebView : WebView
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(
            propertyName: "Uri",
            returnType: typeof(string),
            declaringType: typeof(PDFWebView),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay);

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); OnPropertyChanged("Uri"); }
        }
    }
}

// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android), a host that is not
// rebuilt: Forms.Init sets the platform services, LoadApplication enables the pages, creates the
// renderers that the head exports, answers alerts by printing them and starts the app.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        static bool renderersRegistered;

        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new PhoneDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            if (!renderersRegistered)
                Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            renderersRegistered = true;
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// Always an empty dictionary, so Device.Styles keys find nothing here; Xamarin.Forms
            /// on Android fills the system resources with its built-in styles.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// A phone screen of 1080 x 1920 pixels at a scale of 3.
        /// </summary>
        class PhoneDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// Fixed sizes: layouts always see a 360 x 640 screen, whereas Xamarin.Forms on Android
            /// reads the real display's metrics.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// Always light, whereas Xamarin.Forms on Android follows the system's night mode
            /// setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);

            public Ticker CreateTicker() => new LooperTicker();

            public System.Reflection.Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStore();

            /// <summary>
            /// Only prints the address; Xamarin.Forms on Android starts an activity to view the
            /// URI.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine("[browser] " + uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Looper.MainLooper.Post(() =>
                {
                    if (!callback())
                        timer.Dispose();
                }), null, interval, interval);
            }

            public void QuitApplication() => Environment.Exit(0);

            /// <summary>
            /// Always a zero size; Xamarin.Forms on Android measures the element's native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        }

        /// <summary>
        /// The app's own store, a folder in its local folder.
        /// </summary>
        class AppStore : IIsolatedStorageFile
        {
            readonly string root = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "store")).FullName;

            string Full(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        /// <summary>
        /// Sends the animation signals on the main thread about sixty times a second while enabled.
        /// </summary>
        class LooperTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer() => timer = new Timer(_ => Looper.MainLooper.Post(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        void SetElement(VisualElement element);
    }

    public static class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        public static IVisualElementRenderer GetRenderer(VisualElement element) => renderers.TryGetValue(element, out var renderer) ? renderer : null;

        internal static void SetRenderer(VisualElement element, IVisualElementRenderer renderer) => renderers.Add(element, renderer);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        static readonly object alertPrinter = new object();

        static FormsAppCompatActivity()
        {
            // Each alert is printed and answered with its cancel button, the only one where there is one.
            MessagingCenter.Subscribe<Page, AlertArguments>(alertPrinter, Page.AlertSignalName, (page, args) =>
            {
                // Every alert resolves false at once, whereas Xamarin.Forms on Android shows a
                // dialog and waits for the button the user presses.
                Console.WriteLine("[alert] " + args.Title + ": " + args.Message + " [" + args.Cancel + "]");
                args.SetResult(false);
            });
        }

        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            Attach(application);
            application.DescendantAdded += (sender, e) => Attach(e.Element);
            application.MainPage.SendAppearing();
            application.SendStart();
        }

        /// <summary>
        /// Enables a page for the platform, creates the exported renderer of an element that has one, and
        /// goes on through the element's children.
        /// </summary>
        void Attach(Element element)
        {
            if (element is Page page)
                page.IsPlatformEnabled = true;
            if (element is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) => e.Page.SendAppearing();
                navigation.Popped += (sender, e) => e.Page.SendDisappearing();
            }
            var rendererType = Registrar.Registered.GetHandlerTypeForObject(element);
            if (element is VisualElement visual && rendererType != null && Platform.GetRenderer(visual) == null)
            {
                var renderer = (IVisualElementRenderer)Activator.CreateInstance(rendererType, this);
                Platform.SetRenderer(visual, renderer);
                renderer.SetElement(visual);
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Attach(child);
        }
    }

    /// <summary>
    /// Shows a Xamarin.Forms WebView in an Android WebView: loads its Source and goes back on its request.
    /// </summary>
    public class WebViewRenderer : IVisualElementRenderer
    {
        readonly Context context;

        public WebViewRenderer(Context context)
        {
            this.context = context;
        }

        public global::Android.Webkit.WebView Control { get; private set; }

        public WebView Element { get; private set; }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (WebView)element;
            OnElementChanged(new ElementChangedEventArgs<WebView>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            if (Control == null)
                Control = new global::Android.Webkit.WebView(context);
            if (e.NewElement != null)
            {
                e.NewElement.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == WebView.SourceProperty.PropertyName)
                        Load();
                };
                e.NewElement.GoBackRequested += (sender, args) => Control.GoBack();
                Load();
            }
        }

        void Load()
        {
            // Only URL sources load here; Xamarin.Forms' renderer also shows HTML sources and
            // raises the Navigating and Navigated events.
            if (Element.Source is UrlWebViewSource source && source.Url != null)
                Control.LoadUrl(source.Url);
        }
    }
}

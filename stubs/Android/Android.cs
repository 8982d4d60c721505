// Stand-in for the parts of Android (Mono.Android) that the head and its host use. Android is a host
// program and is not rebuilt: the main thread's loop, the activity's create step, and a web view that
// prints and keeps every load instead of showing the page.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Android.OS
{
    public sealed class Bundle
    {
    }

    /// <summary>
    /// The main thread's message loop; its synchronization context brings awaits back to it.
    /// </summary>
    public sealed class Looper
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        Thread thread;

        public static Looper MainLooper { get; private set; }

        /// <summary>
        /// What ended an action with an exception, printed as Android prints a crash.
        /// </summary>
        public List<Exception> Crashes { get; } = new List<Exception>();

        public bool IsCurrentThread => Thread.CurrentThread == thread;

        public static void PrepareMainLooper()
        {
            MainLooper = new Looper { thread = Thread.CurrentThread };
            SynchronizationContext.SetSynchronizationContext(new LooperContext(MainLooper));
        }

        public static void Loop()
        {
            foreach (var action in MainLooper.queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("FATAL EXCEPTION: main\n" + e);
                    MainLooper.Crashes.Add(e);
                }
            }
        }

        public void Post(Action action)
        {
            queue.Add(action);
        }

        class LooperContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperContext(Looper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    looper.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;

    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// The host's create step, run when it starts the activity.
        /// </summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
    }
}

namespace Android.Net
{
    public sealed class Uri
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Host => System.Uri.TryCreate(text, System.UriKind.Absolute, out var uri) ? uri.Host : null;

        public override string ToString() => text;
    }
}

namespace Android.Webkit
{
    using Android.Content;

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    public class WebViewClient
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
    }

    public class WebViewLoad
    {
        public string Url { get; set; }
        public Dictionary<string, string> Headers { get; set; }
    }

    /// <summary>
    /// Loads nothing: each load is printed and kept, with its headers, and makes the history.
    /// </summary>
    public class WebView
    {
        readonly List<string> history = new List<string>();
        WebViewClient client;

        public WebView(Context context)
        {
        }

        public List<WebViewLoad> Loads { get; } = new List<WebViewLoad>();

        public string Url => history.LastOrDefault();

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        public void LoadUrl(string url) => LoadUrl(url, null);

        public void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders)
        {
            var headers = new Dictionary<string, string>(additionalHttpHeaders ?? new Dictionary<string, string>());
            Console.WriteLine("[webview] load " + url + string.Concat(headers.Select(h => " " + h.Key + "=" + h.Value)));
            Loads.Add(new WebViewLoad { Url = url, Headers = headers });
            history.Add(url);
        }

        public bool CanGoBack() => history.Count > 1;

        public void GoBack()
        {
            if (CanGoBack())
            {
                history.RemoveAt(history.Count - 1);
                Console.WriteLine("[webview] back to " + Url);
            }
        }

        /// <summary>
        /// The host's call for the user following a link in the page: the client is asked first, as
        /// Android does, and the view loads the link itself only when the client leaves it.
        /// </summary>
        public void FollowLink(string url)
        {
            if (client == null || !client.ShouldOverrideUrlLoading(this, new Request { Url = Android.Net.Uri.Parse(url) }))
                LoadUrl(url);
        }

        class Request : IWebResourceRequest
        {
            public Android.Net.Uri Url { get; set; }
        }
    }
}

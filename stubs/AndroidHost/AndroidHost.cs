// Stand-in for the Android host, which is not rebuilt: it does Android's part in starting the app and
// no more. It points the app's server constants at the ApiServer whose origin MASTERAPP_SERVER names,
// creates MainActivity on the main thread, runs its create step and keeps running until stopped.
using System;
using Android.OS;
using MasterApp;
using MasterApp.Droid;

public static class AndroidHost
{
    public static void Main()
    {
        var origin = Environment.GetEnvironmentVariable("MASTERAPP_SERVER");
        if (string.IsNullOrEmpty(origin))
        {
            Console.Error.WriteLine("Set MASTERAPP_SERVER to the ApiServer's origin, e.g. http://127.0.0.1:5080");
            Environment.Exit(2);
        }
        UseServer(origin);
        Looper.PrepareMainLooper();
        Looper.MainLooper.Post(() => Launch());
        Looper.Loop();
    }

    /// <summary>
    /// Points Constants.baseURL, baseURLDev and baseWebURL, and the URLs built from baseWebURL, at origin,
    /// each keeping its path.
    /// </summary>
    public static void UseServer(string origin)
    {
        Constants.baseURL = Rebase(Constants.baseURL, origin);
        Constants.baseURLDev = Rebase(Constants.baseURLDev, origin);
        Constants.baseWebURL = Rebase(Constants.baseWebURL, origin);
        ConstantsCommon.Mantis_RestUrl = Rebase(ConstantsCommon.Mantis_RestUrl, origin);
        ConstantsCommon.URL_LOGIN_REDIRECT = Rebase(ConstantsCommon.URL_LOGIN_REDIRECT, origin);
    }

    public static string Rebase(string url, string origin)
    {
        return origin.TrimEnd('/') + url.Substring(new Uri(url).GetLeftPart(UriPartial.Authority).Length);
    }

    /// <summary>
    /// Creates MainActivity and runs its create step, as Android does when the app is opened.
    /// </summary>
    public static MainActivity Launch()
    {
        var activity = new MainActivity();
        activity.PerformCreate(null);
        return activity;
    }
}

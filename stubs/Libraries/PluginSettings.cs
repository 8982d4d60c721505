// Stand-in for Plugin.Settings (Xam.Plugins.Settings), which no registry here serves: a key/value store
// kept in one file in the app's local folder, so values survive a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        double GetValueOrDefault(string key, double defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, double value);
        bool AddOrUpdateValue(string key, DateTime value);
    }
}

namespace Plugin.Settings
{
    using Plugin.Settings.Abstractions;

    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    /// <summary>
    /// One line per key, "key=value" with both escaped; written anew on every change.
    /// </summary>
    class FileSettings : ISettings
    {
        readonly object gate = new object();
        string path;
        Dictionary<string, string> values;

        Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                    path = Path.Combine(folder, "settings.txt");
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        T Get<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (gate)
                return Values.TryGetValue(key, out var text) ? parse(text) : defaultValue;
        }

        bool Set(string key, string text)
        {
            lock (gate)
            {
                if (text == null)
                    Values.Remove(key);
                else
                    Values[key] = text;
                // Rewrites the whole file on every change; the plugin on Android keeps its values
                // in the app's shared preferences instead.
                File.WriteAllLines(path, values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
                return true;
            }
        }

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue, text => text);
        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue, text => int.Parse(text, CultureInfo.InvariantCulture));
        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue, bool.Parse);
        public double GetValueOrDefault(string key, double defaultValue) => Get(key, defaultValue, text => double.Parse(text, CultureInfo.InvariantCulture));
        public DateTime GetValueOrDefault(string key, DateTime defaultValue) => Get(key, defaultValue, text => DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));

        public bool AddOrUpdateValue(string key, string value) => Set(key, value);
        public bool AddOrUpdateValue(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public bool AddOrUpdateValue(string key, bool value) => Set(key, value.ToString());
        public bool AddOrUpdateValue(string key, double value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public bool AddOrUpdateValue(string key, DateTime value) => Set(key, value.ToString("o", CultureInfo.InvariantCulture));
    }
}

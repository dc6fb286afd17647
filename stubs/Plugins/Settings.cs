// Stand-in for Xam.Plugins.Settings (Plugin.Settings): CrossSettings.Current keeps the app's settings in a JSON
// file (settings.json in the data folder, see DataFolder), so they last between runs.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        /// <summary>
        /// Only string values are supported here, whereas the real ISettings also has
        /// GetValueOrDefault and AddOrUpdateValue overloads for other types such as bool, int,
        /// long, double, decimal, DateTime and Guid.
        /// </summary>
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        void Remove(string key, string fileName = null);
        void Clear(string fileName = null);
        bool Contains(string key, string fileName = null);
    }
}

namespace Plugin.Settings
{
    using Plugin.Settings.Abstractions;

    /// <summary>The folder this machine keeps the app's data in: $DESIGNIT_HOME, else ~/.designIT.</summary>
    public static class DataFolder
    {
        public static string Path
        {
            get
            {
                string home = Environment.GetEnvironmentVariable("DESIGNIT_HOME");
                if (string.IsNullOrEmpty(home))
                    home = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".designIT");
                Directory.CreateDirectory(home);
                return home;
            }
        }
    }

    public static class CrossSettings
    {
        private static readonly Lazy<ISettings> sCurrent = new Lazy<ISettings>(() => new FileSettings());

        public static ISettings Current
        {
            get { return sCurrent.Value; }
        }
    }

    /// <summary>Settings in one JSON file per file name (settings.json by default), read and written whole.</summary>
    internal sealed class FileSettings : ISettings
    {
        private readonly object mLock = new object();

        private static string FilePath(string fileName)
        {
            return System.IO.Path.Combine(DataFolder.Path, (string.IsNullOrEmpty(fileName) ? "settings" : fileName) + ".json");
        }

        private static Dictionary<string, string> Load(string fileName)
        {
            string path = FilePath(fileName);
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }

        private static void Save(string fileName, Dictionary<string, string> values)
        {
            string path = FilePath(fileName);
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(values, Formatting.Indented));
            File.Copy(temp, path, true);
            File.Delete(temp);
        }

        public string GetValueOrDefault(string key, string defaultValue, string fileName = null)
        {
            lock (mLock)
            {
                string value;
                return Load(fileName).TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public bool AddOrUpdateValue(string key, string value, string fileName = null)
        {
            lock (mLock)
            {
                Dictionary<string, string> values = Load(fileName);
                string old;
                if (values.TryGetValue(key, out old) && old == value)
                    return false;
                values[key] = value;
                Save(fileName, values);
                return true;
            }
        }

        public void Remove(string key, string fileName = null)
        {
            lock (mLock)
            {
                Dictionary<string, string> values = Load(fileName);
                if (values.Remove(key))
                    Save(fileName, values);
            }
        }

        public void Clear(string fileName = null)
        {
            lock (mLock)
                Save(fileName, new Dictionary<string, string>());
        }

        public bool Contains(string key, string fileName = null)
        {
            lock (mLock)
                return Load(fileName).ContainsKey(key);
        }
    }
}

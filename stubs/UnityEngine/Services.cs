// Stand-in for the Unity engine (UnityEngine, UnityEditor): PlayerPrefs in a JSON file, WWW over HttpClient
// (with URL redirects to local stand-ins of outside services),
// Ping (sends nothing), AndroidJavaObject/AndroidJavaClass (the device: calls are logged, recorded and answer defaults),
// Caching and UnityEditor.EditorApplication.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal static class DataPath
    {
        // UNITY_DATA_PATH if set (tests point it at a temporary folder), else ~/.local/share/TapShooter.
        public static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "TapShooter");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }

    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static readonly object s_lock = new object();
        private static Store s_store;
        private static string s_file;

        // Loads on first use, and again when the data folder has changed (a test's new folder).
        private static Store Data
        {
            get
            {
                string file = Path.Combine(DataPath.Folder, "PlayerPrefs.json");
                if (s_store == null || s_file != file)
                {
                    s_file = file;
                    s_store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
                }
                return s_store;
            }
        }

        public static void Save()
        {
            lock (s_lock) File.WriteAllText(s_file ?? Path.Combine(DataPath.Folder, "PlayerPrefs.json"), JsonSerializer.Serialize(Data));
        }

        private static void Set<T>(Dictionary<string, T> target, string key, T value)
        {
            lock (s_lock)
            {
                Store d = Data;
                d.ints.Remove(key); d.floats.Remove(key); d.strings.Remove(key);
                target[key] = value;
            }
            // Writes the file on every set, unlike Unity, which writes PlayerPrefs to disk only on
            // Save or when the application quits.
            Save();
        }

        public static void SetInt(string key, int value) { lock (s_lock) Set(Data.ints, key, value); }
        public static void SetFloat(string key, float value) { lock (s_lock) Set(Data.floats, key, value); }
        public static void SetString(string key, string value) { lock (s_lock) Set(Data.strings, key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            lock (s_lock) return Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            lock (s_lock) return Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            lock (s_lock) return Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            lock (s_lock) { Store d = Data; return d.ints.ContainsKey(key) || d.floats.ContainsKey(key) || d.strings.ContainsKey(key); }
        }

        public static void DeleteAll()
        {
            lock (s_lock) { Store d = Data; d.ints.Clear(); d.floats.Clear(); d.strings.Clear(); }
            Save();
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient s_client = new HttpClient();
        private readonly Task m_task;
        private byte[] m_bytes;
        private string m_error;

        public WWW(string url)
        {
            m_task = Fetch(Redirect(url));
        }

        // URL redirects, so a run or a test can answer a request from a local stand-in of an outside service.
        // A URL that starts with a "from" prefix is asked at "to" + the rest of the URL. Rules come from
        // AddRedirect and from the environment variable UNITY_URL_REDIRECT ("from=>to", several split by ';').
        public const string RedirectVariable = "UNITY_URL_REDIRECT";
        private static readonly List<KeyValuePair<string, string>> s_redirects = new List<KeyValuePair<string, string>>();

        public static void AddRedirect(string from, string to)
        {
            lock (s_redirects)
            {
                s_redirects.RemoveAll(p => p.Key == from);
                s_redirects.Add(new KeyValuePair<string, string>(from, to));
            }
        }

        public static void RemoveRedirect(string from)
        {
            lock (s_redirects) s_redirects.RemoveAll(p => p.Key == from);
        }

        public static string Redirect(string url)
        {
            var rules = new List<KeyValuePair<string, string>>();
            lock (s_redirects) rules.AddRange(s_redirects);
            string variable = Environment.GetEnvironmentVariable(RedirectVariable);
            if (!string.IsNullOrEmpty(variable))
                foreach (string rule in variable.Split(';'))
                {
                    int arrow = rule.IndexOf("=>", StringComparison.Ordinal);
                    if (arrow > 0) rules.Add(new KeyValuePair<string, string>(rule.Substring(0, arrow).Trim(), rule.Substring(arrow + 2).Trim()));
                }
            foreach (KeyValuePair<string, string> rule in rules)
                if (url != null && url.StartsWith(rule.Key, StringComparison.Ordinal))
                    return rule.Value + url.Substring(rule.Key.Length);
            return url;
        }

        private WWW(Task done, string error)
        {
            m_task = done;
            m_error = error;
        }

        private async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await s_client.GetAsync(url).ConfigureAwait(false))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
        }

        public bool isDone { get { return m_task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? m_error : null; } }
        public byte[] bytes { get { return isDone && m_bytes != null ? m_bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        // No asset bundle cache or loader here: the answer is an error and no bundle.
        public AssetBundle assetBundle { get { return null; } }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(Task.CompletedTask, "stand-in: no asset bundle download (" + url + ")");
        }
    }

    public sealed class Ping
    {
        public Ping(string address) { }
        /// <summary>
        /// Always done at once and sends nothing, unlike Unity, where a ping is done only once it
        /// completes.
        /// </summary>
        public bool isDone { get { return true; } }
    }

    public class AndroidJavaObject
    {
        protected readonly string m_className;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_className = className;
            Log("new", args);
        }

        // The calls made on the device, in order ("Class.Method" and the arguments), for tests to read.
        public static readonly List<KeyValuePair<string, object[]>> RecordedCalls = new List<KeyValuePair<string, object[]>>();

        protected void Log(string method, object[] args)
        {
            RecordedCalls.Add(new KeyValuePair<string, object[]>(m_className + "." + method, args ?? new object[0]));
            Debug.Log("[device stand-in] " + m_className + "." + method + "(" + (args == null ? "" : string.Join(", ", args)) + ")");
        }

        public void Call(string methodName, params object[] args) { Log(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }
        public T GetStatic<T>(string fieldName) { Log(fieldName, null); return default(T); }
    }

    public static class Caching
    {
        /// <summary>
        /// Clears nothing and always reports success, unlike Unity, which deletes the cached asset
        /// bundles.
        /// </summary>
        public static bool CleanCache() { return true; }
    }
}

namespace UnityEditor
{
    // Not in the editor: never playing there.
    public static class EditorApplication
    {
        public static bool isPlaying { get; set; }
        public static void Beep() { UnityEngine.Debug.Log("[editor stand-in] beep"); }
    }
}

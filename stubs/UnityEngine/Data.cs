// Stand-in for the game engine's data access: Resources (files under the game's Resources folder),
// the assets it gives (TextAsset, Texture, Sprite, AudioClip), WWW (a file path or a real HTTP GET),
// JsonUtility (handed on to System.Text.Json), PlayerPrefs (a file in persistentDataPath),
// Application and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text => Encoding.UTF8.GetString(bytes);
    }

    public class Texture : Object
    {
        /// <summary>
        /// Every texture reports 1 by 1 in this stub; in Unity width and height are those of the
        /// loaded image.
        /// </summary>
        public int width = 1, height = 1;
    }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public static class Resources
    {
        static readonly string[] textTypes = { ".txt", ".json", ".bytes", ".csv", ".xml" };
        static readonly string[] imageTypes = { ".png", ".jpg", ".jpeg" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static Dictionary<string, string> files;

        static string root => Path.Combine(AppContext.BaseDirectory, "Resources");

        static string Find(string path)
        {
            if (files == null)
            {
                files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (Directory.Exists(root))
                    foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                    {
                        string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
                        files[rel.Substring(0, rel.Length - Path.GetExtension(rel).Length)] = f;
                    }
            }
            return files.TryGetValue(path, out string file) ? file : null;
        }

        public static Object Load(string path) { return Load<Object>(path); }

        /// <summary>The asset at path (no extension) as T, or null when missing or of another kind.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = path == null ? null : Find(path);
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            bool wantsSprite = typeof(T) == typeof(Sprite);
            string key = file + (wantsSprite ? "#sprite" : "");
            if (!cache.TryGetValue(key, out Object asset))
            {
                string assetName = Path.GetFileNameWithoutExtension(file);
                if (textTypes.Contains(ext)) asset = new TextAsset { bytes = File.ReadAllBytes(file) };
                else if (imageTypes.Contains(ext)) asset = wantsSprite ? new Sprite() : (Object)new Texture2D();
                else asset = new AudioClip();
                asset.name = assetName;
                cache[key] = asset;
            }
            return asset as T;
        }

        /// <summary>
        /// Nothing is unloaded here, and the cache keeps every asset; in Unity this starts an
        /// asynchronous operation that frees assets no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    /// <summary>A file path is read at once; an http(s) address is fetched by a real GET, within the frame.</summary>
    public class WWW
    {
        static readonly TimeSpan timeout = TimeSpan.FromSeconds(10);

        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public int bytesDownloaded => bytes.Length;

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://")) Get(url);
                else bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
            }
            catch (Exception e) { error = e.Message; }
            isDone = true;
        }

        void Get(string address)
        {
            string scheme = address.StartsWith("https") ? "https" : "http";
            string proxy = Environment.GetEnvironmentVariable(scheme + "_proxy") ?? Environment.GetEnvironmentVariable(scheme.ToUpperInvariant() + "_PROXY")
                ?? Environment.GetEnvironmentVariable("all_proxy") ?? Environment.GetEnvironmentVariable("ALL_PROXY");
            var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
            using (var client = new HttpClient(handler) { Timeout = timeout })
            {
                HttpResponseMessage response = client.GetAsync(address).GetAwaiter().GetResult();
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json with IncludeFields reads and writes public fields and public properties
        /// but skips private [SerializeField] fields; Unity's JsonUtility handles public and
        /// [SerializeField] fields and ignores properties.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string file => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string> Values()
        {
            if (values == null || loadedFrom != file)
            {
                loadedFrom = file;
                values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            }
            return values;
        }

        static void Write()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        public static string GetString(string key) { return Values().TryGetValue(key, out string v) ? v : ""; }

        /// <summary>
        /// This stub writes each change to the file at once; in Unity, PlayerPrefs reach disk on
        /// PlayerPrefs.Save or when the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values()[key] = value;
            Write();
        }

        public static void DeleteAll()
        {
            Values().Clear();
            Write();
        }
    }

    public static class Application
    {
        /// <summary>Set by the program that plays the engine's part; the save lives here.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-save");

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static event Action quitting;

        public static void OpenURL(string url) { Console.WriteLine("[device] open URL " + url); }

        public static void Quit()
        {
            Console.WriteLine("[device] quit");
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }
}

// Stand-in for the Unity engine (UnityEngine): PlayerPrefs (kept in memory), Resources (files beside the program) and WWW (HTTP GET).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        // What Save last wrote: the stand-in's "disk".
        internal static Dictionary<string, object> saved = new Dictionary<string, object>();

        // A key set with another type gives the default, as in Unity.
        static T Get<T>(string key, T defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void Save() { saved = new Dictionary<string, object>(prefs); }
    }

    // Loads <program folder>/Resources/<path>.<any extension>: a .png gives a Texture2D, any other file a TextAsset; missing gives null.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object o;
            if (cache.TryGetValue(path, out o) && o) return o;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)), n = Path.GetFileName(path);
            string file = Directory.Exists(dir) ? Array.Find(Directory.GetFiles(dir, n + ".*"), f => Path.GetFileNameWithoutExtension(f) == n) : null;
            if (file == null) return null;
            if (Path.GetExtension(file).ToLowerInvariant() == ".png")
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(File.ReadAllBytes(file));
                o = tex;
            }
            else o = new TextAsset();
            o.name = n;
            return cache[path] = o;
        }
    }

    // Unity's old download class: a GET starts at construction; text and error wait for it to finish.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        byte[] data = new byte[0];
        string err;

        public WWW(string url)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = await client.GetAsync(url))
                    {
                        data = await r.Content.ReadAsByteArrayAsync();
                        if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e) { err = e.Message; }
            });
        }

        public bool isDone => task.IsCompleted;
        // null on success, else the failure or the HTTP status, e.g. "404 Not Found".
        public string error { get { task.Wait(); return err; } }
        public string text { get { task.Wait(); return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
    }
}

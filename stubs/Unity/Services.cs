// Stand-in for the Unity engine (UnityEngine): Time, Input, Debug, Application, PlayerPrefs (a JSON file), Resources and WWW/WWWForm (real HTTP).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static partial class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3];

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return released.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return mouse[button];
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key))
            {
                pressed.Add(key);
            }
            else if (!down && held.Remove(key))
            {
                released.Add(key);
            }
        }

        public static void SetMouseButton(int button, bool down)
        {
            mouse[button] = down;
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            released.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
            Array.Clear(mouse, 0, mouse.Length);
            mousePosition = Vector3.zero;
        }
    }

    public static partial class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static partial class Application
    {
        public static bool isPlaying
        {
            // Fixed at true in this stub. Unity gives false in the editor outside play mode.
            get { return true; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            // Only the flag is set, and the process keeps running until something reads
            // quitRequested. Unity shuts the player down (the editor ignores it).
            quitRequested = true;
        }

        public static Action<string> levelLoader;

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            if (levelLoader != null)
            {
                levelLoader(levelName);
            }
            return new AsyncOperation();
        }
    }

    public static partial class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("GAME_SAVE_FILE"); }
        }

        static Store Data
        {
            get
            {
                if (store == null)
                {
                    Reload();
                }
                return store;
            }
        }

        public static void Reload()
        {
            string path = FilePath;
            store = !string.IsNullOrEmpty(path) && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
        }

        public static void Save()
        {
            string path = FilePath;
            // With GAME_SAVE_FILE unset or empty, nothing is written and the prefs last only as
            // long as the process. Unity persists them to the platform's own storage.
            if (!string.IsNullOrEmpty(path))
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(dir);
                File.WriteAllText(path, JsonSerializer.Serialize(Data));
            }
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void DeleteAll()
        {
            store = new Store();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return Data.ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float v;
            return Data.floats.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Data.strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Data.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.strings[key] = value;
        }
    }

    public static partial class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> factories = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static void Register(string path, Func<GameObject> factory)
        {
            factories[path] = factory;
            loaded.Remove(path);
        }

        public static Object Load(string path)
        {
            GameObject asset;
            if (loaded.TryGetValue(path, out asset) && asset)
            {
                return asset;
            }
            Func<GameObject> factory;
            Engine.assetDepth++;
            try
            {
                // A path with no registered factory still yields an asset: a new GameObject named
                // after the last path segment, so "UI/Menu" gives "Menu". Unity's Resources.Load
                // returns null when no asset exists at the path.
                asset = factories.TryGetValue(path, out factory) ? factory() : new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            }
            finally
            {
                Engine.assetDepth--;
            }
            loaded[path] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        internal static void Clear()
        {
            loaded.Clear();
        }
    }

    public partial class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    public partial class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task request;
        byte[] body = new byte[0];
        string failure;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            request = Send(url, form);
        }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                using (HttpRequestMessage message = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url))
                {
                    if (form != null)
                    {
                        message.Content = new ByteArrayContent(form.data);
                        message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(form.headers["Content-Type"]);
                    }
                    using (HttpResponseMessage response = await client.SendAsync(message, cancel.Token).ConfigureAwait(false))
                    {
                        body = await response.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode)
                        {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        public bool isDone
        {
            get { return request.IsCompleted; }
        }

        public byte[] bytes
        {
            get { return isDone ? body : new byte[0]; }
        }

        public string text
        {
            get { return isDone ? Encoding.UTF8.GetString(body) : ""; }
        }

        public string error
        {
            get { return isDone ? failure : null; }
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }
}

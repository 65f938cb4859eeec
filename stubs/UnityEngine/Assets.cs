// Stand-in for Unity's assets and media: TextAsset, Sprite, Texture2D, Material, AudioClip,
// AudioSource, Animation, LineRenderer, Resources, AssetBundle and WWW. Art and sound are blank
// placeholders named after the asset; text assets are read from files; WWW does a real HTTP GET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; } = string.Empty;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    /// <summary>A texture with real pixels (blank white unless set).</summary>
    public class Texture2D : Texture
    {
        private Color[] m_Pixels;
        public Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) { Resize(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public override int width { get; set; }
        public override int height { get; set; }
        public void Resize(int w, int h)
        {
            width = w; height = h;
            m_Pixels = Enumerable.Repeat(Color.white, w * h).ToArray();
        }
        /// <summary>
        /// Out-of-range coordinates are always clamped here, where Unity clamps or repeats them by
        /// the texture's wrap mode.
        /// </summary>
        private int Index(int x, int y) { return Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1); }
        public Color GetPixel(int x, int y) { return m_Pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[Index(x, y)] = c; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; } = new Texture2D(100, 100);
        public Rect rect { get { return new Rect(0, 0, texture.width, texture.height); } }
        public Rect textureRect { get { return rect; } }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public Material() { }
        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public float GetFloat(string name) { return m_Values.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void SetTexture(string name, Texture value) { m_Values[name] = value; }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: keeps the state a real source would have.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        public AudioClip LastOneShot { get; private set; }
        /// <summary>
        /// Nothing advances time or stops the clip, so isPlaying stays true until Pause, unlike
        /// Unity, where it turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; time = 0; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { LastOneShot = clip; }
    }

    public class AudioListener : Behaviour { }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always answers true, where Unity answers false when no clip can be played.
        /// </summary>
        public bool Play() { return true; }
    }

    public class Renderer : Component { }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = { Vector3.zero, new Vector3(0, 0, 1) }; // a new line has two points, as in the engine
        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, value); }
        }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        /// <summary>
        /// Resizes the line to the array's length, unlike Unity, where SetPositions leaves
        /// positionCount as it is and it has to be set first.
        /// </summary>
        public void SetPositions(Vector3[] positions) { positionCount = positions.Length; Array.Copy(positions, m_Positions, positions.Length); }
    }

    internal static class AssetFiles
    {
        private static readonly string[] s_TextEndings = { ".json", ".txt", ".bytes", "" };

        internal static Object Load(string folder, string name, Type type, string bundle)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string end in s_TextEndings)
                {
                    string path = Path.Combine(folder, name + end);
                    if (File.Exists(path)) return new TextAsset(File.ReadAllText(path)) { name = name };
                }
                if (type == typeof(TextAsset)) return null;
            }
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                if (bundle != null && AssetBundle.s_Prefabs.TryGetValue(bundle + "/" + name, out GameObject prefab)) return prefab;
                Type behaviour = AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes)
                    .FirstOrDefault(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t));
                // A missing prefab still yields a placeholder, never null, unlike Unity, which
                // returns null for an asset that isn't there.
                return Cloner.Placeholder(name, behaviour);
            }
            // Component types always load as null here, where Unity returns the component from a
            // prefab asset.
            if (typeof(Component).IsAssignableFrom(type)) return null;
            return Cloner.Blank(type, name, null, 0) as Object;
        }

        private static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }

    /// <summary>Reads from the Resources folder beside the program (WELROLIO_RESOURCES_PATH to change it).</summary>
    public static class Resources
    {
        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable("WELROLIO_RESOURCES_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object)) return AssetFiles.Load(Folder, path, typeof(TextAsset), null);
            return AssetFiles.Load(Folder, path, type, "Resources");
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    /// <summary>A bundle is the folder streamingAssetsPath/&lt;bundle name&gt;/.</summary>
    public class AssetBundle : Object
    {
        internal static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        private static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        private string m_Folder;

        /// <summary>Host only: makes the prefab the asset of that name in that bundle. The prefab leaves the scene.</summary>
        public static void RegisterPrefab(string bundleName, GameObject prefab)
        {
            prefab.m_IsAsset = true;
            EngineHost.RemoveRoot(prefab.transform);
            s_Prefabs[bundleName + "/" + prefab.name] = prefab;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            string key = Path.GetFullPath(path);
            if (s_Loaded.Any(b => b.m_Folder == key))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var bundle = new AssetBundle { m_Folder = key, name = Path.GetFileName(path.TrimEnd('/', '\\')) };
            s_Loaded.Add(bundle);
            return bundle;
        }
        /// <summary>
        /// Loads at once on the calling thread, where Unity loads in the background.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) }; }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type) { return m_Destroyed ? null : AssetFiles.Load(m_Folder, name, type, name == null ? null : this.name); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest { asset = LoadAsset<T>(name) }; }
        /// <summary>
        /// The argument is ignored: objects already loaded from the bundle stay alive, unlike
        /// Unity, where true destroys them.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            s_Loaded.Remove(this);
            m_Destroyed = true;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>A real HTTP GET. WELROLIO_HOSTS ("name=address:port,...") maps a host name to an address on this machine.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient();
        private readonly Task<HttpResponseMessage> m_Task;
        private byte[] m_Bytes;
        private string m_Error;

        public WWW(string url)
        {
            this.url = url;
            try { m_Task = s_Client.GetAsync(MapHost(url)); }
            catch (Exception e) { m_Error = e.Message; }
        }

        public static string MapHost(string url)
        {
            var uri = new Uri(url);
            string hosts = Environment.GetEnvironmentVariable("WELROLIO_HOSTS") ?? string.Empty;
            foreach (string entry in hosts.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = entry.Split('=');
                if (kv.Length == 2 && kv[0].Trim() == uri.Host)
                {
                    return uri.Scheme + "://" + kv[1].Trim() + uri.PathAndQuery;
                }
            }
            return url;
        }

        public string url { get; }
        public bool isDone { get { return m_Error != null || m_Task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error
        {
            get
            {
                if (m_Error != null || m_Task == null || !m_Task.IsCompleted) return m_Error;
                if (m_Task.IsFaulted) return m_Task.Exception.GetBaseException().Message;
                if (m_Task.IsCanceled) return "Request timed out";
                return m_Task.Result.IsSuccessStatusCode ? null : (int)m_Task.Result.StatusCode + " " + m_Task.Result.ReasonPhrase;
            }
        }
        public byte[] bytes
        {
            get
            {
                if (m_Bytes == null && isDone && error == null) m_Bytes = m_Task.Result.Content.ReadAsByteArrayAsync().Result;
                return m_Bytes ?? new byte[0];
            }
        }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// Does nothing, unlike Unity, where disposing a WWW aborts a download still in progress.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Stand-in for the Android Java bridge: there is no device, so each call is logged and answers the type's default (an object field: a plain object).</summary>
    public class AndroidJavaObject : IDisposable
    {
        public string ClassName { get; }
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; Debug.Log("[Android] new " + className); }
        public T Call<T>(string methodName, params object[] args) { Debug.Log("[Android] " + ClassName + "." + methodName); return default(T); }
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("[Android] " + ClassName + "." + fieldName);
            // A static object field (UnityPlayer.currentActivity) answers the object it holds.
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(ClassName + "." + fieldName) : default(T);
        }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

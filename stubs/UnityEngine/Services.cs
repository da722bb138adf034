// Stand-in for Unity's static services (the engine is not here): Application, PlayerPrefs, Debug, Time, Input,
// Resources, Physics, Handheld and the Android bridge, plus the enums and attributes the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static partial class Application
	{
		public static RuntimePlatform platform => Host.platform;
		public static SystemLanguage systemLanguage => Host.systemLanguage;
		public static NetworkReachability internetReachability => Host.internetReachability;
		public static string loadedLevelName => Host.loadedLevelName;
		public static string persistentDataPath => Path.Combine(Host.dataRoot, "persistent");
		public static string dataPath => Path.Combine(Host.dataRoot, "data");
		public static string streamingAssetsPath => Path.Combine(Host.dataRoot, "StreamingAssets");
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
	}

	public static partial class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>(StringComparer.Ordinal);
		public static int GetInt(string key, int def = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : def;
		public static float GetFloat(string key, float def = 0f) => prefs.TryGetValue(key, out object v) && v is float f ? f : def;
		public static string GetString(string key, string def = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : def;
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static void DeleteAll() { prefs.Clear(); }
		/// <summary>
		/// Unlike Unity, which writes the keys to disk here, this does nothing; the keys stay in
		/// the in-memory dictionary and are lost when the process ends.
		/// </summary>
		public static void Save() { }
		// Host side: every saved key with its value, for the example's printout and the tests.
		public static IEnumerable<KeyValuePair<string, object>> All => prefs.ToList();
	}

	public static partial class Debug
	{
		public static void Log(object message) { Host.Log(message?.ToString() ?? "Null"); }
		public static void LogWarning(object message) { Host.Log("Warning: " + message); }
		public static void LogError(object message) { Host.Log("Error: " + message); }
		public static void LogException(Exception e) { Host.LogException(e); }
		/// <summary>
		/// All three DrawLine overloads draw nothing in this stub, while Unity draws the line in
		/// the Scene view, for one frame or for the given duration.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public static partial class Time
	{
		public static float deltaTime => Host.deltaTime;
		public static float time => (float)Host.time;
		/// <summary>
		/// In this stub this is the same host clock as time. In Unity it is real elapsed time,
		/// which Time.timeScale does not affect.
		/// </summary>
		public static float realtimeSinceStartup => (float)Host.time;
		public static float timeSinceLevelLoad => (float)(Host.time - Host.levelLoadTime);
		public static int frameCount => Host.frameCount;
	}

	public static partial class Input
	{
		public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
	}

	public enum KeyCode { Mouse0 = 323 }

	public static partial class Resources
	{
		static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// A prefab registered with the host is returned first. Otherwise the first file whose name
		/// matches, ignoring the extension and taken in ordinal order, is read as text and always
		/// comes back as a TextAsset. Unity, in contrast, loads the asset as its imported type,
		/// such as a texture or a prefab.
		/// </summary>
		public static Object Load(string path)
		{
			if (Host.prefabs.TryGetValue(path, out Object prefab)) return prefab;
			string dir = Path.GetDirectoryName(Path.Combine(root, path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
			if (file == null) return null;
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
		public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public partial class TextAsset : Object
	{
		public readonly string text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; }
		public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
	}

	public partial struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) => origin + direction * d;
	}

	public partial struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider?.transform;
	}

	public partial struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public static partial class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);
		// Against the enabled BoxColliders of active objects, as axis-aligned boxes; the nearest hit wins.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Vector3 scale = box.transform.lossyScale;
				Vector3 c = box.transform.position + Vector3.Scale(box.center, scale);
				Vector3 half = Vector3.Scale(box.size, scale) * 0.5f;
				float tmin = 0f, tmax = maxDistance;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = ray.origin[i], d = ray.direction[i], lo = c[i] - Math.Abs(half[i]), hi = c[i] + Math.Abs(half[i]);
					if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) miss = true;
				}
				if (miss || (found && tmin >= hit.distance)) continue;
				found = true;
				Vector3 normal = Vector3.zero;
				if (axis >= 0) normal[axis] = -Math.Sign(ray.direction[axis]);
				hit = new RaycastHit { point = ray.GetPoint(tmin), distance = tmin, collider = box, normal = normal };
			}
			return found;
		}
	}

	public static partial class Handheld
	{
		/// <summary>
		/// No movie is played in this stub: the call is only logged and always returns true. On a
		/// device, Unity plays the movie full screen.
		/// </summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie(" + path + ", " + mode + ")");
			return true;
		}
	}

	// The device bridge: there is no Android device here, so each call is logged and answers nothing.
	public partial class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void CallStatic(string method, params object[] args) { Log("CallStatic", method, args); }
		public T GetStatic<T>(string field)
		{
			Log("GetStatic", field, new object[0]);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + field) : default(T);
		}
		void Log(string kind, string name, object[] args) => Debug.Log("Android " + className + "." + kind + "(" + name + (args.Length > 0 ? ", " + string.Join(", ", args) : "") + ")");
		public void Dispose() { }
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
		Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown
	}
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
}

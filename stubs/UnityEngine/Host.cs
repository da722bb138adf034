// Stand-in for the Unity engine's player loop (the engine is not here). The game never calls Host: the example and the
// tests do, to play frames (Start, Update, Invokes, coroutines, LateUpdate, end-of-frame Destroys and level loads),
// to press keys, to register prefabs and to reset everything between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>
		/// Every Step advances time by exactly this amount, whereas Unity's frame time follows real
		/// elapsed time and varies from frame to frame.
		/// </summary>
		public const float frameTime = 0.05f;
		public static readonly List<string> log = new List<string>();
		public static readonly List<string> exceptions = new List<string>();
		public static bool echo = true;
		public static event Action OnReset;

		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static double time, levelLoadTime;
		internal static int frameCount;
		internal static float deltaTime = frameTime;
		internal static string pendingLevel;
		internal static string loadedLevelName = "";
		internal static readonly string dataRoot = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);

		static Host() { MakeFolders(); AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(dataRoot, true); } catch (Exception) { } }; }

		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); invokes.Clear(); coroutines.Clear(); destroyQueue.Clear(); prefabs.Clear();
			keysDown.Clear(); keysPending.Clear(); log.Clear(); exceptions.Clear();
			PlayerPrefs.prefs.Clear();
			time = levelLoadTime = 0; frameCount = 0; deltaTime = frameTime;
			pendingLevel = null; loadedLevelName = "";
			platform = RuntimePlatform.Android; systemLanguage = SystemLanguage.English;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Random.InitState(0);
			if (Directory.Exists(dataRoot)) Directory.Delete(dataRoot, true);
			MakeFolders();
			OnReset?.Invoke();
		}

		static void MakeFolders()
		{
			foreach (string d in new[] { "persistent", "data", "StreamingAssets" }) Directory.CreateDirectory(Path.Combine(dataRoot, d));
		}

		public static void Log(string line)
		{
			log.Add(line);
			if (echo) Console.WriteLine(line);
		}

		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string frame = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
			exceptions.Add(e.GetType().Name + ": " + e.Message);
			Log("Exception: " + e.GetType().Name + ": " + e.Message + " " + frame);
		}

		// The scene's top-level objects, switched off ones too (for the example's printout).
		public static IEnumerable<GameObject> Roots => objects.Where(g => !g.isAsset && g.transform.parent == null).ToList();

		public static void PressKey(KeyCode key) { keysPending.Add(key); }

		public static void Prefab(string path, Action<GameObject> build)
		{
			var go = new GameObject(path.Split('/').Last(), true);
			build(go);
			prefabs[path] = go;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / frameTime - 1e-4);
			for (int i = 0; i < frames; i++) Step();
		}

		public static void Step()
		{
			time += frameTime;
			frameCount++;
			keysDown.Clear();
			keysDown.UnionWith(keysPending);
			keysPending.Clear();

			foreach (MonoBehaviour m in LiveBehaviours())
				if (!m.started && m.awoken && m.enabledField && m.gameObject.activeInHierarchy) { m.started = true; Call(m, "Start"); }
			foreach (MonoBehaviour m in LiveBehaviours())
				if (m.started && m.enabledField && m.gameObject.activeInHierarchy) Call(m, "Update");

			foreach (InvokeEntry i in invokes.ToArray())
			{
				while (invokes.Contains(i) && i.due <= time + 1e-6)
				{
					if (!i.target) { invokes.Remove(i); break; }
					if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
					MethodInfo m = FindMethod(i.target.GetType(), i.method, 0);
					if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
					else Run(i.target, m, null);
				}
			}

			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.waitFrame < frameCount && c.owner && c.owner.gameObject.activeInHierarchy && c.Ready()) Advance(c);
			coroutines.RemoveAll(c => c.done || !c.owner);

			foreach (MonoBehaviour m in LiveBehaviours())
				if (m.started && m.enabledField && m.gameObject.activeInHierarchy) Call(m, "LateUpdate");

			foreach (var d in destroyQueue.ToArray())
				if (d.Value <= time + 1e-6) { destroyQueue.Remove(d); if (d.Key) DestroyNow(d.Key); }

			if (pendingLevel != null)
			{
				loadedLevelName = pendingLevel;
				pendingLevel = null;
				levelLoadTime = time;
				foreach (GameObject go in objects.ToArray())
					if (go && !go.isAsset && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			}
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour m && !m.destroyed) list.Add(m);
			return list;
		}

		internal static void LoadLevel(string name)
		{
			Log("Application.LoadLevel(" + name + ")");
			pendingLevel = name;
		}

		// ---- lifecycle ----
		internal static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Call(c, "Awake");
			if (c is Behaviour b && b.enabledField && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		internal static void Activated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!c.awoken) Awaken(c);
				else if (c is Behaviour b && b.enabledField) Call(c, "OnEnable");
			}
		}

		internal static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is Behaviour b && b.enabledField && c.awoken) Call(c, "OnDisable");
				coroutines.RemoveAll(k => k.owner == c && k.Stop());
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				var tree = go.Subtree().ToList();
				foreach (GameObject g in tree) if (g.activeInHierarchy) Deactivated(g);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray()) if (c.awoken) Call(c, "OnDestroy");
				go.transform.parent?.children.Remove(go.transform);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components) Forget(c);
					objects.Remove(g);
				}
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is Behaviour b && b.enabledField && c.awoken && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
				if (c.awoken) Call(c, "OnDestroy");
				c.gameObject.components.Remove(c);
				Forget(c);
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			invokes.RemoveAll(i => i.target == c);
			coroutines.RemoveAll(k => k.owner == c && k.Stop());
		}

		// ---- calling scripts ----
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			methodCache[key] = found;
			return found;
		}

		internal static void Call(Component c, string message)
		{
			MethodInfo m = FindMethod(c.GetType(), message, 0);
			if (m != null) Run(c, m, null);
		}

		static void Run(Component c, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(c, args);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, m.Name);
			}
			catch (Exception e) { LogException(e); }
		}

		internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.destroyed) continue;
					MethodInfo m = FindMethod(c.GetType(), name, 1) ?? FindMethod(c.GetType(), name, 0);
					if (m == null) continue;
					received = true;
					object[] args = null;
					if (m.GetParameters().Length == 1)
					{
						Type p = m.GetParameters()[0].ParameterType;
						object v = value;
						if (v == null) v = p.IsValueType ? Activator.CreateInstance(p) : null;
						else if (!p.IsInstanceOfType(v)) v = p.IsEnum ? Enum.Parse(p, v.ToString()) : Convert.ChangeType(v, p, CultureInfo.InvariantCulture);
						args = new[] { v };
					}
					Run(c, m, args);
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- invokes and coroutines ----
		internal class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeEntry { target = target, method = method, due = time + delay, repeat = repeat });
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			// No check is made that the owner's GameObject is active, so a coroutine starts and
			// runs its first step on an inactive object, where Unity refuses and logs an error
			// instead.
			var c = new Coroutine { owner = owner, methodName = name };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); c.Stop(); return; }
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.Stop();
					continue;
				}
				if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waiting = top.Current;
				c.waitStart = time;
				c.waitFrame = frameCount;
				return;
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal double waitStart;
		internal int waitFrame;
		internal bool done;

		internal bool Stop() { done = true; return true; }

		internal bool Ready()
		{
			if (waiting is WaitForSeconds w) return Host.time >= waitStart + w.seconds - 1e-6;
			if (waiting is Coroutine other) return other.done;
			PropertyInfo isDone = waiting?.GetType().GetProperty("isDone");
			if (isDone != null && isDone.PropertyType == typeof(bool)) return (bool)isDone.GetValue(waiting);
			// WaitForEndOfFrame, null and any other yielded value fall through to here. A
			// WaitForEndOfFrame therefore resumes in the next frame's coroutine pass, before
			// LateUpdate, unlike Unity, which resumes it at the end of the same frame.
			return true;
		}
	}

	static class Cloner
	{
		public static Object Clone(GameObject source, Component wanted)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(source, map, pairs);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			var tree = root.Subtree().ToList();
			foreach (GameObject g in tree) g.building = false;
			foreach (GameObject g in tree) if (g.activeInHierarchy) Host.Activated(g);
			return wanted == null ? root : (Object)map[wanted];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name) { building = true, tag = src.tag, layer = src.layer };
			go.activeSelfField = src.activeSelfField;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cg = CloneTree(child.gameObject, map, pairs);
				cg.transform.parentSet(go.transform);
			}
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			// Every instance field down to Component is copied, private and non-serialized ones
			// included, whereas Unity's Instantiate copies only serialized fields and leaves the
			// rest at their default values in the clone.
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Copy(f.GetValue(from), map));
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			Type t = v.GetType();
			if (v is Object || v is string || t.IsPrimitive || t.IsEnum || t.IsValueType || v is Delegate) return v;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(Copy(e, map));
				return nl;
			}
			if (t.IsSerializable && t.IsClass)
			{
				object n = Activator.CreateInstance(t, true);
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}

	public partial class Transform
	{
		internal void parentSet(Transform p)
		{
			parentField = p;
			p.children.Add(this);
		}
	}
}

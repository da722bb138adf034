// Builds a screen as a scene holds it: the object with its script, serialized fields filled as a scene fills them,
// plus the screen's own setup (a Setup_<Script> method in Setups/) and the prefabs (Prefab_<name> methods).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Takes in public and non-public statics. It is used both to read and write the game's
		/// static fields and to find this class's own Setup_ and Prefab_ methods.
		/// </summary>
		const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		/// <summary>
		/// The level server is started on the first Start only; through ??= later starts reuse the
		/// same URL.
		/// </summary>
		static string serverUrl;

		// A fresh engine, the level-server stand-in, the prefabs, and the objects the first scene keeps.
		public static void Start()
		{
			Host.Reset();
			// ResetStatics runs before the URL is assigned, so a restore can't put back the URL of
			// a fresh start; ChangedStatics leaves that field out for the same reason.
			ResetStatics();
			DeadHunter.ZHunterEditorURL = serverUrl ??= LevelServer.Start();
			// Each Prefab_<name> method becomes the prefab "Prefabs/<name>", and Substring(7)
			// drops "Prefab_". For example, Prefab_ui_Toast_text fills "Prefabs/ui_Toast_text".
			foreach (MethodInfo m in typeof(Scenes).GetMethods(statics).Where(m => m.Name.StartsWith("Prefab_")))
				Host.Prefab("Prefabs/" + m.Name.Substring(7), go => m.Invoke(null, new object[] { go }));
			// Only the access matters here, because the local is not read again.
			ControllerTool tool = ControllerTool.Instance;
		}

		// The game's static state as a fresh start of the program has it: saved once, put back on each start.
		static List<(FieldInfo field, object value)> initialStatics;
		static void ResetStatics()
		{
			// The first call takes the snapshot, and every later call puts it back.
			if (initialStatics == null)
			{
				initialStatics = new List<(FieldInfo, object)>();
				foreach (Type t in typeof(DeadHunter).Assembly.GetTypes())
				{
					if (t.ContainsGenericParameters) continue;
					// Running each class constructor first makes the snapshot hold the initializer
					// values, not the type defaults.
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(statics))
						if (!f.IsLiteral && !f.IsInitOnly) initialStatics.Add((f, Copy(f.GetValue(null))));
				}
			}
			else foreach (var (field, value) in initialStatics) field.SetValue(null, Copy(value));
		}
		// The game's public static state that is no longer as a fresh start has it (for the printout).
		public static IEnumerable<string> ChangedStatics() => initialStatics
			.Where(s => s.field.IsPublic && s.field.DeclaringType.IsVisible && s.field.Name != "ZHunterEditorURL" && !Same(s.value, s.field.GetValue(null)))
			.Select(s => s.field.DeclaringType.Name + "." + s.field.Name + " = " + Show(s.field.GetValue(null)));
		/// <summary>
		/// Lists compare item by item, so a new list with the starting items counts as unchanged.
		/// Other values use Equals.
		/// </summary>
		static bool Same(object a, object b) => a is IList x && b is IList y ? x.Cast<object>().SequenceEqual(y.Cast<object>()) : Equals(a, b);
		static string Show(object v) => v is IList l ? string.Join(",", l.Cast<object>().Select(Show)) : System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
		/// <summary>
		/// Arrays are cloned shallowly, and generic lists are rebuilt from their items. Any other
		/// object is shared, not copied.
		/// </summary>
		static object Copy(object v) => v is Array a ? a.Clone() : v is IList l && v.GetType().IsGenericType ? Activator.CreateInstance(v.GetType(), l) : v;

		public static T Build<T>() where T : MonoBehaviour => (T)Build(typeof(T).Name);

		public static MonoBehaviour Build(string script)
		{
			Type type = typeof(DeadHunter).Assembly.GetType(script);
			if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type)) throw new ArgumentException("no script " + script);
			var root = new GameObject(script);
			// The object stays inactive while its script is added, filled and set up, so the
			// script wakes only at SetActive(true), with its fields already in place.
			root.SetActive(false);
			var screen = (MonoBehaviour)root.AddComponent(type);
			Fill(screen, root);
			// A setup that returns a script hands on the one the scene's own code made in its place (a store's item).
			object made = typeof(Scenes).GetMethod("Setup_" + script, statics)?.Invoke(null, new object[] { root, screen });
			// A setup that returns a script replaces the screen. Setup_DHStoreKit_Item, for
			// example, hands back the store's first item and drops this root. Setups that return
			// void give null here.
			if (made is MonoBehaviour other) { UnityEngine.Object.DestroyImmediate(root); return other; }
			root.SetActive(true);
			return screen;
		}

		// Adds a game script to an object and fills its fields as a scene would.
		public static T Add<T>(GameObject go) where T : Component
		{
			T c = go.AddComponent<T>();
			Fill(c, go);
			return c;
		}

		public static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		public static void Fill(object target, GameObject owner, int depth = 0)
		{
			// Base classes are walked down to MonoBehaviour, or to object for plain data.
			// DeclaredOnly visits each field once, in its declaring type.
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A field is filled only if it is public or [SerializeField], and not
					// readonly, [NonSerialized] or [HideInInspector].
					if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(HideInInspector)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					object v = f.GetValue(target);
					// Only null fields are made, so field initializers stand. In non-empty arrays
					// of objects or components, each null slot gets its own child, named field_i.
					if (v == null) f.SetValue(target, Make(f.FieldType, f.Name, owner, depth));
					else if (v is Array a && a.Length > 0 && IsSceneObject(f.FieldType.GetElementType()))
						for (int i = 0; i < a.Length; i++) if (a.GetValue(i) == null) a.SetValue(Make(f.FieldType.GetElementType(), f.Name + "_" + i, owner, depth), i);
				}
		}

		static bool IsSceneObject(Type t) => typeof(GameObject) == t || typeof(Component).IsAssignableFrom(t);

		static object Make(Type t, string name, GameObject owner, int depth)
		{
			if (t == typeof(string)) return "";
			// A GameObject or component field gets its own child of the owner, named after the
			// field.
			if (t == typeof(GameObject)) return Child(owner, name);
			if (typeof(Component).IsAssignableFrom(t))
			{
				GameObject go = Child(owner, name);
				if (t == typeof(Transform)) return go.transform;
				Component c = go.AddComponent(t);
				// Only the game's own components are filled in turn, down to depth 2. Deeper ones
				// and engine components keep their defaults.
				if (t.Assembly == typeof(DeadHunter).Assembly && depth < 2) Fill(c, go, depth + 1);
				return c;
			}
			if (typeof(UnityEngine.Object).IsAssignableFrom(t))
			{
				// Passing true lets a non-public constructor make the asset.
				var asset = (UnityEngine.Object)Activator.CreateInstance(t, true);
				asset.name = name;
				return asset;
			}
			bool isArray = t.IsArray, isList = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
			if (isArray || isList)
			{
				Type e = isArray ? t.GetElementType() : t.GetGenericArguments()[0];
				bool data = e.IsClass && e != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(e) && e.IsSerializable;
				// Lists of engine objects or of serializable data classes get three items, and
				// others start empty. For example, a Transform list waypoints_intermedios gets
				// waypoints_intermedios_0 to _2, which Setup_dogControl then trims to two.
				int n = typeof(UnityEngine.Object).IsAssignableFrom(e) || data ? 3 : 0;
				IList items = isArray ? Array.CreateInstance(e, n) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < n; i++)
				{
					object item = Make(e, name + "_" + i, owner, depth);
					if (isArray) items[i] = item; else items.Add(item);
				}
				return items;
			}
			// Nesting of data classes stops at depth 3, so a type that holds itself ends in null.
			if (t.IsClass && t.IsSerializable && depth < 3)
			{
				// As Unity does, a class without a constructor that takes nothing is made without running one.
				object data = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
					? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				Fill(data, owner, depth + 1);
				return data;
			}
			return null;
		}

		// What the player would see: the active objects, their texts, sprites and switched-off parts.
		public static string Dump()
		{
			var sb = new StringBuilder();
			foreach (GameObject go in Host.Roots)
				Dump(go, 1, sb);
			return sb.ToString();
		}

		static void Dump(GameObject go, int indent, StringBuilder sb)
		{
			sb.Append(new string(' ', indent * 2)).Append(go.name);
			// An inactive object is printed as "(off)", and its parts and children are not listed.
			if (!go.activeSelf) { sb.AppendLine(" (off)"); return; }
			// The test uses the local position, but the printout shows the world position.
			if (go.transform.localPosition != Vector3.zero) sb.Append(" at ").Append(go.transform.position);
			if (go.transform.localScale != Vector3.one) sb.Append(" scale=").Append(go.transform.localScale);
			var parts = go.GetComponents<Component>().Where(c => !(c is Transform)).Select(Describe);
			sb.AppendLine(parts.Any() ? " [" + string.Join(", ", parts) + "]" : "");
			foreach (Transform child in go.transform) Dump(child.gameObject, indent + 1, sb);
		}

		static string Describe(Component c)
		{
			string s = c.GetType().Name;
			var details = new List<string>();
			if (c is Behaviour b && !b.enabled) details.Add("disabled");
			if (c is UnityEngine.UI.Button button && !button.interactable) details.Add("not interactable");
			// Any component with a "text" property, or else a "text" field, shows its string; the
			// property is tried first.
			object text = c.GetType().GetProperty("text")?.GetValue(c) ?? c.GetType().GetField("text")?.GetValue(c);
			if (text is string str) details.Add("\"" + str + "\"");
			if (c is tk2dBaseSprite sprite)
			{
				if (sprite.spriteName != null) details.Add("sprite=" + sprite.spriteName);
				if (sprite.color != Color.white) details.Add("color=" + sprite.color);
				if (sprite.scale != Vector3.one) details.Add("scale=" + sprite.scale);
			}
			if (c is UnityEngine.UI.Image image)
			{
				if (image.sprite != null) details.Add("sprite=" + image.sprite.name);
				if (image.color != Color.white) details.Add("color=" + image.color);
				if (image.fillAmount != 1f) details.Add("fill=" + image.fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
			}
			if (c is Animation anim) details.Add("playing=" + (anim.playingClip ?? "none"));
			// Only a Value property that holds a float is printed, to two decimals.
			object value = c.GetType().GetProperty("Value")?.GetValue(c);
			if (value is float f) details.Add("value=" + f.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
			return details.Count > 0 ? s + " " + string.Join(" ", details) : s;
		}
	}
}

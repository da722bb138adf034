// Runs the steps of the example on a screen and prints what the player would see.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
	public static class Player
	{
		public static MonoBehaviour Play(string script, string[] steps, TextWriter output)
		{
			Scenes.Start();
			MonoBehaviour screen = null;
			foreach (string step in steps)
			{
				if (step.StartsWith("pref:") || step.StartsWith("set:")) { Do(null, step, output); continue; }
				// The scene runs (its Start) before a button can be pressed.
				if (ReferenceEquals(screen, null)) { screen = Scenes.Build(script); Host.Step(); }
				output.WriteLine("> " + step);
				Do(screen, step, output);
			}
			if (ReferenceEquals(screen, null)) screen = Scenes.Build(script);
			Host.Step();
			output.WriteLine("level: " + Application.loadedLevelName);
			output.WriteLine("screen:");
			output.Write(Scenes.Dump());
			output.WriteLine("prefs:");
			foreach (var p in PlayerPrefs.All) output.WriteLine("  " + p.Key + " = " + p.Value);
			output.WriteLine("state:");
			foreach (string s in Scenes.ChangedStatics()) output.WriteLine("  " + s);
			return screen;
		}

		public static void Do(MonoBehaviour screen, string step, TextWriter output)
		{
			int colon = step.IndexOf(':');
			string head = colon < 0 ? step : step.Substring(0, colon), arg = colon < 0 ? null : step.Substring(colon + 1);
			switch (head)
			{
				case "wait": Host.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "click": Host.PressKey(KeyCode.Mouse0); Host.Step(); break;
				case "show": output.Write(Scenes.Dump()); break;
				case "pref": Pref(arg); break;
				case "set": Set(arg); break;
				case "load": Application.LoadLevel(arg); break;
				case "disable": screen.enabled = false; break;
				default:
					// The steps are the screen's buttons: the payment's answers and the grants behind them are not.
					if (paymentAnswers.Contains(head) || (head == "handleResult" && screen is AdPayCallback))
						throw new ArgumentException(head + " answers a payment; a step only buys through the store");
					// A static entry point of the screen's class (as another script calls it), a method of several
					// arguments (as another script calls it), else a message.
					MethodInfo call = screen.GetType().GetMethod(head, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
					string[] args = arg?.Split(',');
					MethodInfo m = args?.Length > 1 ? screen.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == head && x.GetParameters().Length == args.Length) : null;
					if (call != null) call.Invoke(null, arg == null ? null : Values(call, call.GetParameters().Length == 1 ? new[] { arg } : args));
					else if (m != null) m.Invoke(screen, Values(m, args));
					else screen.SendMessage(head, arg);
					break;
			}
		}

		static object[] Values(MethodInfo m, string[] args) => args.Select((a, i) => Convert(a, m.GetParameters()[i].ParameterType)).ToArray();

		static void Pref(string arg)
		{
			string key = arg.Substring(0, arg.IndexOf('=')), value = arg.Substring(arg.IndexOf('=') + 1);
			if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) PlayerPrefs.SetInt(key, i);
			else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) PlayerPrefs.SetFloat(key, f);
			else PlayerPrefs.SetString(key, value);
		}

		// set:Class.member=VALUE on a static field or property of the game (or of a stand-in).
		public static void Set(string arg)
		{
			string target = arg.Substring(0, arg.IndexOf('=')), value = arg.Substring(arg.IndexOf('=') + 1);
			string typeName = target.Substring(0, target.LastIndexOf('.')), member = target.Substring(target.LastIndexOf('.') + 1);
			const BindingFlags flags = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			Type type = FindType(typeName);
			object owner = null;	// set:Class.field.member=VALUE: a member of the object that a static field holds
			if (type == null && typeName.Contains('.'))
			{
				string outer = typeName.Substring(0, typeName.LastIndexOf('.'));
				owner = FindType(outer)?.GetField(typeName.Substring(outer.Length + 1), BindingFlags.Static | BindingFlags.Public)?.GetValue(null);
				type = owner?.GetType();
			}
			if (type == null) throw new ArgumentException("no class " + typeName);
			// Of the stand-ins only the device's language and network are set from a step: no step may make a payment
			// pass (the platform, the billing stand-in's test switch and the debug flags stay out of reach).
			if ((type.Assembly == typeof(GameObject).Assembly && !deviceSettings.Contains(type.Name + "." + member)) || member.EndsWith("Debug"))
				throw new ArgumentException(target + " is not set from a step");
			FieldInfo field = type.GetField(member, flags);
			PropertyInfo prop = field == null ? type.GetProperty(member, flags) : null;
			if (field == null && prop == null) throw new ArgumentException("no static " + target);
			Type t = field?.FieldType ?? prop.PropertyType;
			object v = Convert(value, t);
			if (field != null) field.SetValue(owner, v); else prop.SetValue(owner, v);
		}

		static readonly string[] paymentAnswers = { "RestoreCallback", "CompraRealizada", "buySucCallback", "pack4PayCallback", "payCallbackStarterPack", "purchase_Weapon", "add_gold", "add_coins" };
		static readonly string[] deviceSettings = { "Host.systemLanguage", "Host.internetReachability" };

		static Type FindType(string name) => new[] { typeof(DeadHunter).Assembly, typeof(GameObject).Assembly, typeof(Player).Assembly }.Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(t => t != null);

		static object Convert(string value, Type t)
		{
			if (t == typeof(string)) return value;
			if (t == typeof(bool)) return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
			if (t.IsEnum) return Enum.Parse(t, value);
			if (t.IsArray)
			{
				string[] parts = value.Length == 0 ? new string[0] : value.Split(',');
				Array a = Array.CreateInstance(t.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++) a.SetValue(Convert(parts[i], t.GetElementType()), i);
				return a;
			}
			if (t.IsGenericType && typeof(IList).IsAssignableFrom(t))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (string p in value.Length == 0 ? new string[0] : value.Split(',')) list.Add(Convert(p, t.GetGenericArguments()[0]));
				return list;
			}
			return System.Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
		}
	}
}

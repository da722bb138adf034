// Stand-in for the iTween tweening library: like the real one, each call adds an iTween component to the target
// that moves, scales or interpolates a value over frames (time, delay, easetype, islocal), sends "onupdate"
// each frame and "oncomplete" at the end, and removes itself. Keys are case-insensitive as in iTween.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// This enum lacks iTween's bounce, elastic and punch curves. An easetype such as
	/// "easeOutBounce" is logged by Parse as unknown, and the tween keeps its default easeOutExpo.
	/// </summary>
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
		easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo,
		easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBack, easeOutBack,
		easeInOutBack
	}

	/// <summary>
	/// Only none exists in this stub, and the looptype key is never read, so every tween runs once.
	/// In iTween, loop and pingPong repeat the tween.
	/// </summary>
	public enum LoopType { none }

	string type;
	Hashtable args;
	float time = 1f, delay, waited, runningTime;
	EaseType easeType = EaseType.easeOutExpo;
	bool isLocal, running, stopped;
	object from, to;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
		for (int i = 0; i < args.Length - 1; i += 2) table.Add(args[i], args[i + 1]);
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }

	// Jumps to the given scale now and tweens back to the scale the object had.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		args = Clean(args);
		Vector3 original = target.transform.localScale;
		target.transform.localScale = TargetVector(args, "scale", original);
		args["scale"] = original;
		Launch(target, args, "scale");
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
	}

	/// <summary>
	/// Only time, delay, islocal and easetype are read here. Keys that iTween honours, such as
	/// speed, looptype or orienttopath, stay in args but have no effect. The one exception is that
	/// SameArgs still compares them when it matches two tweens.
	/// </summary>
	static void Launch(GameObject target, Hashtable args, string type)
	{
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.args = Clean(args);
		if (t.args.Contains("time")) t.time = Convert.ToSingle(t.args["time"]);
		if (t.args.Contains("delay")) t.delay = Convert.ToSingle(t.args["delay"]);
		if (t.args.Contains("islocal")) t.isLocal = (bool)t.args["islocal"];
		if (t.args.Contains("easetype")) t.easeType = Parse(t.args["easetype"], t.easeType);
	}

	static Hashtable Clean(Hashtable args)
	{
		var clean = new Hashtable();
		foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
		return clean;
	}

	static T Parse<T>(object value, T fallback) where T : struct
	{
		if (value is T t) return t;
		if (Enum.TryParse(value.ToString(), true, out T parsed)) return parsed;
		Debug.LogWarning("iTween: unknown " + typeof(T).Name + " " + value);
		return fallback;
	}

	// A Vector3 or Transform under key, else the current value with any of "x", "y", "z" replaced.
	static Vector3 TargetVector(Hashtable args, string key, Vector3 current)
	{
		if (args[key] is Vector3 v) return v;
		if (args[key] is Transform tr) return key == "scale" ? tr.localScale : tr.position;
		if (args.Contains("x")) current.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) current.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) current.z = Convert.ToSingle(args["z"]);
		return current;
	}

	void Update()
	{
		if (stopped || args == null) return;
		if (!running)
		{
			waited += Time.deltaTime;
			if (waited < delay - 1e-4f) return;
			TweenStart();
			if (stopped) return;
			runningTime = waited - delay;
		}
		else runningTime += Time.deltaTime;

		float p = time <= 0f ? 1f : Mathf.Min(1f, runningTime / time);
		Apply(p);
		if (p < 1f) return;
		CallBack("oncomplete", args["oncompleteparams"]);
		Dispose();
	}

	// Start values are taken when the delay is over, as iTween does.
	void TweenStart()
	{
		running = true;
		switch (type)
		{
			case "move":
				from = isLocal ? transform.localPosition : transform.position;
				to = TargetVector(args, "position", (Vector3)from);
				break;
			case "scale":
				from = transform.localScale;
				to = TargetVector(args, "scale", (Vector3)from);
				break;
			default:
				from = args["from"];
				to = args["to"];
				return;
		}
		// A second move or scale on the same object replaces one still running with other arguments; an identical
		// one leaves the running tween alone.
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other == this || !other.running || other.stopped || other.type != type) continue;
			if (SameArgs(other.args)) { Dispose(); return; }
			other.Dispose();
		}
	}

	bool SameArgs(Hashtable other)
	{
		if (other.Count != args.Count) return false;
		foreach (DictionaryEntry e in args)
			if (!other.Contains(e.Key) || !Equals(other[e.Key], e.Value)) return false;
		return true;
	}

	void Apply(float p)
	{
		float f = Ease(easeType, p);
		switch (type)
		{
			case "move":
				Vector3 pos = Vector3.LerpUnclamped((Vector3)from, (Vector3)to, f);
				if (isLocal) transform.localPosition = pos; else transform.position = pos;
				CallBack("onupdate", args["onupdateparams"]);
				break;
			case "scale":
				transform.localScale = Vector3.LerpUnclamped((Vector3)from, (Vector3)to, f);
				CallBack("onupdate", args["onupdateparams"]);
				break;
			default:
				CallBack("onupdate", Interpolate(from, to, f));
				break;
		}
	}

	static object Interpolate(object a, object b, float f)
	{
		if (a is Color ca && b is Color cb)
			return new Color(ca.r + (cb.r - ca.r) * f, ca.g + (cb.g - ca.g) * f, ca.b + (cb.b - ca.b) * f, ca.a + (cb.a - ca.a) * f);
		if (a is Vector3 va && b is Vector3 vb) return Vector3.LerpUnclamped(va, vb, f);
		float x = Convert.ToSingle(a), y = Convert.ToSingle(b);
		return x + (y - x) * f;
	}

	void CallBack(string name, object value)
	{
		if (!(args[name] is string method)) return;
		GameObject receiver = args[name + "target"] as GameObject ?? gameObject;
		receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		stopped = true;
		Destroy(this);
	}

	// Eased fraction of the way from start to end at time fraction t (iTween's curves).
	static float Ease(EaseType e, float t)
	{
		switch (e)
		{
			case EaseType.linear: return t;
			case EaseType.spring:
				return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case EaseType.easeInOutBack: return InOut(u => Back(u, 1.70158f * 1.525f), t);
		}
		int family = (int)e / 3, kind = (int)e % 3;
		Func<float, float> curve;
		switch (e >= EaseType.easeInBack ? -1 : family)
		{
			case 0: curve = u => u * u; break;
			case 1: curve = u => u * u * u; break;
			case 2: curve = u => u * u * u * u; break;
			case 3: curve = u => u * u * u * u * u; break;
			case 4: curve = u => 1f - Mathf.Cos(u * Mathf.PI / 2f); break;
			case 5: curve = u => Mathf.Pow(2f, 10f * (u - 1f)); break;
			case 6: curve = u => 1f - Mathf.Sqrt(1f - u * u); break;
			default: curve = u => Back(u, 1.70158f); kind = e == EaseType.easeInBack ? 0 : 1; break;
		}
		if (kind == 0) return curve(t);
		if (kind == 1) return 1f - curve(1f - t);
		return InOut(curve, t);
	}

	static float Back(float u, float s) { return u * u * ((s + 1f) * u - s); }

	static float InOut(Func<float, float> curve, float t)
	{
		return t < 0.5f ? curve(2f * t) / 2f : 1f - curve(2f - 2f * t) / 2f;
	}
}

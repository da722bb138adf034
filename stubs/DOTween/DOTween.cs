// Stand-in for the DOTween tweening library (DG.Tweening): DOTween.To and Transform.DOMoveY tween a float over
// frames (Time.deltaTime) with an ease and call OnComplete at the end. A hidden runner object kept across level
// loads drives them; it is made again whenever it is missing (e.g. after Host.Reset).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Unset, Linear, OutQuad }

	public abstract class Tween
	{
		internal TweenCallback onComplete;
		internal Ease ease = Ease.OutQuad;
		internal float duration, elapsed;
		internal bool started;

		// Returns true once the tween has finished.
		internal abstract bool Step(float deltaTime);
	}

	public class Tweener : Tween
	{
		readonly DOGetter<float> getter;
		readonly DOSetter<float> setter;
		readonly float endValue;
		float startValue;

		internal Tweener(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
		}

		public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

		public Tweener SetEase(Ease ease) { this.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return this; }

		// The start value is read on the first update, as DOTween does; each update moves the tween by deltaTime.
		internal override bool Step(float deltaTime)
		{
			if (!started) { started = true; startValue = getter(); }
			elapsed += deltaTime;
			float t = duration <= 0f ? 1f : Mathf.Min(1f, elapsed / duration);
			setter(startValue + (endValue - startValue) * Eased(ease, t));
			return t >= 1f;
		}

		static float Eased(Ease e, float t)
		{
			switch (e)
			{
				case Ease.Linear: return t;
				default: return 1f - (1f - t) * (1f - t);
			}
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static Runner runner;

		static DOTween() { Host.OnReset += () => tweens.Clear(); }

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			var t = new Tweener(getter, setter, endValue, duration);
			tweens.Add(t);
			if (runner == null)
			{
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			return t;
		}

		internal static void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				bool finished;
				// As DOTween's safe mode: a tween whose target throws (e.g. was destroyed) is killed.
				try { finished = t.Step(Time.deltaTime); }
				catch (Exception e) { Debug.LogWarning("DOTween: tween killed: " + e.Message); finished = true; t.onComplete = null; }
				if (!finished) continue;
				tweens.Remove(t);
				t.onComplete?.Invoke();
			}
		}

		class Runner : MonoBehaviour
		{
			void Update() { DOTween.Update(); }
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
		}
	}
}

// Stand-in for Unity's built-in components and assets (the engine is not here): Renderer, colliders, Camera,
// Animator, Animation and its clips, Sprite, RenderTexture, AudioListener, AssetBundle. They keep their state; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Renderer : Behaviour { }

	public partial class MeshRenderer : Renderer { }

	public partial class Collider : Behaviour { }

	public partial class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public partial class SphereCollider : Collider { }

	public partial class Camera : Behaviour
	{
		public float orthographicSize = 5f;
	}

	public partial class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		/// <summary>
		/// This stub stores a value under any parameter name, unlike Unity, whose Animator sets
		/// only parameters its controller defines and logs a warning for any other name.
		/// </summary>
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
	}

	public partial class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Default;
	}

	// Plays clips by name over game time; a clip with wrap mode Once stops after its length.
	public partial class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public AnimationClip clip;
		public WrapMode wrapMode = WrapMode.Default;
		string playing;
		float startTime;

		public void AddClip(AnimationClip c, string name) { c.name = name; clips[name] = c; if (clip == null) clip = c; }
		public AnimationClip GetClip(string name) => clips.TryGetValue(name, out AnimationClip c) ? c : null;
		public string playingClip => isPlaying ? playing : null;

		public bool Play() => Play(playing ?? clip?.name);
		public bool Play(string name)
		{
			if (name == null || !clips.ContainsKey(name)) return false;
			playing = name;
			startTime = Time.time;
			return true;
		}
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public bool isPlaying
		{
			get
			{
				if (playing == null || !enabled) return false;
				AnimationClip c = clips[playing];
				WrapMode mode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode;
				return mode != WrapMode.Once || Time.time - startTime < c.length;
			}
		}
	}

	public partial class Sprite : Object { }
	public partial class Texture : Object { }
	public partial class RenderTexture : Texture { }

	public partial class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public partial class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		/// <summary>
		/// Nothing in this stub can add an asset to the dictionary, so Load always returns null,
		/// unlike Unity, which returns the asset of that name and type stored in the bundle.
		/// </summary>
		public Object Load(string name, Type type) => assets.TryGetValue(name, out Object o) && type.IsInstanceOfType(o) ? o : null;
	}
}

// Stand-in for 2D Toolkit (tk2d), the game's sprite and text UI library: sprites, sliced sprites, text meshes, the
// scrollable area and the progress bar keep the state the screens set (no mesh is built; nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	// The sprite collection: a name gets the next id (from 1; the default 0 names none) the first time it is asked for, so names and ids round-trip.
	static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

	static tk2dBaseSprite() { Host.OnReset += () => ids.Clear(); }

	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int spriteId;

	public int GetSpriteIdByName(string name)
	{
		if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
		return id;
	}

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
	public void SetSprite(string spriteName) { spriteId = GetSpriteIdByName(spriteName); }

	// Host side (the example's printout): the name of the sprite shown, null before one was asked for by name.
	public string spriteName { get { foreach (var kv in ids) if (kv.Value == spriteId) return kv.Key; return null; } }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public int textureGradient;

	// Rebuilds the mesh from text and colour in tk2d; without a mesh the fields are already what is shown.
	public void Commit() { }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength;
	float value;

	// Scroll position, 0 (top) to 1 (bottom).
	public float Value { get { return value; } set { this.value = Mathf.Clamp01(value); } }

	public void SetScrollPercentWithoutEvent(float percent) { value = Mathf.Clamp01(percent); }
}

public class tk2dUIProgressBar : MonoBehaviour
{
	float value;

	// Filled part of the bar, 0 to 1.
	public float Value { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}

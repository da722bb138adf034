// Stand-in for 2D Toolkit (tk2d), the game's sprite and text UI library: sprites, sliced sprites, text meshes, the
// scrollable area and the progress bar keep the state the screens set (no mesh is built; nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	// The sprite's collection: ids from 0 in the order the names are first asked for (a scene lists its collection first).
	List<string> collection = new List<string>();

	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int spriteId;

	public int GetSpriteIdByName(string name)
	{
		if (!collection.Contains(name)) collection.Add(name);
		return collection.IndexOf(name);
	}

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
	public void SetSprite(string spriteName) { spriteId = GetSpriteIdByName(spriteName); }

	// Host side (the example's printout): the name of the sprite shown, null while its collection has none under that id.
	public string spriteName { get { return spriteId >= 0 && spriteId < collection.Count ? collection[spriteId] : null; } }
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

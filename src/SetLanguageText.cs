using UnityEngine;

/// <summary>
/// Puts the translation of textKey into the tk2dTextMesh on the same object, when the screen starts
/// and whenever a caller changes the key and calls updatetext.
/// </summary>
public class SetLanguageText : MonoBehaviour {

	public string textKey = string.Empty;

	void Start () {
		updatetext();
	}

	public void updatetext () {
		tk2dTextMesh mytext = GetComponent<tk2dTextMesh>();
		mytext.text = LoadLanguage.gettext(textKey);
		mytext.Commit();
	}
}

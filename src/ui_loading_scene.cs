using System.Collections;
using UnityEngine;

/// <summary>
/// The loading screen: LoadScene shows it (its tk2dTextMesh, on this object or a child, reads
/// LOADING...) and loads the scene on the next frame, once the screen has been drawn.
/// </summary>
public class ui_loading_scene : MonoBehaviour {

	public void LoadScene (string scenename) {
		gameObject.SetActive(true);
		tk2dTextMesh loading_text = GetComponentInChildren<tk2dTextMesh>();
		if(loading_text){
			loading_text.text = LoadLanguage.gettext("LOADING") + "...";
			loading_text.Commit();
		}
		Debug.Log("loading scene " + scenename);
		StartCoroutine(load(scenename));
	}

	IEnumerator load (string scenename) {
		yield return null;
		Application.LoadLevel(scenename);
	}
}

using UnityEngine;

/// <summary>
/// The player's gold: adds to the saved "gold" value and shows the total in its tk2dTextMesh
/// (on this object or a child).
/// </summary>
public class goldcontrol : MonoBehaviour {

	private tk2dTextMesh gold_text;

	void Start () {
		show_gold();
	}

	/// <summary>
	/// Adds cantidad (negative to spend) to the saved gold; guardar writes PlayerPrefs to disk at
	/// once, as SaveLoadData.saveInt does.
	/// </summary>
	public void sumacoins (int cantidad, bool guardar = false) {
		int gold = SaveLoadData.loadInt("gold", 0) + cantidad;
		SaveLoadData.saveInt("gold", gold, guardar);
		Debug.Log("gold +" + cantidad + " = " + gold);
		show_gold();
	}

	void show_gold () {
		if(!gold_text)
			gold_text = GetComponentInChildren<tk2dTextMesh>();
		if(gold_text){
			gold_text.text = SaveLoadData.loadInt("gold", 0).ToString();
			gold_text.Commit();
		}
	}
}

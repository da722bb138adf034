using UnityEngine;

/// <summary>
/// The player's cash: adds to the saved "money" value and shows the total in its tk2dTextMesh
/// (on this object or a child).
/// </summary>
public class moneycontrol : MonoBehaviour {

	private tk2dTextMesh money_text;

	void Start () {
		show_money();
	}

	/// <summary>
	/// Adds cantidad (negative to spend) to the saved money; guardar writes PlayerPrefs to disk at
	/// once, as SaveLoadData.saveInt does.
	/// </summary>
	public void sumacoins (int cantidad, bool guardar = false) {
		int money = SaveLoadData.loadInt("money", 0) + cantidad;
		SaveLoadData.saveInt("money", money, guardar);
		Debug.Log("money +" + cantidad + " = " + money);
		show_money();
	}

	void show_money () {
		if(!money_text)
			money_text = GetComponentInChildren<tk2dTextMesh>();
		if(money_text){
			money_text.text = SaveLoadData.loadInt("money", 0).ToString();
			money_text.Commit();
		}
	}
}

using UnityEngine;

/// <summary>
/// Shows how many the player holds of one consumable (a weapon whose is_primary is 2; its count is
/// saved under its prefab name) in the tk2dTextMesh on this object or a child.
/// </summary>
public class ui_consumibles : MonoBehaviour {

	public int id_weapon = 12;

	void Start () {
		update_values();
	}

	public void update_values () {
		if(!WeaponsManager.weapons_loaded)
			WeaponsManager.Load_armas();
		tk2dTextMesh cantidad_text = GetComponentInChildren<tk2dTextMesh>();
		cantidad_text.text = SaveLoadData.loadInt(WeaponsManager.arma_prefab_name[id_weapon], 0).ToString();
		cantidad_text.Commit();
	}
}

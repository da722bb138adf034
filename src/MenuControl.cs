using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main menu's weapon display: create_weapons (again after a purchase) puts the player's primary
/// and secondary weapons under this object, one child each named by the weapon's prefab name.
/// </summary>
public class MenuControl : MonoBehaviour {

	private List<GameObject> weapons = new List<GameObject>();

	void Start () {
		create_weapons();
	}

	public void create_weapons () {
		if(!WeaponsManager.weapons_loaded)
			WeaponsManager.Load_armas();
		foreach(GameObject weapon in weapons)
			Destroy(weapon);
		weapons.Clear();
		int[] ids = { WeaponsManager.id_arma_primaria, WeaponsManager.id_arma_secundaria };
		foreach(int id in ids){
			GameObject weapon = new GameObject(WeaponsManager.arma_prefab_name[id]);
			weapon.transform.parent = transform;
			weapon.transform.localPosition = Vector3.zero;
			weapons.Add(weapon);
			Debug.Log("menu weapon: " + WeaponsManager.arma_name[id]);
		}
	}
}

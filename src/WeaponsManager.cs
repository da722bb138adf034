using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapon list from Resources/weapons.txt ("id;type;prefab;name" a line, '#' lines are
/// comments) and the player's equipped weapons. The lists are indexed by weapon id; they are
/// loaded on first use of the class.
/// </summary>
public class WeaponsManager
{
	public static List<int> id_arma = new List<int>();
	public static List<int> is_primary = new List<int>();		// 1 primary, 0 secondary, 2 consumable
	public static List<string> arma_prefab_name = new List<string>();
	public static List<string> arma_name = new List<string>();
	public static bool weapons_loaded = false;

	public static int id_arma_primaria = INITIAL_CONTENT.PRIMARY_WEAPON_ID;
	public static int id_arma_secundaria = INITIAL_CONTENT.SECONDARY_WEAPON_ID;
	public static int id_arma_selected = INITIAL_CONTENT.SELECTED_WEAPON_ID;

	static WeaponsManager()
	{
		Load_armas();
	}

	public static void Load_armas()
	{
		id_arma = new List<int>();
		is_primary = new List<int>();
		arma_prefab_name = new List<string>();
		arma_name = new List<string>();
		TextAsset asset = (TextAsset)Resources.Load("weapons", typeof(TextAsset));
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line == string.Empty || line.StartsWith("#"))
				continue;
			string[] fields = line.Split(';');
			id_arma.Add(int.Parse(fields[0]));
			is_primary.Add(int.Parse(fields[1]));
			arma_prefab_name.Add(fields[2]);
			arma_name.Add(fields[3]);
		}
		weapons_loaded = true;
	}
}

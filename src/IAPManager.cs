using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of in-app packs, read from Resources/packs.txt: a "version;n" line, then one pack a
/// line "id;type;title;coins;icon;deal;percentage;weapon;weapon2;region;show" ('#' lines are
/// comments). A pack's index is its place in the list.
/// </summary>
public class IAPManager
{
	public static bool IAPlist_PRE_loaded = false;

	/// <summary>Raised with the new version when the list is newer than the saved one.</summary>
	public static event Action<int> OnNewPacks;

	/// <summary>Raised with the product id after every purchase.</summary>
	public static event Action<string> OnPackPurchased;

	private static List<Pack> list = new List<Pack>();

	public static int NumPacks
	{
		get { return Packs.Count; }
	}

	private static List<Pack> Packs
	{
		get
		{
			if (!IAPlist_PRE_loaded)
				Load_IAPs();
			return list;
		}
	}

	public static void Load_IAPs()
	{
		list = new List<Pack>();
		int version = 1;
		TextAsset asset = (TextAsset)Resources.Load("packs", typeof(TextAsset));
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line == string.Empty || line.StartsWith("#"))
				continue;
			string[] f = line.Split(';');
			if (f[0] == "version")
			{
				version = int.Parse(f[1]);
				continue;
			}
			Pack pack = new Pack();
			pack.IDProduct = f[0];
			pack.PType = int.Parse(f[1]);
			pack.Name = f[2];
			pack.Coins = int.Parse(f[3]);
			pack.Icon = int.Parse(f[4]);
			pack.Deal = f[5] == "1";
			pack.Percentage = int.Parse(f[6]);
			pack.WeaponId = int.Parse(f[7]);
			pack.Weapon2Id = int.Parse(f[8]);
			pack.Region = int.Parse(f[9]);
			pack.Show = f[10] == "1";
			list.Add(pack);
		}
		IAPlist_PRE_loaded = true;
		Debug.Log("IAPManager: " + list.Count + " packs, version " + version);

		if (version > IAPsLoader.GetLocalVersion())
		{
			SaveLoadData.saveInt(IAPsLoader.BUNDLE_NAME, version);
			if (OnNewPacks != null)
				OnNewPacks(version);
		}
	}

	public static Pack GetPack(int i)
	{
		return Packs[i];
	}

	public static string GetId(int i)
	{
		return Packs[i].IDProduct;
	}

	public static string GetTitle(int i)
	{
		return Packs[i].Name;
	}

	public static int GetCoins(int i)
	{
		return Packs[i].Coins;
	}

	public static int GetIcon(int i)
	{
		return Packs[i].Icon;
	}

	public static int GetType(int i)
	{
		return Packs[i].PType;
	}

	public static int GetPrimaryWeapon(int i)
	{
		return Packs[i].WeaponId;
	}

	public static int GetRegion(int i)
	{
		return Packs[i].Region;
	}

	/// <summary>
	/// A pack is listed when its list says so, except a weapon pack the player has bought already.
	/// </summary>
	public static bool CanBeShowed(int i)
	{
		Pack pack = Packs[i];
		if (!pack.Show)
			return false;
		return !(isWeaponPack(pack) && isPurchased(pack.IDProduct));
	}

	/// <summary>
	/// The store item of a weapon pack is its own prefab, Prefabs/storeitem_ + the last part of
	/// its product id (e.g. Prefabs/storeitem_regionpack0201).
	/// </summary>
	public static GameObject InstantiateSKPrefab(int i)
	{
		string id = Packs[i].IDProduct;
		string prefab = "Prefabs/storeitem_" + id.Substring(id.LastIndexOf('.') + 1);
		return UnityEngine.Object.Instantiate(Resources.Load(prefab)) as GameObject;
	}

	public static Pack ObtainPackById(string id)
	{
		foreach (Pack pack in Packs)
			if (pack.IDProduct == id)
				return pack;
		return null;
	}

	/// <summary>The weapon packs the player can still buy.</summary>
	public static List<Pack> ObtainWeaponsPack()
	{
		List<Pack> result = new List<Pack>();
		for (int i = 0; i < Packs.Count; i++)
			if (isWeaponPack(Packs[i]) && CanBeShowed(i))
				result.Add(Packs[i]);
		return result;
	}

	/// <summary>Records the purchase of a pack and tells the listeners.</summary>
	public static void NotifyPurchase(string id)
	{
		Debug.Log("IAPManager: purchased " + id);
		SaveLoadData.saveInt("pack_purchased_" + id, 1, false);
		if (OnPackPurchased != null)
			OnPackPurchased(id);
	}

	private static bool isWeaponPack(Pack pack)
	{
		return pack.PType >= 20 && pack.PType <= 22;
	}

	private static bool isPurchased(string id)
	{
		return SaveLoadData.loadInt("pack_purchased_" + id, 0) == 1;
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The time-limited weapon offers of Resources/offers.txt ("weapon;hours" a line, '#' lines are
/// comments). An offer's time starts the first time it is the one to show (saved as
/// "offer_&lt;index&gt;_start", seconds since 1970); it is shown while that time runs and its weapon
/// is not owned.
/// </summary>
public class OffersManager
{
	public static bool OffersLoaded = false;

	private static List<WeaponOffer> offers = new List<WeaponOffer>();
	private static int offerToShow = -1;

	public static void Load_Offers()
	{
		offers = new List<WeaponOffer>();
		TextAsset asset = (TextAsset)Resources.Load("offers", typeof(TextAsset));
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line == string.Empty || line.StartsWith("#"))
				continue;
			string[] f = line.Split(';');
			offers.Add(new WeaponOffer(int.Parse(f[0]), int.Parse(f[1])));
		}
		OffersLoaded = true;
	}

	/// <summary>The index of the offer to show now, -1 when none.</summary>
	public static int checkifShowOffers()
	{
		offerToShow = -1;
		int now = (int)ConvertTime.convert_seconds(DateTime.Now);
		for (int i = 0; i < offers.Count; i++)
		{
			WeaponOffer offer = offers[i];
			if (SaveLoadData.loadInt("weapon_" + offer.WeaponID + "_unlocked", 0) == 1)
				continue;
			string key = "offer_" + i + "_start";
			if (!PlayerPrefs.HasKey(key))
				SaveLoadData.saveInt(key, now, false);
			if (now - SaveLoadData.loadInt(key, now) < offer.Hours * 3600)
			{
				offerToShow = i;
				break;
			}
		}
		return offerToShow;
	}

	/// <summary>The offer found by the last checkifShowOffers, null when none.</summary>
	public static IOffer GetOfferToShow()
	{
		return offerToShow >= 0 ? offers[offerToShow] : null;
	}
}

using UnityEngine;

/// <summary>
/// The downloaded bundle of updated missions. Nothing is downloaded in this build, so there is no
/// bundle and missions come from Resources.
/// </summary>
public class AssetBundleManager
{
	public static AssetBundle getAssetBundle()
	{
		return null;
	}
}

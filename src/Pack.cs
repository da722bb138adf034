/// <summary>
/// One pack of the store's list (Resources/packs.txt), see IAPManager.
/// </summary>
public class Pack
{
	public string IDProduct;
	public int PType;			// 1 gold, 2 money, 3 other, 10 starter, 11 double, 12 extreme, 13 survival, 14 daily, 20-22 weapon packs
	public string Name;			// title, a LoadLanguage key
	public int Coins;			// gold or money it gives
	public int Icon;			// 1.. the store item's icon, 0 none
	public bool Deal;
	public int Percentage;		// "% more" label, 0 none
	public int WeaponId;		// primary weapon it unlocks, -1 none
	public int Weapon2Id;		// second weapon it unlocks, -1 none
	public int Region;			// region a weapon pack is sold in
	public bool Show;			// listed in the store
}

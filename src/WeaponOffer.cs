/// <summary>
/// An offer of one weapon for a number of hours (a line of Resources/offers.txt).
/// </summary>
public class WeaponOffer : IOffer
{
	public int WeaponID { get; private set; }
	public int Hours { get; private set; }

	public WeaponOffer(int weaponID, int hours)
	{
		WeaponID = weaponID;
		Hours = hours;
	}
}

/// <summary>
/// A time-limited offer shown after a mission (see OffersManager).
/// </summary>
public interface IOffer
{
	int WeaponID { get; }
}

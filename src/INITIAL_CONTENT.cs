/// <summary>
/// Starting save values and switches for a new player. These include money and gold, rank, the
/// weapon ids and unlock flags, tutorial state, hearts and reward-system selection. They are all
/// public static fields, so any code can read or change them at runtime.
/// </summary>
public class INITIAL_CONTENT
{
    public static int N_ARM = 1;
    public static int N_REV = 1;
    public static int N_PACK = 1;
    public static int N_IAP = 1;
    public static int N_FLURRY = 1;
    public static int REWARD_SYSTEM = 1;
    public static int REWARD_SYSTEM_USED = 0;

    public static string[] REWARD_SYSTEMS = new string[] { "nuevoRewards", "newnewRewards" };

    public static int N_ARMAS = 1;
    public static int GIFT_M16 = 1;

    public static int MONEY = 150;
    public static int GOLD = 10;

    public static float RANK = 1.001f;

    public static int SELECTED_WEAPON_ID = 0;
    public static int PRIMARY_WEAPON_ID = 0;
    public static int SECONDARY_WEAPON_ID = 1;
    public static int WEAPON_0_UNLOCKED = 1;
    public static int WEAPON_1_UNLOCKED = 1;

    public static int TUTORIAL_STATUS = 0;
    public static int IMPROVE_TUTORIAL = 1;

    public static int STATUS_WEAPON_0_ZOOM = 2;

    public static int LAST_SCROLL_ZOOM = 0;
    public static int LAST_SCROLLZOOM = 0;

    public static int ACTUAL_HEARTS = 10;

    public static int LASTDAY_REWARD = 0;

    public static bool EXPLORER_AVAILABLE = false;
}

/// <summary>
/// The names of the superzombies, by body id (above 20).
/// </summary>
public class ZombiesNames
{
	public static string NombreDelZombie(int id)
	{
		// Ids 21 to 36 each have a fixed name; any other id, including ordinary bodies of 20 or
		// below and any id above 36, falls to the default "ZOMBIE", so a new superzombie body
		// shows as ZOMBIE until it gets its own case here.
		switch (id)
		{
			case 21: return "BIG BOB";
			case 22: return "LADY KIMONO";
			case 23: return "THE BUTCHER";
			case 24: return "IRON MIKE";
			case 25: return "THE SURGEON";
			case 26: return "NURSE RATCHED";
			case 27: return "THE GIANT";
			case 28: return "RAGGED RAY";
			case 29: return "MAD MARGE";
			case 30: return "OFFICER DEAD";
			case 31: return "THE CLOWN";
			case 32: return "ROTTEN ROSE";
			case 33: return "THE CHEF";
			case 34: return "HOBO HANK";
			case 35: return "SERGEANT LEE";
			case 36: return "THE CROWD";
			default: return "ZOMBIE";
		}
	}
}

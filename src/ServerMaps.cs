using UnityEngine;

/// <summary>
/// The level server's screen. local_map_selected is the level being played as a local test mission,
/// which the results screen reads to pay for it.
/// </summary>
public class ServerMaps : MonoBehaviour {

	public static mapainfo local_map_selected = new mapainfo();
}

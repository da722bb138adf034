using UnityEngine;

/// <summary>
/// Turns the game's sound off while an ad or video plays and back on afterwards.
/// </summary>
public class MusicVolume : MonoBehaviour {

	private float volume_before = 1;

	public void muteMusic () {
		volume_before = AudioListener.volume;
		AudioListener.volume = 0;
		Debug.Log("music muted");
	}

	public void unMuteMusic () {
		AudioListener.volume = volume_before;
		Debug.Log("music unmuted");
	}
}

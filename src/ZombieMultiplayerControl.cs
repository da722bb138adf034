using UnityEngine;

/// <summary>
/// A round played as a zombie: the player's life, the round's time left, and how many of the
/// round's humans have been bitten. The clock runs while the round is on (alive, time left, humans
/// left to bite); beZombieUI is the zombie view effect shown during the round.
/// </summary>
public class ZombieMultiplayerControl : MonoBehaviour {

	public GameObject beZombieUI;
	public float life = 100;
	public float TimerCounterDown = 120;
	public int humanos_maximo = 6;
	public int humanos_mordidos;

	void Update () {
		if(life > 0 && TimerCounterDown > 0 && humanos_mordidos < humanos_maximo)
			TimerCounterDown = Mathf.Max(0, TimerCounterDown - Time.deltaTime);
	}
}

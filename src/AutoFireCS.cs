using UnityEngine;

/// <summary>
/// The player's aiming control in play: its aim sensitivity (saved as "move_sensibilidad") and the
/// camera of its UI. startgame marks the moment play begins.
/// </summary>
public class AutoFireCS : MonoBehaviour {

	public float move_sensibilidad;
	public Camera camaraUI;

	void Awake () {
		move_sensibilidad = SaveLoadData.loadFloat("move_sensibilidad", DeadHunter.move_sensibilidad_default);
	}

	public void startgame () {
		Metricas.played_tiempo_inicial = Time.time;
		Debug.Log("startgame, sensibilidad:" + move_sensibilidad);
	}
}

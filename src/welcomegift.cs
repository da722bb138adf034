using UnityEngine;

public class welcomegift : MonoBehaviour {
	void Start () {
		// Esta pantalla es visible siempre que el usuario no disponga de suficientes armas gratis (rifle) para poder pasar a la siguiente localizacion
		DeadHunter.is_ui_window_opened = true;
	}
	// Update is called once per frame
	void Update () {
	
	}
	void close () {
		int hueco = 2;

		DeadHunter.is_ui_window_opened = false;

		// The shop opens directly on weapon id 2.
		DeadHunter.shop_show_id_weapon = hueco; // directamente muestra el arma en cuestión
		Application.LoadLevel("tienda");
	}
}

using UnityEngine;

/// <summary>
/// The player's hearts (energy): one is spent on every restart, and one comes back every
/// DeadHunter.heart_every_minutes up to maxHearts. The count is kept in EncryptedPlayerPrefs
/// "actual_hearts" and the time the next heart started to count in "heart_last_time".
/// </summary>
public class HeartsControl : MonoBehaviour {

	public int maxHearts = 10;
	public int actual_hearts;
	// Set by the screen that spends a heart, so repeated taps before the scene loads spend one.
	public bool presstoplay;

	public tk2dTextMesh hearts_text;
	public tk2dTextMesh timer_text;
	// The offer shown when a restart finds no hearts left.
	public GameObject ui_more_energy;

	void Awake () {
		DeadHunter.heart_every_minutes = SaveLoadData.loadInt("heart_every_minutes", DeadHunter.heart_every_minutes);
		actual_hearts = EncryptedPlayerPrefs.GetInt("actual_hearts", maxHearts);
	}

	void Start () {
		ui_more_energy.SetActive(false);
		InvokeRepeating("check_time", 0, 1);
	}

	/// <summary>
	/// Gives back one heart for every full period since heart_last_time, and shows the count and the
	/// time left to the next heart.
	/// </summary>
	void check_time () {
		int now = (int)ConvertTime.convert_seconds(System.DateTime.Now);
		int period = DeadHunter.heart_every_minutes * 60;
		if(actual_hearts < maxHearts){
			if(!PlayerPrefs.HasKey("heart_last_time"))
				PlayerPrefs.SetInt("heart_last_time", now);
			int lasttime = PlayerPrefs.GetInt("heart_last_time");
			int gained = (now - lasttime) / period;
			if(gained > 0){
				PlayerPrefs.SetInt("heart_last_time", lasttime + gained * period);
				update_hearts(Mathf.Min(actual_hearts + gained, maxHearts));
			}
		}
		if(actual_hearts < maxHearts){
			int left = period - (now - PlayerPrefs.GetInt("heart_last_time"));
			timer_text.text = (left / 60) + ":" + (left % 60).ToString("00");
		}else{
			timer_text.text = LoadLanguage.gettext("FULL");
		}
		timer_text.Commit();
		show_hearts();
	}

	public void update_hearts (int hearts) {
		actual_hearts = hearts;
		EncryptedPlayerPrefs.SetInt("actual_hearts", actual_hearts);
		Debug.Log("hearts: " + actual_hearts);
		show_hearts();
	}

	/// <summary>
	/// Spends one heart. When the hearts were full, the wait for the next one starts now.
	/// </summary>
	public void delete_heart () {
		if(actual_hearts >= maxHearts)
			PlayerPrefs.SetInt("heart_last_time", (int)ConvertTime.convert_seconds(System.DateTime.Now));
		update_hearts(actual_hearts - 1);
	}

	public void show_more_energy () {
		Debug.Log("no hearts left: more energy offer");
		ui_more_energy.SetActive(true);
		Metricas.flurry_logScene("MasEnergia");
	}

	/// <summary>
	/// Logs to the analytics when the player has run out of hearts.
	/// </summary>
	public void check_energy_flurry () {
		if(actual_hearts <= 0)
			Metricas.flurry_logScene("SinEnergia");
	}

	void show_hearts () {
		hearts_text.text = actual_hearts.ToString();
		hearts_text.Commit();
	}
}

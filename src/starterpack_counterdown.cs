using UnityEngine;

/// <summary>
/// Counts down the time the starter pack offer has left: 24 hours from the first time the player
/// saw it (saved as "starterpack_start"), shown as hh:mm:ss in countertext. At the end it reads
/// 00:00:00 and the offer gets its last opportunity.
/// </summary>
public class starterpack_counterdown : MonoBehaviour {

	public tk2dTextMesh countertext;

	private const int offer_seconds = 24 * 60 * 60;

	void Start () {
		if(!PlayerPrefs.HasKey("starterpack_start"))
			PlayerPrefs.SetInt("starterpack_start", (int)ConvertTime.convert_seconds(System.DateTime.Now));
		InvokeRepeating("update_counter", 0, 1);
	}

	void update_counter () {
		int now = (int)ConvertTime.convert_seconds(System.DateTime.Now);
		int left = Mathf.Max(0, PlayerPrefs.GetInt("starterpack_start") + offer_seconds - now);
		if(left == 0 && PlayerPrefs.GetInt("starterlastoffer", 0) == 0)
			DeadHunter.starterlastopportunidad = true;
		countertext.text = (left / 3600).ToString("00") + ":" + (left / 60 % 60).ToString("00") + ":" + (left % 60).ToString("00");
		countertext.Commit();
	}
}

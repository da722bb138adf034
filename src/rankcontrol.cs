using UnityEngine;

/// <summary>
/// The player's rank points, saved as "rank". suma raises them and the tk2dTextMesh (on this object
/// or a child) counts up to the new value over the given time.
/// </summary>
public class rankcontrol : MonoBehaviour {

	private tk2dTextMesh rank_text;
	private float shown_rank;
	private float target_rank;
	private float speed;

	void Start () {
		target_rank = SaveLoadData.loadFloat("rank", 0);
		shown_rank = target_rank;
		show_rank();
	}

	/// <summary>
	/// Adds cantidad to the saved rank at once; the shown value reaches it after tiempo seconds.
	/// guardar writes PlayerPrefs to disk at once.
	/// </summary>
	public void suma (float cantidad, float tiempo, bool guardar) {
		shown_rank = SaveLoadData.loadFloat("rank", 0);
		target_rank = shown_rank + cantidad;
		SaveLoadData.saveFloat("rank", target_rank, guardar);
		Debug.Log("rank +" + cantidad + " = " + target_rank);
		if(tiempo > 0)
			speed = cantidad / tiempo;
		else
			shown_rank = target_rank;
		show_rank();
	}

	void Update () {
		if(shown_rank != target_rank){
			shown_rank = Mathf.MoveTowards(shown_rank, target_rank, Mathf.Abs(speed) * Time.deltaTime);
			show_rank();
		}
	}

	void show_rank () {
		if(!rank_text)
			rank_text = GetComponentInChildren<tk2dTextMesh>();
		if(rank_text){
			rank_text.text = shown_rank.ToString("0.0");
			rank_text.Commit();
		}
	}
}

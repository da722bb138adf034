/*
 * Lets the player raise or lower movement sensitivity in fixed steps. The current step is shown by
 * lighting the container's children, the value is saved, and it is pushed to any AutoFireCS in the
 * scene.
 */
using UnityEngine;

public class ui_sensiblidad_desp : MonoBehaviour {

	public Transform sensibilidad_container;
	private float sensi = 0;
	
	void Start()
	{
		sensi = SaveLoadData.loadFloat("move_sensibilidad",DeadHunter.move_sensibilidad_default);
		update_sensibilidad(sensi);
	}

	// Update is called once per frame
	void Update () {

	}
	
	private void aumenta_sensibilidad(){
		
		// Capped at the minimum plus 9 steps, which gives ten levels in all.
		sensi = Mathf.Min(sensi+DeadHunter.move_sensibilidad_scalon,DeadHunter.move_sensibilidad_min+DeadHunter.move_sensibilidad_scalon*9);
		update_sensibilidad(sensi);
		
	}
	private void reduce_sensiblidad(){

		sensi = Mathf.Max(sensi-DeadHunter.move_sensibilidad_scalon,DeadHunter.move_sensibilidad_min);
		update_sensibilidad(sensi);
		
	}
	
	
	private void update_sensibilidad(float counter){
		
		// Converts the value to a step index. For example, with minimum 1 and step 0.5, a value of
		// 2 gives round(2) = 2, so the first three children are lit.
		counter = Mathf.Round((counter-DeadHunter.move_sensibilidad_min)/DeadHunter.move_sensibilidad_scalon); 
		int i = 0;
		foreach(Transform t in sensibilidad_container){
			if(counter>=i)
				t.renderer.enabled = true;
			else
				t.renderer.enabled = false;
			i++;
		}
		
		SaveLoadData.saveFloat("move_sensibilidad",sensi);
		
		AutoFireCS autofire = (AutoFireCS)GameObject.FindObjectOfType(typeof(AutoFireCS));
		if(autofire)
			autofire.move_sensibilidad = sensi;
		
		Debug.Log("sensi:"+sensi);
	}
}

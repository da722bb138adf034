/*
 * Drives a pulsing alert. activate shows the child renderers and starts updating every 0.05 s.
 * Each tick the counter advances by 1/distance, fading the alert's alpha from 1 toward 0 and
 * growing its scale from 1.5 toward 2, then the counter wraps to 0.
 */
using UnityEngine;

public class warning : MonoBehaviour {

	public tk2dSprite alert;
	public Renderer[] objects;
	private float counter= 0;
	public bool isactive = false;
	public float frecuencia = 0.05f;
	public float distance = 20;
	public bool isvisible = true;
	public bool isscale = true;

	void Start () {
		objects = GetComponentsInChildren<Renderer>();
		deactivate();
	}
	public void activate(){
		isactive = true;

		foreach( Renderer r in objects){
		   if(isvisible)
			 r.enabled = true;
			else
			 r.enabled = false;
		}


		InvokeRepeating("updating",0.05f,0.05f);
	}
	public void deactivate(){
		foreach( Renderer r in objects){
			r.enabled = false;
		}
		CancelInvoke("updating");
		isactive = false;
	}
	// Update is called once per frame
	private void updating () {

	// In status 99, isvisible is set to false and nothing here sets it back, so later ticks keep
	// the renderers hidden.
	if(DeadHunter.status_game==99){ // si entras a la zona de edicion, no muestra las flechas
		isvisible = false;
	}


		// With distance 20, each tick adds 0.05, so one fade cycle takes about 20 ticks, or one
		// second.
		frecuencia =  1 / distance;
		counter += frecuencia;
		if(counter>=1)
			counter = 0;

		Color col = new Color(1,1,1,1-counter);
		Color col2 = new Color(1,1,1,1-counter);
		// Since 1 - col.a equals the counter, the scale runs from 1.5 up to 2.
		float scale = 1.5f +0.5f*(1-col.a);
		if(isvisible){



		    alert.color = col;
			foreach( Renderer r in objects){
				r.enabled = true;
			}



    		 if(isscale)
			  alert.scale = new Vector3(scale,scale,scale);

		   }else{

				foreach( Renderer r in objects){
					r.enabled = false;
				}

		}

	}

	void Update () {
	}
}

/*
 * Runs a timed play-as-zombie panel. Once the tutorial is passed and the event flag is stored,
 * Updating runs every second and compares now with the last stored play time. Before 360 seconds
 * have passed it shows a countdown. After that it slides the panel to pointB, finds or creates a
 * scene loader and sets the animator flags. PlayEvent saves a new play time, sets the multiplayer
 * zombie flags, picks a map and loads its room scene, then slides the panel back.
 */
using UnityEngine;

public class eventoBeZombieUI : MonoBehaviour {

	public Animator anim_zombie;
	public Animator anim_human;
	public tk2dTextMesh coinstext;
	public tk2dTextMesh remembertext;
	
	int lasttimeget;
	int monedas_actuales = 0;
	public Transform pointA, pointB;
	public GameObject master;
	public GameObject masterRem;
	bool onPointB;
	ui_loading_scene myloader;
	private void Start () {
		
		Activar();


	}
	
	int multiplierCoins = 10;
	int MAXCoins = 3000;
	float coinsRateMinute = 1f;
	
	bool IsTutorialPassed()
	{
		// The tutorial counts as unfinished when any last-played value is 0, or at map 1, type 1,
		// mission 4 or lower.
		if (LoadMission.last_map_played     == 0 || 
			LoadMission.last_type_mission_played == 0 || 
			LoadMission.last_number_mission_played == 0 || 
			(LoadMission.last_map_played ==1   && 
			LoadMission.last_type_mission_played == 1 && 
			LoadMission.last_number_mission_played <=4)){
			
			return false;			
		}
		return true;
	}

	public void Activar()
	{
		master.transform.position = pointA.position;
		master.SetActive(false);
		masterRem.SetActive(false);
		
		if(IsTutorialPassed())
		{
			int adquiriendo = PlayerPrefs.GetInt("eventoBeZombie",0);
			// The timer starts only when the flag equals 1 and a last time exists. Otherwise both
			// panels stay hidden and Updating never runs.
			if(adquiriendo==1 &&  PlayerPrefs.HasKey("lasteventoBeZombie"))
			{
				lasttimeget = PlayerPrefs.GetInt("lasteventoBeZombie",(int)ConvertTime.convert_seconds(System.DateTime.Now));
				InvokeRepeating("Updating",0,1);
			}
		}
	}

	void Updating()
	{
		int now = (int)ConvertTime.convert_seconds(System.DateTime.Now);
		int elapsed =  now - lasttimeget;

		int delay = 360;
		// onPointB makes the slide-in happen once, until PlayEvent clears it.
		if(elapsed>=delay && onPointB==false)
		{
			master.SetActive(true);
			iTween.MoveTo(master,iTween.Hash("position",pointB.position,"time",1,"delay",0.1f,"easetype",iTween.EaseType.easeInBack));
			onPointB = true;

			
			myloader = FindObjectOfType(typeof(ui_loading_scene)) as ui_loading_scene;
			if(!myloader)
			{
				GameObject loaderObject = Instantiate(Resources.Load("Prefabs/UI_LOADING_SCENE")) as GameObject;
				myloader = loaderObject.GetComponent<ui_loading_scene>();
			}


			if(anim_zombie.isActiveAndEnabled)
			{
				Debug.Log("iszombie_!!!");
				anim_zombie.SetBool("isZombie",true);
			}

			
			
			anim_human.SetBool("isRunning",true);
			anim_human.SetBool("isZombie",false);
			
		}
		if(elapsed<delay)
		{
			masterRem.SetActive(true);
			// For example, elapsed 100 leaves 260 seconds, which integer division turns into 4
			// minutes and 20 seconds.
			int minutes = Mathf.FloorToInt((delay-elapsed)/60);
			int seconds = Mathf.FloorToInt(delay-elapsed - minutes*60);
			remembertext.text = LoadLanguage.gettext("PLAY AS A ZOMBIE EVERY 4 HOURS")+" ( "+minutes+"' "+seconds+"s "+LoadLanguage.gettext("LEFT")+" )";
			remembertext.Commit();

		}
	}

	public void PlayEvent()
	{
		lasttimeget = (int)ConvertTime.convert_seconds(System.DateTime.Now);
		PlayerPrefs.SetInt("lasteventoBeZombie",lasttimeget);

		//load the map!
		if(myloader)
		{
			// myloader is set only by Updating after the delay, so an earlier call saves the new
			// time but loads nothing.
			DeadHunter.MODE_MULTIPLAYER = true;
			DeadHunter.MODE_MULTIPLAYER_ISZOMBIE = true;

			int mapload = 1;
			int ismap2unlocked = SaveLoadData.loadInt("region_unlocked_2",0);		
			if(ismap2unlocked==1)
			{
				// With region 2 unlocked, Random.Range(0,2) returns 0 or 1, so map 2 is chosen
				// about half the time. Otherwise map 1 is used.
				int getmap = Random.Range(0,2);
				if(getmap==0)
					mapload = 2;
			}
			if(DeadHunter.sendGA){
				DeadHunter.counter_playbeZombie++;
			}
						


			DeadHunter.region_multiplayer = mapload;
			switch(mapload)
			{
				case 1:
					// The chosen region is stored before loading so the multiplayer scene can read
					// it.
					myloader.LoadScene ("room");				
				break;
				
				case 2:
					myloader.LoadScene ("room2");				
				break;
			}
			

			iTween.MoveTo(master,iTween.Hash("y",pointA.position.y,"time",1,"delay",0.1f,"easetype",iTween.EaseType.easeOutBack));
			onPointB = false;
			
		}
		
	}
}

/*
 * Drives the pre-level briefing screen. On wake it swaps in a broken-screen overlay for mission
 * type 3. On start it finds the auto-fire, mutant spawner and both cameras, hides the UI and
 * player cameras, fills the mission title and objective texts from LoadMission by mission type,
 * picks a target zombie and enables the start button. startGame later cancels the camera cycling,
 * optionally asks CameraBlack to activate, and half a second later restores the cameras, starts
 * auto-fire and destroys this controller.
 */
using UnityEngine;
using System;
public class TrailCrossBeforeLevelCtrl : MonoBehaviour
{
    public AutoFireCS autofire;
    createmutantes creamutantes;
    public GameObject CameraUI;
    public Camera CameraPlayer;
    public Transform camerarenderreference;

    public RenderTexture myrt; 
	Transform zombieseleccionado;
    public tk2dBaseSprite button_start;
    public BoxCollider button_start_collider;

    public GameObject cameraZombie;
    public GameObject BrokenScreen;

    public GameObject reward_obj;
    public GameObject record_obj;

    public bool isrecordvideo;
    public GameObject recordvideo_ON;
    public GameObject recordvideo_OFF;
    
    public tk2dSprite weather_sprite;
    public tk2dTextMesh misiontitle_text;
    public tk2dTextMesh killobjetive_text;

    /// <summary>
    /// Awake runs before Start, so the overlay swap is in place before the briefing is built.
    /// </summary>
    void Awake()
    {
        if(LoadMission.mission_type == 3)
        {cameraZombie.SetActive(false);
            BrokenScreen.SetActive(true);
        }
    }
	// Use this for initialization
	void Start ()
    {
        autofire = FindObjectOfType<AutoFireCS>().GetComponent<AutoFireCS>();
        creamutantes = FindObjectOfType<createmutantes>().GetComponent<createmutantes>();
        CameraUI = GameObject.Find("CameraGUI");
        CameraPlayer = GameObject.Find("CameraPlayer").GetComponent<Camera>();
        CameraUI.SetActive(false);
        CameraPlayer.enabled = false;

        string misiontitle = string.Empty;
        string killobjetive = string.Empty;

        switch (LoadMission.mission_type)
        {
            case 1://normal mission
                misiontitle = LoadLanguage.gettext("DAY")+" "+LoadMission.number_mission;
                // With human_died_permitted above 1 the objective is misiontext2. Otherwise an
                // objective of 1 gives the KILL and ONE ZOMBIE texts, and an objective of 5, for
                // example, gives the KILL text, 5, and the ZOMBIESS text.
                killobjetive = LoadMission.human_died_permitted > 1 ? LoadLanguage.gettext("misiontext2") : LoadMission.mission_zombies_objetive == 1 ? LoadLanguage.gettext("KILL")+" "+LoadLanguage.gettext("ONE ZOMBIE") : LoadLanguage.gettext("KILL")+" "+LoadMission.mission_zombies_objetive + " "+LoadLanguage.gettext("ZOMBIESS");

                weather_sprite.gameObject.SetActive(true);
                // Only sunny, rain and night show the weather icon, with sprite ids 1, 0 and 2;
                // any other value hides it.
                switch (LoadMission.weather)
                {
                    case "sunny":
                        weather_sprite.spriteId = 1;
                        break;
                    case "rain":
                        weather_sprite.spriteId = 0;
                        break;
                    case "night":
                        weather_sprite.spriteId = 2;
                        break;
                    default:
                        weather_sprite.gameObject.SetActive(false);
                        break;
                }
                break;

            case 4://Diary Mission
                // The weapon names must be loaded before temporal_arma_cedida_id is used as an
                // index into arma_name.
                if(!WeaponsManager.weapons_loaded)
                WeaponsManager.Load_armas();

                misiontitle = LoadLanguage.gettext("DAILY MISSION");
                killobjetive = WeaponsManager.arma_name[LoadMission.temporal_arma_cedida_id];
                break;

            case 3:
                int mision_secundaria = LoadMission.tipo3_mision_secundaria(LoadMission.mission_map, 3, LoadMission.number_mission);
                // A secondary mission value outside 0 to 3 leaves the title empty.
                switch (mision_secundaria)
                {
                    case 0:
                        misiontitle = LoadLanguage.gettext("WHERE ARE THE ZOMBIES");
                        break;
                    case 1:
                        misiontitle = LoadLanguage.gettext("HELICOPTER");
                        break;
                    case 2:
                        misiontitle = LoadLanguage.gettext("PARTY ZOMBIE");
                        break;
                    case 3:
                        misiontitle = LoadLanguage.gettext("SPEEDY ZOMBIE");
                        break;

                }
                killobjetive = LoadMission.mission_zombies_objetive == 1 ? LoadLanguage.gettext("KILL") + " " + LoadLanguage.gettext("ONE ZOMBIE") : LoadLanguage.gettext("KILL") + " " + LoadMission.mission_zombies_objetive + " " + LoadLanguage.gettext("ZOMBIESS");

                break;
            case 2:

                misiontitle = LoadLanguage.gettext("SUPERZOMBIE'S DAY") +": "+ZombiesNames.NombreDelZombie(LoadMission.mission_id_superzombie);
                // A superzombie id of 0 leaves the objective line blank.
                killobjetive = LoadMission.mission_id_superzombie == 0 ? string.Empty :LoadLanguage.gettext("misiontext1");

                break;
        }
        // Mission types not matched above leave both texts empty; Commit is needed for tk2d to
        // show the new strings.
        misiontitle_text.text = misiontitle;
        misiontitle_text.Commit();
        killobjetive_text.text = killobjetive;
        killobjetive_text.Commit();
      
		// Random.Range with int bounds excludes the maximum, so any index of the list can be
		// chosen. With a single entry index 0 is used, and the list must hold at least one zombie.
		if(creamutantes.zombiesObjetive.Count > 1)
			zombieseleccionado = creamutantes.zombiesObjetive[UnityEngine.Random.Range(0,creamutantes.zombiesObjetive.Count)].transform;
		else
			zombieseleccionado = creamutantes.zombiesObjetive[0].transform;
		

        // The button is dimmed and its collider disabled, then activeButton restores full white
        // and re-enables the collider in the same call.
        button_start.color = new Color(1,1,1,0.2f);
        button_start_collider.enabled = false;
        activeButton();

        if (!DeadHunter.show_everyplay) record_obj.SetActive(false);
    }

    void press_record()
    {
        // Toggles isrecordvideo and shows only the matching ON or OFF indicator.
        if(isrecordvideo)
        {
            recordvideo_OFF.SetActive(true);
            recordvideo_ON.SetActive(false);
            isrecordvideo = false;
        }
        else
        {
            recordvideo_OFF.SetActive(false);
            recordvideo_ON.SetActive(true);
            isrecordvideo = true;
        }
    }

    void activeButton()
    {
        button_start.color = Color.white;
        button_start_collider.enabled = true;
    }

    void update_cam()
    {

        camerarenderreference.position = creamutantes.zombiesObjetive[UnityEngine.Random.Range(0, creamutantes.zombiesObjetive.Count)].transform.position;
        // update_cam reschedules itself every 1.5 to 3.5 seconds, moving the render reference to a
        // random target zombie each time, until startGame cancels it.
        Invoke("update_cam", UnityEngine.Random.Range(1.5f,3.5f));
    }
    void Update()
    {
      
    }
    void startGame()
    {
        CancelInvoke("update_cam");
        float tiempoesperar = 0.5f;

        GameObject camblack = GameObject.Find("CameraBlack");
        // Both branches wait the same 0.5 seconds before startGame2; they differ only in whether
        // CameraBlack is sent activar first.
        if(camblack)
        {
            camblack.SendMessage("activar", SendMessageOptions.DontRequireReceiver);
            Invoke("startGame2", tiempoesperar);
        }
        else
            Invoke("startGame2", tiempoesperar);
    }

    void startGame2()
    {
        CameraUI.SetActive(true);
        CameraPlayer.enabled = true;
        autofire.startgame();
        Destroy(gameObject);
    }
}

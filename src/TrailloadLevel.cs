/*
 * Starts trial missions by calling carga_mision to fill the static LoadMission fields from a
 * mission text, then overriding them with a fixed borrowed weapon, updating counters in
 * SaveLoadData and PlayerPrefs, and loading a game scene. carga_mision picks a source (a named
 * file, an asset bundle, Resources, or a .txt under SaveMissions.filepath) and resets every
 * mission field. It then parses one ';'-separated line at a time into those fields. The weapon
 * overrides must be written after carga_mision, because it clears them. Extreme modes then halve
 * story rewards, speed up and reskin people, and raise recommended power.
 */
using UnityEngine;
public class TrailloadLevel : MonoBehaviour
{
    /// <summary>
    /// Region passed to carga_mision by load_scene_trial; with missionFile_Num3 = 1 it selects
    /// "scenes/5/4/mission_5_4_1".
    /// </summary>
    public static int missionFile_Num1 = 5;
    /// <summary>
    /// Mission number passed to carga_mision by load_scene_trial.
    /// </summary>
    public static int missionFile_Num3 = 1;
    /// <summary>
    /// Id of the weapon that load_scene_trial sets as the borrowed weapon.
    /// </summary>
    public static int weapon_ID = 5;
    /// <summary>
    /// Suffix appended to SaveLoadData keys, so with 2 the key becomes
    /// "last_type_mission_selected2".
    /// </summary>
    public static int previewSceneNum = 2;

    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// Prepares and launches the main trial: mission type 4 from region missionFile_Num1, number
    /// missionFile_Num3, with weapon_ID at level 4 in all four stats, then loads "room5".
    /// </summary>
    public static void load_scene_trial()
    {
        LoadMission.last_type_mission_selected = 4;
        SaveLoadData.saveInt("last_type_mission_selected" + previewSceneNum.ToString(), 4);

        // An empty file name makes carga_mision build the path from the numbers instead of reading
        // a named file.
        carga_mision(string.Empty, missionFile_Num1, 4, missionFile_Num3);

        // These assignments must come after carga_mision, which resets armamento_especifico to
        // false and all weapon values to 0.
        LoadMission.armamento_especifico = true;
        LoadMission.temporal_arma_cedida_id = weapon_ID;
        LoadMission.temporal_level_power_arma_cedida = 4;
        LoadMission.temporal_level_capacity_arma_cedida = 4;
        LoadMission.temporal_level_stability_arma_cedida = 4;
        LoadMission.temporal_level_zoom_arma_cedida = 4;

        // last_type_mission_selected was just set to 4, so only the stored couldplay_daily flag
        // decides this branch.
        if (LoadMission.last_type_mission_selected == 4 && SaveLoadData.loadInt("couldplay_daily_" + previewSceneNum.ToString(), 0) != 0)
        {
            SaveLoadData.saveInt("couldplay_daily_" + previewSceneNum.ToString(), 0);
            int partidasjugadas = SaveLoadData.loadInt("partidasjugadas_" + previewSceneNum.ToString(), 0);
            // mission_map is the value carga_mision read from the mission header, so this key
            // depends on the call above having run.
            SaveLoadData.saveInt("last_partidasjugadas_" + LoadMission.mission_map.ToString(), partidasjugadas);
        }

        DeadHunter.MODE_LEVEL_EDITOR = false;
        DeadHunter.is_ui_window_opened = true;
        
        // Counts launches in PlayerPrefs "clics": a stored 3 becomes 4.
        int clics = PlayerPrefs.GetInt("clics", 0);

        PlayerPrefs.SetInt("clics", clics + 1);

        DeadHunter.partidasjugadas++;
        load_game_scene();
    }

    /// <summary>
    /// Loads the fixed scene "room5" with the mission data already placed in LoadMission.
    /// </summary>
    private static void load_game_scene()
    {
        string scenename = "room5";
        Application.LoadLevel(scenename);
    }


    /// <summary>
    /// Same flow as load_scene_trial but with literal values: mission type 3 from region 1, number
    /// 2, weapon 5 at level 4, and the scene "room" instead of "room5".
    /// </summary>
    public static void load_Extra_trial()
    {
        LoadMission.last_type_mission_selected = 3;
        SaveLoadData.saveInt("last_type_mission_selected" + previewSceneNum.ToString(), 3);

        carga_mision(string.Empty, 1, 3, 2);

        LoadMission.armamento_especifico = true;
        LoadMission.temporal_arma_cedida_id = 5;
        LoadMission.temporal_level_power_arma_cedida = 4;
        LoadMission.temporal_level_capacity_arma_cedida = 4;
        LoadMission.temporal_level_stability_arma_cedida = 4;
        LoadMission.temporal_level_zoom_arma_cedida = 4;

        if (LoadMission.last_type_mission_selected == 3 && SaveLoadData.loadInt("couldplay_daily_" + previewSceneNum.ToString(), 0) != 0)
        {
            SaveLoadData.saveInt("couldplay_daily_" + previewSceneNum.ToString(), 0);
            int partidasjugadas = SaveLoadData.loadInt("partidasjugadas_" + previewSceneNum.ToString(), 0);
            SaveLoadData.saveInt("last_partidasjugadas_" + LoadMission.mission_map.ToString(), partidasjugadas);
        }

        DeadHunter.MODE_LEVEL_EDITOR = false;
        DeadHunter.is_ui_window_opened = true;
               
        int clics = PlayerPrefs.GetInt("clics", 0);

        PlayerPrefs.SetInt("clics", clics + 1);

        DeadHunter.partidasjugadas++;

        // The scene is loaded directly here rather than through load_game_scene, which would load
        // "room5".
        Application.LoadLevel("room");
    }


    /// <summary>
    /// Fills every static LoadMission mission field from one mission text. The caller passes
    /// region, mission type and mission number, and optionally a file name. Any exception, such as
    /// a missing file or a bad number, is caught and logged, and fields already assigned keep their
    /// values.
    /// </summary>
    public static void carga_mision(string manualfilename, int region, int typemission, int numberofmision)
    {
        try
        {
            // Zero in any argument is treated as 1, so (0, 0, 0) reads mission_1_1_1.
            if (region == 0) region = 1;
            if (typemission == 0) typemission = 1;
            if (numberofmision == 0) numberofmision = 1;

            System.IO.StreamReader file;

            // A file name reads SaveMissions.filepath + "scenes/region/type/" + name after
            // SaveMissions.checkpath runs.
            if (manualfilename != string.Empty)
            {
                SaveMissions.checkpath();

                string path = SaveMissions.filepath + "scenes/" + region.ToString() + "/" + typemission.ToString() + "/" + manualfilename;
                file = new System.IO.StreamReader(path);
            }
            else
            {
                // For region 1, type 3, number 2 this gives "scenes/1/3/mission_1_3_2".
                string resourcePath = "scenes/" + region.ToString() + "/" + typemission.ToString() + "/mission_" + region.ToString() + "_" + typemission.ToString() + "_" + numberofmision.ToString();
                if (DeadHunter.MODE_LEVEL_LOADFROMRESOURCES)
                {

                    AssetBundle dynAssetBundle = AssetBundleManager.getAssetBundle();
                    TextAsset asset = new TextAsset();
                    bool loadLocal = true;

             
                    // The asset bundle is tried only when it exists and FirstLoadFromAssetBundle
                    // is set. Its asset is used only if LoadMission.checkmission accepts its text;
                    // otherwise loadLocal stays true and Resources is used.
                    if (dynAssetBundle && DeadHunter.FirstLoadFromAssetBundle)
                    {
                        string assetName = "mission_" + region.ToString() + "_" + typemission.ToString() + "_" + numberofmision.ToString();

                        TextAsset cachedAsset = dynAssetBundle.Load(assetName, typeof(TextAsset)) as TextAsset;
                        if (cachedAsset)
                        {
                            bool checkmision = LoadMission.checkmission(cachedAsset.text);

                            Debug.LogWarning("carga_mision FROM CACHE, CHECKED:" + checkmision);

                            if (checkmision == true)
                            {
                                Debug.Log("carga_mision, CACHE ASSET BUNDLE:" + assetName);

                                asset = cachedAsset;
                                loadLocal = false;
                            }
                        }

                    }

                    if (loadLocal)
                    {
                        
                        asset = (TextAsset)Resources.Load(resourcePath,typeof(TextAsset));

                        // In zombie multiplayer the built-in asset is replaced by one from
                        // "scenes/beZombie/region/mission_number", a path that leaves out the
                        // mission type.
                        if (DeadHunter.MODE_MULTIPLAYER && DeadHunter.MODE_MULTIPLAYER_ISZOMBIE)
                        {
                            resourcePath = "scenes/beZombie/" + region.ToString() + "/mission_" + numberofmision.ToString();

                            asset = (TextAsset)Resources.Load(resourcePath, typeof(TextAsset));

                            Debug.LogWarning("cargandomultiplayer mission:" + resourcePath);
                            
                        }
                        LoadMission.checkmission(asset.text);
                    }
                    
                    // The text asset's bytes are wrapped in a stream so that every source is read
                    // by the same StreamReader loop below.
                    System.IO.Stream stream = new System.IO.MemoryStream(asset.bytes);
                    file = new System.IO.StreamReader(stream);
                }

                else
                    file = new System.IO.StreamReader(SaveMissions.filepath + resourcePath + ".txt");
            }
            // Every field is reset and every list recreated before parsing. Values from an earlier
            // mission therefore cannot survive, and optional fields absent from the file stay 0.
            LoadMission.number_mission = numberofmision;

            // Line counter that selects the parser: 0 is the header, 1 the scene settings, 2 the
            // player spawn, and each later line is one person.
            int contador = 0;
            
            LoadMission.mission_map = region;
            LoadMission.mission_id = 0;

            LoadMission.mission_type = 0;
            LoadMission.mission_daytext = string.Empty;
            LoadMission.mission_description = string.Empty;
            LoadMission.mission_reward = 0;
            LoadMission.mission_recomended_power = 0;
            LoadMission.mission_recomended_stability = 0;
            LoadMission.mission_recomended_zoom = 0;
            LoadMission.mission_recomended_capacity = 0;
            LoadMission.mission_zombies_objetive = 0;
            LoadMission.mission_recomended_infrared = 0;
            LoadMission.human_died_permitted = 0;
            LoadMission.unblock_next_type = 0;
            LoadMission.unblock_next_map = 0;
            LoadMission.initialposXoffset = 0;

            LoadMission.initialrotation = new Vector3();
            LoadMission.SpawnPlayerID = 0;
            LoadMission.helicopter = 0;
            LoadMission.helicopterTime = 0;
            LoadMission.CarPathId = 0;

            LoadMission.aumento_rank = 0;
            LoadMission.mission_recomended_obligatorio = 0;

            LoadMission.mission_id_superzombie = 0;

   
            LoadMission.person_initial_position = new System.Collections.Generic.List<int>();
            LoadMission.person_objetive_position = new System.Collections.Generic.List<int>();   
            LoadMission.waypoint_intermedio_1 = new System.Collections.Generic.List<int>();
            LoadMission.waypoint_intermedio_2 = new System.Collections.Generic.List<int>();
            LoadMission.waypoint_intermedio_3 = new System.Collections.Generic.List<int>();
            LoadMission.person_initial_rotation = new System.Collections.Generic.List<float>();
            LoadMission.person_type_human = new System.Collections.Generic.List<int>();
            LoadMission.person_initial_animation_id = new System.Collections.Generic.List<int>();
            LoadMission.person_cuerpo = new System.Collections.Generic.List<int>();
            LoadMission.is_objetive = new System.Collections.Generic.List<int>();
            LoadMission.initial_speed = new System.Collections.Generic.List<float>();
            LoadMission.start_to_up = new System.Collections.Generic.List<float>();
            LoadMission.start_to_walk = new System.Collections.Generic.List<float>();
            LoadMission.waittimes0 = new System.Collections.Generic.List<float>();
            LoadMission.waittimes1 = new System.Collections.Generic.List<float>();
            LoadMission.waittimes2 = new System.Collections.Generic.List<float>();

            LoadMission.armamento_especifico = false;
            LoadMission.temporal_arma_cedida_id = 0;
            LoadMission.temporal_level_power_arma_cedida = 0;
            LoadMission.temporal_level_capacity_arma_cedida = 0;
            LoadMission.temporal_level_stability_arma_cedida = 0;
            LoadMission.temporal_level_zoom_arma_cedida = 0;

            // Once set to true this stays true for the rest of the file, and it also drives the
            // power increase after the loop.
            bool modoextremo = false;
            using (file)
            {
                string line;
                while ((line = file.ReadLine()) != null)
                {
                    // Values are read from fixed positions in the split line, mostly odd indexes.
                    // A line with too few parts throws and ends loading through the catch.
                    string[] parts = line.Split(';');

                    switch(contador)
                    {
                        case 0: // tipo de misión y fecha
                            LoadMission.mission_map = System.Int32.Parse(parts[1]);
                            LoadMission.mission_id = System.Int32.Parse(parts[1]);
                            LoadMission.mission_type = System.Int32.Parse(parts[3]);
                            LoadMission.mission_daytext = parts[4]; // texto dia
                            LoadMission.mission_description = parts[5];
                            LoadMission.mission_reward = System.Int32.Parse(parts[7]);

                       
                            // Map 5 uses the MODE_EXTREMEv2 flag and every other map uses
                            // MODE_EXTREME. The same split decides modoextremo below.
                            if (LoadMission.mission_map != 5)
                            {
                                if (DeadHunter.MODE_EXTREME && LoadMission.mission_type == 1) // mision story
                                    if (!DeadHunter.MODE_TEST_LOCALMISSION && !DeadHunter.MODE_LEVEL_LOCAL_EDITOR) // mision no es de testeo
                                        LoadMission.mission_reward = Mathf.CeilToInt(LoadMission.mission_reward * 0.5f);
                            }
                            else
                            {
                                if (DeadHunter.MODE_EXTREMEv2 && LoadMission.mission_type == 1) // mision story
                                    if (!DeadHunter.MODE_TEST_LOCALMISSION && !DeadHunter.MODE_LEVEL_LOCAL_EDITOR) // mision no es de testeo
                                        LoadMission.mission_reward = Mathf.CeilToInt(LoadMission.mission_reward * 0.5f);
                            }
                            
                            

                            LoadMission.mission_recomended_power = float.Parse(parts[9]);
                            LoadMission.mission_recomended_stability = float.Parse(parts[11]);
                            LoadMission.mission_recomended_zoom = float.Parse(parts[13]);
                            LoadMission.mission_recomended_capacity = System.Int32.Parse(parts[15]);
                            LoadMission.mission_recomended_infrared = float.Parse(parts[17]);

                            // The stored rank increase is the file value scaled by
                            // DeadHunter.multiplicador_rank: 2 with a multiplier of 1.5 gives 3.
                            LoadMission.aumento_rank = float.Parse(parts[19]) * DeadHunter.multiplicador_rank;
                            LoadMission.mission_recomended_obligatorio = System.Int32.Parse(parts[21]);
                            break;

                        case 1: // 21 restantes: 0_0_0_scenename_weather
                            LoadMission.mission_zombies_objetive = System.Int32.Parse(parts[1]);
                            LoadMission.human_died_permitted = System.Int32.Parse(parts[3]);
                            LoadMission.unblock_next_type = System.Int32.Parse(parts[5]);
                            LoadMission.unblock_next_map = System.Int32.Parse(parts[7]);
                            LoadMission.scenename = parts[9];
                            LoadMission.weather = parts[11];

                            // Helicopter, helicopter time and car path are optional trailing
                            // fields. Shorter lines skip them and keep the reset value 0.
                            if (parts.Length > 13)
                            {
                                // fix retrocompa
                                LoadMission.helicopter = int.Parse(parts[13]);
                                Debug.Log("loadmision helicopter");

                                if (parts.Length > 15)
                                    int.TryParse(parts[15], out LoadMission.helicopterTime);
                            }

                            if (parts.Length > 17)
                            {
                                LoadMission.CarPathId = int.Parse(parts[17]);
                                if (LoadMission.CarPathId != 0) Debug.Log("loadmision car in the scene");
                            }
                            
                            break;

                        case 2: // 22 restantes: 700_0_25_1_5
                            LoadMission.initialposXoffset = System.Single.Parse(parts[1]);                   
                            // The rotation uses three adjacent parts, 3 to 5, not the odd-index
                            // pattern used elsewhere.
                            LoadMission.initialrotation = new Vector3(System.Single.Parse(parts[3]),System.Single.Parse(parts[4]),System.Single.Parse(parts[5]));
                            LoadMission.SpawnPlayerID = System.Int32.Parse(parts[7]);

                            // A longer spawn line gives the mission its own borrowed weapon and
                            // levels. Callers such as load_scene_trial overwrite these after this
                            // method returns.
                            if (parts.Length > 9)
                            {
                                LoadMission.armamento_especifico = true;
                                LoadMission.temporal_arma_cedida_id = System.Int32.Parse(parts[9]);
                                LoadMission.temporal_level_power_arma_cedida = System.Int32.Parse(parts[11]);
                                LoadMission.temporal_level_capacity_arma_cedida = System.Int32.Parse(parts[13]);
                                LoadMission.temporal_level_stability_arma_cedida = System.Int32.Parse(parts[15]);
                                LoadMission.temporal_level_zoom_arma_cedida = System.Int32.Parse(parts[17]);
                            }
                            break;


                        // Each remaining line adds one entry to every person list, so all these
                        // lists share the same index per person.
                        default:
                            LoadMission.person_initial_position.Add(int.Parse(parts[1]));
                            LoadMission.person_objetive_position.Add(int.Parse(parts[3]));

                            LoadMission.waypoint_intermedio_1.Add(int.Parse(parts[5]));
                            // The three intermediate waypoints are adjacent parts 5 to 7, and the
                            // wait times below are parts 25 to 27.
                            LoadMission.waypoint_intermedio_2.Add(int.Parse(parts[6]));
                            LoadMission.waypoint_intermedio_3.Add(int.Parse(parts[7]));
                            LoadMission.person_initial_rotation.Add(float.Parse(parts[9]));
                            LoadMission.person_type_human.Add(int.Parse(parts[11]));
                            LoadMission.is_objetive.Add(int.Parse(parts[13]));
                            LoadMission.person_initial_animation_id.Add(int.Parse(parts[15]));
                            int cuerpo = int.Parse(parts[17]);
                            LoadMission.person_cuerpo.Add(cuerpo);

                            // A body id above 20 marks the mission's superzombie. If several
                            // people qualify, the last one read is kept.
                            if (cuerpo > 20)
                            {
                                LoadMission.mission_id_superzombie = cuerpo;
                                Debug.Log("superzombie:"+LoadMission.mission_id_superzombie);
                            }

                            LoadMission.initial_speed.Add(float.Parse(parts[19]));
                            LoadMission.start_to_up.Add(float.Parse(parts[21]));
                            LoadMission.start_to_walk.Add(float.Parse(parts[23]));
                            LoadMission.waittimes0.Add(float.Parse(parts[25]));
                            LoadMission.waittimes1.Add(float.Parse(parts[26]));
                            LoadMission.waittimes2.Add(float.Parse(parts[27]));
                            break;
                    }

                    // Runs after every line but acts only once a person exists. It adjusts the
                    // person just added, at the last index.
                    if (LoadMission.person_type_human.Count > 0)
                    {
                        int numero = LoadMission.person_type_human.Count - 1;

                        if (LoadMission.mission_map != 5)
                        {
                            if (DeadHunter.MODE_EXTREME)
                                modoextremo = true;
                        }
                        else
                        {
                            if (DeadHunter.MODE_EXTREMEv2)
                                modoextremo = true;
                        }
                        
                        if (modoextremo)
                            if (!DeadHunter.MODE_TEST_LOCALMISSION && !DeadHunter.MODE_LEVEL_LOCAL_EDITOR)
                                if (LoadMission.initial_speed[numero] > 0)
                                    LoadMission.initial_speed[numero] = Mathf.Max(0.7f, LoadMission.initial_speed[numero] + 0.25f);

                        if (modoextremo)
                            if (LoadMission.person_type_human[numero] != 0)
                                if (!DeadHunter.MODE_TEST_LOCALMISSION && !DeadHunter.MODE_LEVEL_LOCAL_EDITOR)
                                {
                                    // Outside test modes, people with a non-zero human type and
                                    // body id 9 or less are remapped to another body id. Ids above
                                    // 9 are left unchanged.
                                    if (LoadMission.person_cuerpo[numero] <= 9)
                                    {
                                        switch (LoadMission.person_cuerpo[numero])
                                        {

                                            case 0:// civilian man
                                                LoadMission.person_cuerpo[numero] = 21;
                                                break;
                                            case 1:// geisha
                                                LoadMission.person_cuerpo[numero] = 22;
                                                break;
                                            case 2:// policia asiatic
                                                LoadMission.person_cuerpo[numero] = 35;
                                                break;
                                            case 3:// tramp man
                                                LoadMission.person_cuerpo[numero] = 34;
                                                break;
                                            case 4:// people
                                            // Id 4 and any id not listed, which can only be
                                            // negative here, map to 36 when the weather is not
                                            // exactly "sunny" and to 30 when it is.
                                            default:
                                                if (LoadMission.weather != "sunny")
                                                    LoadMission.person_cuerpo[numero] = 36;
                                                else
                                                    LoadMission.person_cuerpo[numero] = 30;
                                                break;
                                            case 5:// nurse
                                                LoadMission.person_cuerpo[numero] = 26;
                                                break;
                                            case 6:// tramp woman
                                                LoadMission.person_cuerpo[numero] = 29;
                                                break;
                                            case 7:// tramp man 2
                                                LoadMission.person_cuerpo[numero] = 28;
                                                break;                                        
                                            case 8:// tramp woman 2
                                                LoadMission.person_cuerpo[numero] = 32;
                                                break;
                                            case 9:// policia
                                                LoadMission.person_cuerpo[numero] = 30;
                                                break;

                                        }
                                    }
                                    
                                }
                    }

                    contador++;
                }

                // Runs once after all lines are read: extreme mode adds 100 to the recommended
                // power, so 40 becomes 140.
                if (modoextremo)
                    if (!DeadHunter.MODE_TEST_LOCALMISSION && !DeadHunter.MODE_LEVEL_LOCAL_EDITOR)
                        LoadMission.mission_recomended_power = 100.0f+LoadMission.mission_recomended_power;

                // For missions whose file type is 3, recommended power grows with the day number
                // and the stored "vueltas" count for the map. Power 50 on day 4 with 2 vueltas
                // gives 50 + 2 + 60 = 112.
                if (LoadMission.mission_type == 3)
                {
                    int vueltas = PlayerPrefs.GetInt("vueltas"+LoadMission.mission_map.ToString(), 0);
                    
					int day=1;
					// When mission_daytext is not a number, TryParse sets day to 0, so only the
					// vueltas term is added.
					int.TryParse(LoadMission.mission_daytext,out day);
					
                    LoadMission.mission_recomended_power = LoadMission.mission_recomended_power + (0.5f * day) + 
                        (vueltas*30);
                }
            }

                file.Close();
        }
        catch (System.Exception e)
        {
            Debug.Log("error al cargar la mission");
        }
    }
}

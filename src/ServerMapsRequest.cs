using System.IO;
using UnityEngine;

/// <summary>
/// Holds the level chosen in the level lists (local_mapainfo_selected) and plays it as a local test
/// mission: play_external_mission reads its file from myLocalScenes/ and loads the scene that the
/// file names (field 9 of its second line), the game scene loading the mission from DeadHunter.TestScene.
/// </summary>
public class ServerMapsRequest : MonoBehaviour {

	public mapainfo local_mapainfo_selected = new mapainfo();

	public void play_external_mission () {
		SaveMissions.checkpath();
		string missionText = File.ReadAllText(SaveMissions.filepath + "myLocalScenes/" + local_mapainfo_selected.path + ".txt");
		if(!LoadMission.checkmission(missionText)){
			Debug.Log("error al cargar la mission " + local_mapainfo_selected.path);
			return;
		}
		ServerMaps.local_map_selected = local_mapainfo_selected;
		DeadHunter.TestScene = local_mapainfo_selected.path;
		DeadHunter.MODE_TEST_LOCALMISSION = true;
		LoadMission.localfilename = local_mapainfo_selected.path;
		LoadMission.mission_description = local_mapainfo_selected.description;
		LoadMission.scenename = missionText.Split('\n')[1].Split(';')[9].Trim();
		DeadHunter.is_ui_window_opened = false;
		Debug.Log("play external mission " + local_mapainfo_selected.path + " in " + LoadMission.scenename);
		Application.LoadLevel(LoadMission.scenename);
	}
}

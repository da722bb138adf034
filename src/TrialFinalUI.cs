/*
 * Ends a trial from the UI: marks the weapon trial as passed, sets hearts to 9, resets the
 * last-played mission to map 1, sets money to 150 and loads "main". The next-trial button does
 * exactly the same.
 */
using UnityEngine;

public class TrialFinalUI : MonoBehaviour 
{
    public void go_to_main_menu()
    {
        TrialDataSave.HasPassWeaponTrialScenes = true;

		EncryptedPlayerPrefs.SetInt("actual_hearts", 9);

		LoadMission.last_map_played = 1;
		LoadMission.last_number_mission_played = 1;
		LoadMission.last_mission_number_selected = 0;
		LoadMission.number_mission = 1;

		SaveLoadData.saveInt("last_map_selected",1,false);

		clearMoney();
		
		Application.LoadLevel("main");
    }

	public void go_to_next_Trial()
	{
		go_to_main_menu();
	}
	
	private void clearMoney()
	{		
		SaveLoadData.saveInt("money", 150, true);
    }
}

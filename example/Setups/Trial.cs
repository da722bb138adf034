// The trial's screens as their scenes hold them.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// The pre-level screen sits in the level scene, which opens once a mission is loaded: the one given by set: steps,
		// else the trial's (as load_scene_trial reads it). The cameras and the player's AutoFireCS are in that scene, not in
		// the screen (it is removed when play starts); createmutantes builds the mission's objective persons.
		static void Setup_TrailCrossBeforeLevelCtrl(GameObject root, TrailCrossBeforeLevelCtrl screen)
		{
			if (LoadMission.mission_type == 0)
				TrailloadLevel.carga_mision(string.Empty, TrailloadLevel.missionFile_Num1, 4, TrailloadLevel.missionFile_Num3);
			screen.CameraUI.name = "CameraGUI";
			screen.CameraUI.transform.SetParent(null);
			screen.CameraPlayer.transform.SetParent(null);
			screen.autofire.transform.SetParent(null);
			new GameObject("mutantes").AddComponent<createmutantes>();
			// The weather sprite's collection, in the order of the ids the screen sets (rain 0, sunny 1, night 2); the start button's sprite.
			foreach (string weather in new[] { "weather_rain", "weather_sunny", "weather_night" })
				screen.weather_sprite.GetSpriteIdByName(weather);
			screen.button_start.SetSprite("button_start");
		}
	}
}

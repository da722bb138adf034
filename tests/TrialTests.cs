/*
 * Tests mission loading for trials, the pre-level screen and the trial-end screen. carga_mision
 * fills LoadMission's static fields from a mission, so the tests read those statics after it runs.
 * The DeadHunter mode flags must be set before that call. LocalMission writes a mission file under
 * SaveMissions.filepath for the "local.txt" loads. LentWeapon checks the lent-weapon fields. The
 * pre-level tests load a mission first, then overwrite type, weather or number so the screen reads
 * the new values.
 */
using System.IO;
using Example;
using UnityEngine;
using Xunit;

public class TrialTests
{
	// A short type-1 mission of the given map: no helicopter, car or lent weapon; one moving zombie.
	static void LocalMission(int map, string weatherTail = "")
	{
		// checkpath is called before filepath is used to build the directory and file paths.
		SaveMissions.checkpath();
		Directory.CreateDirectory(SaveMissions.filepath + "scenes/1/1");
		// Values follow their names, separated by semicolons. The first line gives map, type 1 and
		// reward 15. The second gives sunny weather plus the optional tail. The third is the
		// spawn, and the fourth the single person, with speed 0.5.
		File.WriteAllText(SaveMissions.filepath + "scenes/1/1/local.txt",
			"map;" + map + ";type;1;3;DAY THREE;reward;15;power;10;stability;1;zoom;1;capacity;2;infrared;0;rank;0.02;obligatory;0\n" +
			"objective;1;humans_died;0;next_type;0;next_map;0;scene;room;weather;sunny" + weatherTail + "\n" +
			"offsetX;0;rotation;0;0;0;spawn;0\n" +
			"pos;1;target;2;waypoints;0;0;0;rotation;0;type;1;objective;1;animation;0;body;0;speed;0.5;up;0;walk;0;wait;0;0;0\n");
	}

	static void LentWeapon(int id, int level)
	{
		// Checks the lent flag and id, and that power, capacity, stability and zoom all equal the
		// given level.
		Assert.True(LoadMission.armamento_especifico);
		Assert.Equal(id, LoadMission.temporal_arma_cedida_id);
		Assert.Equal(new[] { level, level, level, level }, new[] { LoadMission.temporal_level_power_arma_cedida, LoadMission.temporal_level_capacity_arma_cedida,
			LoadMission.temporal_level_stability_arma_cedida, LoadMission.temporal_level_zoom_arma_cedida });
	}

	[Theory]
	[InlineData("TrailloadLevel")]
	[InlineData("StoryControl")]
	public void Trial_load_reads_mission_5_4_1_lends_weapon_5_at_level_4_counts_the_play_and_loads_room5(string screen)
	{
		Scenes.Start();
		// clics starts at 2 and the trial raises it to 3. DeadHunter.partidasjugadas counts one
		// play.
		PlayerPrefs.SetInt("clics", 2);
		var s = Scenes.Build(screen);
		Player.Do(s, "load_scene_trial", TextWriter.Null);
		Host.Run(0.1f);
		Assert.Equal(4, LoadMission.mission_type);
		Assert.Equal(5, LoadMission.mission_map);
		Assert.Equal("HUNT WITH THE ROCKET LAUNCHER", LoadMission.mission_description);
		Assert.Equal(120, LoadMission.mission_reward);
		// These arrays hold one value per person, three in all. The second person's body, 25, is
		// also the mission's superzombie id.
		Assert.Equal(new[] { 3, 4, 1 }, LoadMission.person_initial_position);
		Assert.Equal(new[] { 6, 0, 0 }, LoadMission.waypoint_intermedio_2);
		Assert.Equal(new[] { 1, 1, 0 }, LoadMission.is_objetive);
		Assert.Equal(new[] { 3, 25, 5 }, LoadMission.person_cuerpo);
		Assert.Equal(25, LoadMission.mission_id_superzombie);
		Assert.Equal(new[] { 0.4f, 0.3f, 0.5f }, LoadMission.initial_speed);
		Assert.Equal(new[] { 2f, 0f, 0f }, LoadMission.waittimes1);
		LentWeapon(5, 4);
		Assert.Equal(3, PlayerPrefs.GetInt("clics"));
		Assert.Equal(1, DeadHunter.partidasjugadas);
		Assert.Contains("Application.LoadLevel(room5)", Host.log);
	}

	[Fact]
	public void Extra_trial_loads_mission_1_3_2_with_the_type_3_power_rule_and_loads_room()
	{
		Scenes.Start();
		// With vueltas1 = 2 the rule gives 20 + 2 + 60 = 82. clics is unset here, so the extra
		// trial leaves it at 1.
		PlayerPrefs.SetInt("vueltas1", 2);
		Player.Do(Scenes.Build<TrailloadLevel>(), "load_Extra_trial", TextWriter.Null);
		Host.Run(0.1f);
		Assert.Equal(3, LoadMission.mission_type);
		Assert.Equal(2, LoadMission.number_mission);
		// 20 + half the day text "4" + 30 a lap
		Assert.Equal(82f, LoadMission.mission_recomended_power);
		LentWeapon(5, 4);
		Assert.Equal(1, PlayerPrefs.GetInt("clics"));
		Assert.Equal("room", Application.loadedLevelName);
	}

	[Fact]
	public void A_missing_mission_file_is_logged_and_the_trial_still_loads()
	{
		Scenes.Start();
		// missionFile_Num1 = 9 names a mission file that is absent. The error line is logged, no
		// exception is logged, and room5 still loads.
		TrailloadLevel.missionFile_Num1 = 9;
		Player.Do(Scenes.Build<TrailloadLevel>(), "load_scene_trial", TextWriter.Null);
		Host.Run(0.1f);
		Assert.Contains("error al cargar la mission", Host.log);
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception"));
		Assert.Equal("room5", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("sunny", 1)]
	[InlineData("rain", 0)]
	[InlineData("night", 2)]
	[InlineData("fog", -1)]
	public void Pre_level_screen_of_a_type_1_mission_shows_the_weather_and_keeps_the_game_cameras_off(string weather, int sprite)
	{
		Scenes.Start();
		TrailloadLevel.carga_mision(string.Empty, 5, 4, 1);
		// For a type 1 mission, sunny, rain and night select sprites 1, 0 and 2. fog hides the
		// weather sprite. The game cameras stay off and the start button is white and clickable.
		LoadMission.mission_type = 1;
		LoadMission.weather = weather;
		var s = Scenes.Build<TrailCrossBeforeLevelCtrl>();
		Host.Run(0.1f);
		Assert.Equal(sprite >= 0, s.weather_sprite.gameObject.activeSelf);
		if (sprite >= 0) Assert.Equal(sprite, s.weather_sprite.spriteId);
		Assert.False(GameObject.Find("CameraGUI"));
		Assert.False(GameObject.Find("CameraPlayer").GetComponent<Camera>().enabled);
		Assert.Equal(Color.white, s.button_start.color);
		Assert.True(s.button_start_collider.enabled);
	}

	[Theory]
	[InlineData(1, "DAY 7", "KILL ONE ZOMBIE")]
	[InlineData(4, "DAILY MISSION", "ROCKET LAUNCHER")]
	[InlineData(2, "SUPERZOMBIE'S DAY: THE SURGEON", "KILL THE SUPERZOMBIE")]
	public void Pre_level_screen_shows_the_mission_title_and_objective_by_type(int type, string title, string objective)
	{
		Scenes.Start();
		TrailloadLevel.carga_mision(string.Empty, 5, 4, 1);
		// Type 1 shows DAY with number_mission 7. Type 4 shows DAILY MISSION. Type 2 names the
		// superzombie. Each type has its own objective text.
		LoadMission.mission_type = type;
		LoadMission.number_mission = 7;
		LoadMission.mission_zombies_objetive = 1;
		var s = Scenes.Build<TrailCrossBeforeLevelCtrl>();
		Host.Run(0.1f);
		Assert.Equal(title, s.misiontitle_text.text);
		Assert.Equal(objective, s.killobjetive_text.text);
	}

	[Fact]
	public void Pre_level_screen_starts_the_game_after_half_a_second_and_goes()
	{
		Scenes.Start();
		var s = Scenes.Build<TrailCrossBeforeLevelCtrl>();
		Host.Run(0.1f);
		// The default mission on this screen has two objective zombies.
		Assert.Equal(2, Object.FindObjectOfType<createmutantes>().zombiesObjetive.Count);
		Player.Do(s, "startGame", TextWriter.Null);
		// startGame waits: the screen still exists at 0.4 s and is gone by 0.6 s. After that, both
		// game cameras are on and startgame has been logged.
		Host.Run(0.4f);
		Assert.True(s);
		Host.Run(0.2f);
		Assert.False(s);
		Assert.True(GameObject.Find("CameraGUI").activeSelf);
		Assert.True(GameObject.Find("CameraPlayer").GetComponent<Camera>().enabled);
		Assert.Contains(Host.log, l => l.StartsWith("startgame"));
	}

	[Fact]
	public void Trial_end_marks_the_trial_passed_resets_the_player_and_loads_main()
	{
		Scenes.Start();
		PlayerPrefs.SetInt("money", 3000);
		LoadMission.last_map_played = 3;
		LoadMission.last_number_mission_played = 7;
		LoadMission.last_mission_number_selected = 7;
		LoadMission.number_mission = 7;
		// Money drops from 3000 to 150 and hearts end at 9. The last-played fields reset to map 1,
		// mission 1, selection 0 and number 1.
		Player.Do(Scenes.Build<TrialFinalUI>(), "go_to_main_menu", TextWriter.Null);
		Host.Run(0.1f);
		Assert.True(TrialDataSave.HasPassWeaponTrialScenes);
		Assert.Equal(9, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		Assert.Equal(new[] { 1, 1, 0, 1 }, new[] { LoadMission.last_map_played, LoadMission.last_number_mission_played,
			LoadMission.last_mission_number_selected, LoadMission.number_mission });
		Assert.Equal(1, PlayerPrefs.GetInt("last_map_selected"));
		Assert.Equal(150, PlayerPrefs.GetInt("money"));
		Assert.Equal("main", Application.loadedLevelName);
	}

	// Extreme mode (MODE_EXTREME for maps 1-4, MODE_EXTREMEv2 for map 5, never for a local test mission): moving persons
	// +0.25 speed, at least 0.7; zombies' bodies 0-9 swapped; +100 power.
	[Theory]
	[InlineData(1, 3, 2, 1, "21,36,1", "0.85,0.7,0", 122f)]
	[InlineData(1, 3, 2, 2, "0,4,1", "0.6,0.3,0", 22f)]
	[InlineData(5, 4, 1, 2, "34,25,5", "0.7,0.7,0.75", 120f)]
	[InlineData(5, 4, 1, 1, "3,25,5", "0.4,0.3,0.5", 20f)]
	[InlineData(5, 4, 1, 3, "3,25,5", "0.4,0.3,0.5", 20f)]
	public void Extreme_mode_speeds_bodies_and_power(int map, int type, int number, int mode, string bodies, string speeds, float power)
	{
		Scenes.Start();
		// Mode 3 sets MODE_EXTREMEv2 together with MODE_TEST_LOCALMISSION. Worked from the map 5
		// rows: speeds 0.4, 0.3 and 0.5 become 0.65 raised to 0.7, 0.55 raised to 0.7, and 0.75,
		// while power 20 becomes 120. The map 1 row under MODE_EXTREMEv2, the map 5 row under
		// MODE_EXTREME and the test-local row all stay as loaded.
		DeadHunter.MODE_EXTREME = mode == 1;
		DeadHunter.MODE_EXTREMEv2 = mode >= 2;
		DeadHunter.MODE_TEST_LOCALMISSION = mode == 3;
		TrailloadLevel.carga_mision(string.Empty, map, type, number);
		Assert.Equal(bodies, string.Join(",", LoadMission.person_cuerpo));
		Assert.Equal(speeds, string.Join(",", LoadMission.initial_speed.ConvertAll(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture))));
		Assert.Equal(power, LoadMission.mission_recomended_power, 3);
	}

	// A story (type 1) mission pays half, rounded up, in the extreme mode of its map, unless it is a local test mission.
	[Theory]
	[InlineData(1, false, false, false, 15)]
	[InlineData(1, true, false, false, 8)]
	[InlineData(1, true, false, true, 15)]
	[InlineData(5, true, false, false, 15)]
	[InlineData(5, false, true, false, 8)]
	public void Story_mission_reward_is_halved_in_extreme_mode(int map, bool extreme, bool extremeV2, bool testLocal, int reward)
	{
		Scenes.Start();
		// The file's reward 15 becomes 8 when halved, since 7.5 rounds up.
		LocalMission(map);
		DeadHunter.MODE_EXTREME = extreme;
		DeadHunter.MODE_EXTREMEv2 = extremeV2;
		DeadHunter.MODE_TEST_LOCALMISSION = testLocal;
		TrailloadLevel.carga_mision("local.txt", 1, 1, 1);
		Assert.Equal(1, LoadMission.mission_type);
		Assert.Equal(reward, LoadMission.mission_reward);
	}

	// Helicopter, car and lent weapon are read only from lines long enough to hold them; a new load clears them.
	[Fact]
	public void Helicopter_car_and_lent_weapon_are_optional_fields()
	{
		Scenes.Start();
		// Mission 1/3/2 has helicopter 1 with time 45 and car path 1, and lends nothing. Loading
		// 5/4/1 afterwards resets those three to 0, so nothing carries over from the earlier load.
		TrailloadLevel.carga_mision(string.Empty, 1, 3, 2);
		Assert.Equal(new[] { 1, 45, 1 }, new[] { LoadMission.helicopter, LoadMission.helicopterTime, LoadMission.CarPathId });
		Assert.False(LoadMission.armamento_especifico);
		TrailloadLevel.carga_mision(string.Empty, 5, 4, 1);
		Assert.Equal(new[] { 0, 0, 0 }, new[] { LoadMission.helicopter, LoadMission.helicopterTime, LoadMission.CarPathId });
		Assert.True(LoadMission.armamento_especifico);
		Assert.Equal(new[] { 5, 3, 2, 2, 3 }, new[] { LoadMission.temporal_arma_cedida_id, LoadMission.temporal_level_power_arma_cedida,
			LoadMission.temporal_level_capacity_arma_cedida, LoadMission.temporal_level_stability_arma_cedida, LoadMission.temporal_level_zoom_arma_cedida });
		// The second line here ends with an extra semicolon. Both the StoryControl and
		// TrailloadLevel loaders still read exactly one person, and the TrailloadLevel load clears
		// the lent weapon, the superzombie and the vehicles left by the earlier load.
		LocalMission(1, ";");
		StoryControl.carga_mision("local.txt", 1, 1, 1);
		Assert.Single(LoadMission.person_cuerpo);
		TrailloadLevel.carga_mision("local.txt", 1, 1, 1);
		Assert.Single(LoadMission.person_cuerpo);
		Assert.False(LoadMission.armamento_especifico);
		Assert.Equal(0, LoadMission.mission_id_superzombie);
		Assert.Equal(new[] { 0, 0, 0 }, new[] { LoadMission.helicopter, LoadMission.helicopterTime, LoadMission.CarPathId });
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mission loaded by carga_mision (TrailloadLevel, StoryControl) and the player's place in the
/// missions. A mission file has a header line, a scene line, a spawn line and one line a person,
/// fields separated by ';' (see checkmission).
/// </summary>
public class LoadMission
{
	// ---- where the player is ----
	public static int last_type_mission_selected = 0;
	public static int last_mission_number_selected = 0;
	public static int last_map_played = 0;
	public static int last_type_mission_played = 0;
	public static int last_number_mission_played = 0;
	public static int last_mission_completado_played = 0;	// 1 completed, 2 human shot, 3 failed
	public static string localfilename = string.Empty;		// local level file under test

	// ---- header line ----
	public static int number_mission = 0;
	public static int mission_map = 0;
	public static int mission_id = 0;
	public static int mission_type = 0;						// 1 story, 2 superzombie, 3 extra, 4 daily
	public static string mission_daytext = string.Empty;
	public static string mission_description = string.Empty;
	public static int mission_reward = 0;
	public static float mission_recomended_power = 0;
	public static float mission_recomended_stability = 0;
	public static float mission_recomended_zoom = 0;
	public static int mission_recomended_capacity = 0;
	public static float mission_recomended_infrared = 0;
	public static float aumento_rank = 0;
	public static int mission_recomended_obligatorio = 0;
	public static int mission_id_superzombie = 0;

	// ---- scene line ----
	public static int mission_zombies_objetive = 0;
	public static int human_died_permitted = 0;
	public static int unblock_next_type = 0;
	public static int unblock_next_map = 0;
	public static string scenename = string.Empty;
	public static string weather = string.Empty;
	public static int helicopter = 0;
	public static int helicopterTime = 0;
	public static int CarPathId = 0;

	// ---- spawn line ----
	public static float initialposXoffset = 0;
	public static Vector3 initialrotation = new Vector3();
	public static int SpawnPlayerID = 0;
	public static bool armamento_especifico = false;		// a weapon is lent for this mission
	public static int temporal_arma_cedida_id = 0;
	public static int temporal_level_power_arma_cedida = 0;
	public static int temporal_level_capacity_arma_cedida = 0;
	public static int temporal_level_stability_arma_cedida = 0;
	public static int temporal_level_zoom_arma_cedida = 0;

	// ---- one entry a person ----
	public static List<int> person_initial_position = new List<int>();
	public static List<int> person_objetive_position = new List<int>();
	public static List<int> waypoint_intermedio_1 = new List<int>();
	public static List<int> waypoint_intermedio_2 = new List<int>();
	public static List<int> waypoint_intermedio_3 = new List<int>();
	public static List<float> person_initial_rotation = new List<float>();
	public static List<int> person_type_human = new List<int>();	// 0 human, else zombie
	public static List<int> is_objetive = new List<int>();
	public static List<int> person_initial_animation_id = new List<int>();
	public static List<int> person_cuerpo = new List<int>();		// body; above 20 a superzombie
	public static List<float> initial_speed = new List<float>();
	public static List<float> start_to_up = new List<float>();
	public static List<float> start_to_walk = new List<float>();
	public static List<float> waittimes0 = new List<float>();
	public static List<float> waittimes1 = new List<float>();
	public static List<float> waittimes2 = new List<float>();

	/// <summary>
	/// True when the text holds the three lines carga_mision reads first: the header (22 fields,
	/// numbers at 1, 3, 7 and 9-21 odd), the scene line (12 fields, numbers at 1, 3, 5, 7) and the
	/// spawn line (8 fields, numbers at 1, 3, 4, 5, 7).
	/// </summary>
	public static bool checkmission(string text)
	{
		if (string.IsNullOrEmpty(text))
			return false;
		string[] lines = text.Replace("\r", string.Empty).Split('\n');
		if (lines.Length < 3)
			return false;
		string[] header = lines[0].Split(';');
		string[] scene = lines[1].Split(';');
		string[] spawn = lines[2].Split(';');
		if (header.Length < 22 || scene.Length < 12 || spawn.Length < 8)
			return false;
		if (!areInts(header, 1, 3, 7, 15, 21) || !areFloats(header, 9, 11, 13, 17, 19))
			return false;
		if (!areInts(scene, 1, 3, 5, 7))
			return false;
		return areFloats(spawn, 1, 3, 4, 5) && areInts(spawn, 7);
	}

	/// <summary>
	/// The kind of an extra (type 3) mission, going round with its number: 0 where are the
	/// zombies, 1 helicopter, 2 party zombie, 3 speedy zombie.
	/// </summary>
	public static int tipo3_mision_secundaria(int map, int type, int number)
	{
		if (type != 3 || number < 1)
			return 0;
		return (number - 1) % 4;
	}

	static bool areInts(string[] fields, params int[] indices)
	{
		int value;
		foreach (int i in indices)
			if (!int.TryParse(fields[i], out value))
				return false;
		return true;
	}

	static bool areFloats(string[] fields, params int[] indices)
	{
		float value;
		foreach (int i in indices)
			if (!float.TryParse(fields[i], out value))
				return false;
		return true;
	}
}

using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Analytics of the mission just played. The analytics service (Flurry) is not in this build: its
/// events are written to the log. Mission data also go to files in persistentDataPath.
/// </summary>
public class Metricas
{
	public static int played_region = 0;
	public static int played_type_mission = 0;
	public static int played_mission_number = 0;
	public static int played_mission_completada = 0;	// 1 completed, 2 human shot, 3 failed
	public static int played_monedas_ganadas = 0;
	public static float played_tiempo_inicial = 0;
	public static float played_tiempo_final = 0;
	public static float played_tiempousado = 0;

	public static string formatMission(int region, int type, int number)
	{
		return region + "_" + type + "_" + number;
	}

	public static void sendMissionToFlurry()
	{
		logEvent("MISSION " + formatMission(played_region, played_type_mission, played_mission_number),
			"result=" + played_mission_completada + " coins=" + played_monedas_ganadas + " time=" + played_tiempousado.ToString("F1"));
	}

	public static void flurry_logCompraIAP(string product, string screen)
	{
		logEvent("IAP_PURCHASE", "product=" + product + " screen=" + screen);
	}

	public static void flurry_logRegionCompletada(string region)
	{
		logEvent("REGION_COMPLETED", "region=" + region);
	}

	public static void flurry_logScene(string scene)
	{
		logEvent("SCENE", "scene=" + scene);
	}

	public static void flurry_logShareLevelEditor(string code)
	{
		logEvent("SHARE_LEVEL_EDITOR", "code=" + code);
	}

	/// <summary>Adds this mission's line to missions.txt.</summary>
	public static void add_datos_to_file()
	{
		string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ";" + formatMission(played_region, played_type_mission, played_mission_number)
			+ ";" + played_mission_completada + ";" + played_monedas_ganadas + ";" + played_tiempousado.ToString("F1");
		File.AppendAllText(Path.Combine(Application.persistentDataPath, "missions.txt"), line + "\n");
	}

	/// <summary>Writes the player's totals to estadisticas.txt.</summary>
	public static void estadisticas_save_to_file()
	{
		string totals = "partidasjugadas=" + SaveLoadData.loadInt("partidasjugadas", 0) + "\n"
			+ "money=" + SaveLoadData.loadInt("money", 0) + "\n"
			+ "gold=" + SaveLoadData.loadInt("gold", 0) + "\n"
			+ "comprasIAP=" + PlayerPrefs.GetInt("comprasIAP", 0) + "\n";
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "estadisticas.txt"), totals);
	}

	private static void logEvent(string name, string parameters)
	{
		Debug.Log("Flurry event " + name + ": " + parameters);
	}
}

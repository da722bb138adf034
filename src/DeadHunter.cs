using System;

/// <summary>
/// The game's global state: mode flags, the counters of the mission being played, money rules,
/// options and the address of the level-sharing server.
/// </summary>
public class DeadHunter
{
	// ---- modes ----
	public static bool MODE_LEVEL_LOADFROMRESOURCES = true;	// missions come from Resources (else from SaveMissions.filepath)
	public static bool FirstLoadFromAssetBundle = false;	// a downloaded bundle copy of a mission wins when it checks
	public static bool MODE_EXTREME = false;				// extreme mode for maps 1-4
	public static bool MODE_EXTREMEv2 = false;				// extreme mode for map 5
	public static bool MODE_CUTSCENE = false;
	public static bool MODE_LEVEL_EDITOR = false;
	public static bool MODE_LEVEL_LOCAL_EDITOR = false;
	public static bool MODE_LEVEL_TEST = false;				// playing a level from the editor, back to the editor after
	public static bool MODE_TEST_LOCALMISSION = false;		// playing a local (shared) level file
	public static bool MODE_MULTIPLAYER = false;
	public static bool MODE_MULTIPLAYER_ISZOMBIE = false;
	public static bool MODE_SCENEPREVIEW = false;
	public static int SCENEPREVIEW = 0;
	public static bool HasPassFirstPreviewScene = false;
	public static string TestScene = string.Empty;			// path of the local level under test
	public static int region_multiplayer = 1;

	// 99 = edit zone
	public static int status_game = 0;

	// ---- the mission being played ----
	public static bool iscompleted = false;
	public static bool has_disparado_humano = false;
	public static int zombies_died = 0;
	public static int headshots = 0;
	public static int safehumans = 0;
	public static int disparos = 0;
	public static int money_objetivo = 0;
	public static int secretbox_dinero_conseguido = 0;
	public static bool es_arma_cedida = false;
	public static int id_arma_cedida = 0;
	public static int arma_actual_selected = 0;
	public static int arma_principal_selected = 0;
	public static int arma_secundaria_selected = 1;
	public static int partidasjugadas = 0;

	// ---- money rules ----
	public static int money_for_each_extra = 5;
	public static int money_for_headshot = 10;
	public static int multiplier_coins = 1;
	public static int multiplier_secretbox = 1;
	public static float multiplicador_rank = 1f;
	public static int shop_pack_consumibles_count = 10;		// missiles that come with weapon 5
	public static int heart_every_minutes = 10;				// a new heart every ... minutes
	public static int max_zombies_killed = 100000;			// a higher score is not believed

	// ---- options ----
	public static float move_sensibilidad_min = 0.5f;
	public static float move_sensibilidad_scalon = 0.25f;	// ten steps: min .. min + 9 steps
	public static float move_sensibilidad_default = 1.5f;
	public static float action_dog_time = 5f;				// seconds the dog bites

	// ---- user interface ----
	public static bool is_ui_window_opened = false;
	public static bool nopausestatus = false;
	public static bool press_android_button = false;
	public static bool starterlastopportunidad = false;
	public static int shop_show_id_weapon = -1;				// weapon the shop opens on (-1 none)
	public static int counter_show_offer_powerups = 0;
	public static bool show_everyplay = false;
	public static bool allow_temp_notifications = false;
	public static bool googleplay_try_connection = false;
	public static string ultima_pantalla_visitada = string.Empty;
	public static string lastIAPPurchased = string.Empty;

	// ---- analytics and logger ----
	public static bool sendGA = true;
	public static int counter_playbeZombie = 0;
	public static bool ALLOW_LOGGER = true;

	// The level-sharing server: env var ZHUNTER_EDITOR_URL, else the server on this machine.
	public static string ZHunterEditorURL = Environment.GetEnvironmentVariable("ZHUNTER_EDITOR_URL") ?? "http://localhost:8080/";
}

/*
 * Checks the end-of-mission screens. ui_resultado covers payouts, rank, buttons, restart, menu,
 * lent-weapon panels, local missions and the X5 pack offer; ui_resultado_beZombie covers a zombie
 * round's payout; eventoBeZombieUI covers its timer and the way into a round. The helpers set the
 * static mission fields and saved keys these screens read, then build the screen; tests still
 * change fields after that, before the first Host.Run. Random draws are pinned with
 * UnityEngine.Random.InitState so offer and map picks come out as expected.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class ResultsTests
{
	/// <summary>
	/// Defaults: reward 100, all 10 objective zombies killed, 3 headshots, 20 shots, 10 hearts; the
	/// completed rows turn these into a total of 180.
	/// </summary>
	static ui_resultado Results(bool completed, int reward = 100, int zombies = 10, int headshots = 3, int shots = 20, int hearts = 10)
	{
		Scenes.Start();
		DeadHunter.iscompleted = completed;
		LoadMission.mission_reward = reward;
		LoadMission.mission_type = 1;
		LoadMission.mission_zombies_objetive = 10;
		LoadMission.aumento_rank = 2;
		LoadMission.scenename = "room5";
		DeadHunter.zombies_died = zombies;
		DeadHunter.headshots = headshots;
		DeadHunter.disparos = shots;
		EncryptedPlayerPrefs.SetInt("actual_hearts", hearts);
		return Scenes.Build<ui_resultado>();
	}

	static void Do(MonoBehaviour s, string step) => Player.Do(s, step, TextWriter.Null);
	static bool On(Component c) => c.GetComponent<BoxCollider>().enabled;
	/// <summary>
	/// Current time in the seconds unit saved under lasteventoBeZombie.
	/// </summary>
	static int Now() => (int)ConvertTime.convert_seconds(DateTime.Now);

	[Fact]
	public void Completed_mission_grants_the_total_once_raises_the_rank_and_pays_the_video()
	{
		ui_resultado s = Results(true);
		Host.Run(3f);
		// The total is paid once: money is 180 after 3 s, the rank rises by aumento_rank to 2, and
		// one game is counted.
		Assert.Equal("180", s.total_text.text);
		Assert.Equal(LoadLanguage.gettext("MISION COMPLETADA"), s.final_text.text);
		Assert.Equal(180, PlayerPrefs.GetInt("money"));
		Assert.Equal(2f, PlayerPrefs.GetFloat("rank"));
		Assert.Equal(1, PlayerPrefs.GetInt("partidasjugadas"));
		Assert.False(On(s.btn_reiniciar));
		Assert.True(On(s.btn_siguiente));
		// The video offers half the total, and show_video adds it: 180 + 90 = 270.
		Assert.Equal("+90", s.extra_premio_text.text);
		Do(s, "show_video");
		Host.Run(0.5f);
		Assert.Equal(270, PlayerPrefs.GetInt("money"));
	}

	/// <summary>
	/// Row 1: 10 shots is not above the objective of 10, so the total is 180 × 1.2 = 216, the video
	/// pays half (108), and the perfect badge shows. Row 2: multiplier 2 gives 360, and nArm 1
	/// makes the video pay all of it.
	/// </summary>
	[Theory]
	[InlineData(10, 1, 0, 216, 108)]	// shots <= objective: x1.2
	[InlineData(20, 2, 1, 360, 360)]	// multiplier 2; nArm 1: the whole total on video
	public void Coin_rules(int shots, int multiplier, int nArm, int total, int video)
	{
		ui_resultado s = Results(true, shots: shots);
		DeadHunter.multiplier_coins = multiplier;
		PlayerPrefs.SetInt("nArm", nArm);
		Host.Run(3f);
		Assert.Equal(total.ToString(), s.total_text.text);
		Assert.Equal(total, PlayerPrefs.GetInt("money"));
		Assert.Equal("+" + video, s.extra_premio_text.text);
		Assert.Equal(shots <= 10, s.ui_resultado_perfect.activeSelf);
	}

	[Theory]
	[InlineData(5, "ui_ontimeoffer(Clone)")]	// the first offer of offers.txt is for weapon 5
	[InlineData(6, "ui_arma_cedida_prefab(Clone)")]
	public void Lent_weapon_opens_its_panel_or_the_offer_for_it(int weapon, string panel)
	{
		ui_resultado s = Results(true);
		DeadHunter.es_arma_cedida = true;
		// Weapon 5 has an offer, which replaces its lent panel; either panel leads to the shop on
		// that weapon.
		LoadMission.temporal_arma_cedida_id = weapon;
		Host.Run(1f);
		Assert.NotNull(GameObject.Find(panel));
		Do(s, "go_to_weapon_shop");
		Host.Run(0.5f);
		Assert.Equal(weapon, DeadHunter.shop_show_id_weapon);
		Assert.Equal("tienda", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(false, "MISION FALLIDA")]
	[InlineData(true, "HAS DISPARADO A UN HUMANO")]
	public void Failed_mission_pays_no_reward_and_restart_spends_a_heart(bool humanShot, string key)
	{
		// 4 kills and no headshots still pay 20 on a fail, and the objective shows 0.
		ui_resultado s = Results(false, zombies: 4, headshots: 0);
		DeadHunter.has_disparado_humano = humanShot;
		Host.Run(2f);
		Assert.Equal(LoadLanguage.gettext(key), s.final_text.text);
		Assert.Equal("0", s.objetivo_text.text);
		Assert.Equal(20, PlayerPrefs.GetInt("money"));	// the kills still count
		Assert.True(On(s.btn_reiniciar));
		Do(s, "reiniciar");
		// Two restarts spend one heart (10 to 9), so a double tap costs once.
		Do(s, "reiniciar");
		Assert.Equal(9, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		Host.Run(0.6f);
		Assert.Equal("room5", Application.loadedLevelName);
	}

	[Fact]
	public void Restart_with_no_hearts_shows_the_energy_offer()
	{
		ui_resultado s = Results(false, hearts: 0);
		Host.Run(2f);
		Do(s, "reiniciar");
		Host.Run(1f);
		Assert.True(s.heartscontrol.ui_more_energy.activeSelf);
		// An empty level name means nothing was loaded.
		Assert.Equal("", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(150, false, false, 150)]
	[InlineData(50, false, false, 50)]
	[InlineData(75, false, false, 0)]
	[InlineData(200, true, false, 0)]	// made by the player
	[InlineData(200, false, true, 0)]	// tested already
	public void Local_mission_pays_by_difficulty_and_marks_the_file_tested(int difficult, bool byUser, bool tested, int coins)
	{
		ui_resultado s = Results(true);
		DeadHunter.MODE_TEST_LOCALMISSION = true;
		LoadMission.localfilename = "mymap";
		// Only levels neither made by the player nor tested before pay: difficulty 150 pays 150
		// and 50 pays 50, while 75 pays nothing; every row marks mymap_tested.
		ServerMaps.local_map_selected = new mapainfo { difficult = difficult, iscreatedbyuser = byUser, istestedOK = tested };
		Host.Run(1f);
		Assert.Equal(coins, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("mymap_tested"));
		Assert.True(s.ui_resultado_localmission.activeSelf);
	}

	[Fact]
	public void Main_menu_shows_the_mission_over_ad_and_loads_main()
	{
		ui_resultado s = Results(true);
		Host.Run(1f);
		Do(s, "go_to_main_menu");
		Host.Run(0.5f);
		Assert.Contains("SwiftSDK.ShowAd(12)", Host.log);
		Assert.Equal("main", Application.loadedLevelName);
	}

	/// <summary>
	/// Finds the first seed from 0 to 99 whose first Random.Range(0, max) passes wanted, so
	/// re-seeding makes the screen draw that value, provided its draw is the first after InitState
	/// with the same range; First throws if no seed fits.
	/// </summary>
	static int Seed(Func<int, bool> wanted, int max) => Enumerable.Range(0, 100).First(n => { UnityEngine.Random.InitState(n); return wanted(UnityEngine.Random.Range(0, max)); });

	[Theory]
	[InlineData("", "USD 2.99", "libao01", "zhd0001")]
	[InlineData("weapon_6_unlocked", "USD 9.99", "libao02", "zhd0003")]
	[InlineData("weapon_19_unlocked", "USD 19.99", "libao03", "zhd0004")]
	[InlineData("weapon_9_unlocked", "USD 29.99", "libao04", "zhd0015")]
	public void X5_offer_is_priced_by_region_and_buys_unpaid(string owned, string price, string sprite, string sdkId)
	{
		ui_resultado s = Results(true);
		PlayerPrefs.SetInt("HAS_PASS_LEVEL_3", 1);
		// Owning weapon 6, 19 or 9 moves the offer to a higher price tier with its own sprite and
		// SDK id.
		if (owned != "") PlayerPrefs.SetInt(owned, 1);
		Host.Run(1f);
		UnityEngine.Random.InitState(Seed(r => r < 4, 10));
		Do(s, "ShowX5Popup");
		Assert.True(s.popupObj.activeSelf);
		Assert.Equal(price, s.price.text);
		Assert.Equal(sprite, s.popupObj.GetComponent<tk2dSlicedSprite>().spriteName);
		Do(s, "OnClickPack");
		Host.Run(0.5f);
		Assert.Contains("SwiftSDK.doCharge(" + sdkId + ")", Host.log);
		// OnClickPack only asks the SDK to charge: no purchase is counted and the popup stays
		// open.
		Assert.Equal(0, PlayerPrefs.GetInt("comprasIAP"));
		Assert.True(s.popupObj.activeSelf);
	}

	[Theory]
	[InlineData(1, "", false)]
	[InlineData(0, "", true)]
	[InlineData(1, "weapon_25_unlocked", true)]
	public void X5_offer_shows_4_in_10_after_level_3_unless_weapon_25_level_is_owned(int passed, string owned, bool never)
	{
		ui_resultado s = Results(true);
		PlayerPrefs.SetInt("HAS_PASS_LEVEL_3", passed);
		if (owned != "") PlayerPrefs.SetInt(owned, 1);
		Host.Run(1f);
		// Each seed's expected answer comes from the same draw; the seed is then set again so the
		// screen draws that value, and HideX5PopUp resets the popup between seeds.
		for (int seed = 0; seed < 20; seed++)
		{
			UnityEngine.Random.InitState(seed);
			bool shows = UnityEngine.Random.Range(0, 10) < 4 && !never;
			UnityEngine.Random.InitState(seed);
			Do(s, "HideX5PopUp");
			Do(s, "ShowX5Popup");
			Assert.Equal(shows, s.popupObj.activeSelf);
		}
	}

	/// <summary>
	/// Pays 50 per bitten human plus 100 when all 6 are bitten: 6 × 50 + 100 = 400, 3 × 50 = 150, 0
	/// pays 0; the title follows life and time left.
	/// </summary>
	[Theory]
	[InlineData(6, 100, 120, "COMPLETED", 400)]
	[InlineData(3, 0, 60, "YOU DIED", 150)]
	[InlineData(3, 100, 0, "TIME OUT", 150)]
	[InlineData(0, 0, 60, "YOU DIED", 0)]
	public void BeZombie_pays_50_a_bitten_human_and_100_for_all(int bitten, float life, float time, string title, int coins)
	{
		Scenes.Start();
		var s = Scenes.Build<ui_resultado_beZombie>();
		var round = UnityEngine.Object.FindObjectOfType<ZombieMultiplayerControl>();
		round.humanos_mordidos = bitten; round.life = life; round.TimerCounterDown = time;
		Host.Run(0.5f);
		Assert.Equal(LoadLanguage.gettext(title), s.title_text.text);
		Assert.Equal(coins.ToString(), s.total_text.text);
		Assert.Equal(bitten == 6, s.perfect_obj.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
		// The money arrives between 0.5 s and 1.1 s, after the texts; the video then adds half,
		// e.g. 400 + 200.
		Host.Run(0.6f);
		Assert.Equal(coins, PlayerPrefs.GetInt("money"));
		Assert.Equal(coins > 0, s.extra_premio_obj.activeSelf);
		if (coins == 0) return;
		Assert.Equal("+" + coins / 2, s.extra_premio_text.text);
		Do(s, "show_video");
		Host.Run(0.5f);
		Assert.Equal(coins + coins / 2, PlayerPrefs.GetInt("money"));
	}

	static eventoBeZombieUI ZombieEvent(int ago, int map = 1, int type = 1, int number = 5, int flag = 1)
	{
		Scenes.Start();
		LoadMission.last_map_played = map; LoadMission.last_type_mission_played = type; LoadMission.last_number_mission_played = number;
		PlayerPrefs.SetInt("eventoBeZombie", flag);
		// Backdates the last round: 100 s ago still counts down, 400 s ago is past the wait.
		PlayerPrefs.SetInt("lasteventoBeZombie", Now() - ago);
		return Scenes.Build<eventoBeZombieUI>();
	}

	[Fact]
	public void ZombieEvent_counts_down_to_the_next_round()
	{
		eventoBeZombieUI s = ZombieEvent(100);
		Host.Run(0.5f);
		Assert.True(s.masterRem.activeSelf);
		Assert.False(s.master.activeSelf);
		// The seconds may read 20 or 19 because the real clock can tick between saving the time
		// and the check.
		Assert.Matches(@"^PLAY AS A ZOMBIE EVERY 4 HOURS \( 4' (20|19)s LEFT \)$", s.remembertext.text);
	}

	[Theory]
	[InlineData(0, "room")]
	[InlineData(1, "room")]
	[InlineData(2, "room2")]	// region 2 unlocked, the random map is the second
	public void ZombieEvent_slides_in_and_plays_the_round(int region2, string room)
	{
		eventoBeZombieUI s = ZombieEvent(400);
		PlayerPrefs.SetInt("region_unlocked_2", region2 > 0 ? 1 : 0);
		Host.Run(2f);
		Assert.True(s.master.activeSelf);
		Assert.True(Vector3.Distance(s.pointB.position, s.master.transform.position) < 0.01f);
		// Rows 0 and 1 pin a draw of 1, row 2 a draw of 0; only the unlocked second region with a
		// draw of 0 reaches room2.
		UnityEngine.Random.InitState(Seed(r => r == (region2 == 2 ? 0 : 1), 2));
		Do(s, "PlayEvent");
		// PlayEvent saves the current time as the new last round.
		Assert.InRange(Now() - PlayerPrefs.GetInt("lasteventoBeZombie"), 0, 1);
		Assert.True(DeadHunter.MODE_MULTIPLAYER && DeadHunter.MODE_MULTIPLAYER_ISZOMBIE);
		Host.Run(0.2f);
		Assert.Equal(room, Application.loadedLevelName);
	}

	/// <summary>
	/// Map 1 type 1 shows from number 5 but not 4, map 2 already at number 1, and map 0 or a flag
	/// of 0 hides the reminder.
	/// </summary>
	[Theory]
	[InlineData(1, 1, 5, 1, true)]
	[InlineData(2, 1, 1, 1, true)]
	[InlineData(1, 1, 4, 1, false)]	// still in the tutorial
	[InlineData(0, 1, 5, 1, false)]
	[InlineData(2, 1, 1, 0, false)]	// event not on
	public void ZombieEvent_waits_for_the_tutorial_and_the_event_flag(int map, int type, int number, int flag, bool shown)
	{
		eventoBeZombieUI s = ZombieEvent(100, map, type, number, flag);
		Host.Run(0.5f);
		Assert.Equal(shown, s.masterRem.activeSelf);
	}
}

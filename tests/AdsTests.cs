/*
 * Exercises the ad layer: AdTool, AdZoneController, the entries from Scenes.Rewards,
 * ControllerTool and AdVedioCallBack. Each test first calls Scenes.Start, builds the component,
 * drives it with Player.Do or direct calls, then moves the clock with Host.Run so that delays,
 * waits and cooldowns can fire. What reaches the SDK is counted in Host.log, and what is paid is
 * read back from PlayerPrefs. Ad answers come back through AdVedioCallBack.handleResult, which is
 * what runs a success callback.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class AdsTests
{
	/// <summary>
	/// Counts the SDK requests for one ad type by matching the exact "SwiftSDK.ShowAd(type)" log
	/// line, so a type never asked for counts 0.
	/// </summary>
	static int Asked(int type) => Host.log.Count(l => l == "SwiftSDK.ShowAd(" + type + ")");
	/// <summary>
	/// Whole days since 1 January 1970 on the local clock, cut down by integer division; the ad
	/// zone's day keys use this unit, so Today - 2 is a first login two days back.
	/// </summary>
	static int Today => (int)((DateTime.Now - new DateTime(1970, 1, 1)).Ticks / TimeSpan.TicksPerDay);

	[Fact]
	public void A_video_asks_the_sdk_for_its_type_and_runs_the_success_callback_once_on_the_answer()
	{
		Scenes.Start();
		var tool = Scenes.Build<AdTool>();
		int calls = 0;
		tool.ShowAdAndVideo(AdTool.AdShowType.OverDoubleVideo, 0, () => calls++);
		Assert.Equal(0, calls);
		Host.Run(0.2f);
		// "1" is the success answer, as the success/fail theory at the end also shows.
		AdVedioCallBack.Instance.handleResult("1");
		Assert.Equal(1, Asked(21));
		Assert.Equal(1, calls);
	}

	[Theory]
	[InlineData(AdTool.AdShowType.PauseAd, 0)]
	[InlineData(AdTool.AdShowType.MissionOver, 0)]
	[InlineData(AdTool.AdShowType.FullAdMain, 0)]
	[InlineData(AdTool.AdShowType.OverDoubleVideo, 1)]
	[InlineData(AdTool.AdShowType.LackGoldVideo, 1)]
	public void With_extraHearts_only_the_interstitials_are_skipped(AdTool.AdShowType type, int asked)
	{
		Scenes.Start();
		PlayerPrefs.SetInt("extraHearts", 1);
		var tool = Scenes.Build<AdTool>();
		Player.Do(tool, "ShowAdAndVideo:" + type, TextWriter.Null);
		Host.Run(0.2f);
		Assert.Equal(asked, Asked((int)type));
	}

	[Theory]
	[InlineData(0, 0, 0, 0)]
	[InlineData(1, 1, 0, 0)]
	[InlineData(1, 0, 1, 0)]
	[InlineData(1, 0, 0, 1)]
	public void The_delayed_full_screen_ad_needs_the_trial_passed_no_extraHearts_and_ads_on(int passed, int extraHearts, int noAds, int asked)
	{
		Scenes.Start();
		PlayerPrefs.SetInt("Pass_Weapon", passed);
		PlayerPrefs.SetInt("extraHearts", extraHearts);
		PlayerPrefs.SetInt("no_ads", noAds);
		var tool = Scenes.Build<AdTool>();
		// Asks for a FullAdMain ad with a 2 s delay; the checks at 1.9 s and 2.2 s bracket it, and
		// only the row with the trial passed, no extraHearts and ads on expects the request.
		Player.Do(tool, "showFullScreenAdDelay:FullAdMain,2", TextWriter.Null);
		Host.Run(1.9f);
		Assert.Equal(0, Asked(10));
		Host.Run(0.3f);
		Assert.Equal(asked, Asked(10));
	}

	[Fact]
	public void The_pause_ad_shows_after_3_s_without_a_click_and_a_click_restarts_the_wait()
	{
		Scenes.Start();
		var tool = Scenes.Build<AdTool>();
		// The click at 2 s restarts the 3 s wait: nothing at 4.5 s (2.5 s after the click), one ad
		// by 5.2 s (3.2 s after it).
		Player.Do(tool, "startPauseAdTimer", TextWriter.Null);
		Host.Run(2f);
		Player.Do(tool, "click", TextWriter.Null);
		Host.Run(2.5f);
		Assert.Equal(0, Asked(11));
		Host.Run(0.7f);
		Assert.Equal(1, Asked(11));
	}

	[Theory]
	[InlineData("addGoldInAdtoolVideo", "gold", "YOU GOT 10 GOLD FROM VIDEO", false)]
	[InlineData("addGoldInAdtoolVideo", "gold", "YOU GOT 10 GOLD FROM VIDEO", true)]
	[InlineData("addMoneyInAdtoolVideo", "money", "YOU GOT 10 CASH FROM VIDEO", false)]
	[InlineData("addMoneyInAdtoolVideo", "money", "YOU GOT 10 CASH FROM VIDEO", true)]
	public void A_video_reward_is_saved_under_its_kind_and_toasted_until_a_click(string method, string key, string text, bool control)
	{
		Scenes.Start();
		// The control rows add a goldcontrol or moneycontrol object, so the reward and toast are
		// checked both with and without one.
		if (control && key == "gold") Scenes.Add<goldcontrol>(new GameObject(key));
		if (control && key == "money") Scenes.Add<moneycontrol>(new GameObject(key));
		var tool = Scenes.Build<AdTool>();
		Player.Do(tool, method + ":10", TextWriter.Null);
		Host.Run(0.1f);
		Assert.Equal(10, PlayerPrefs.GetInt(key));
		Assert.Equal(0, PlayerPrefs.GetInt(key == "gold" ? "money" : "gold"));
		Assert.Equal(text, GameObject.Find("Reward Message").GetComponent<RewardToastTk2d>().textRewardContent.text);
		Player.Do(tool, "click", TextWriter.Null);
		Host.Run(0.3f);
		Assert.Null(GameObject.Find("Reward Message"));
	}

	[Fact]
	public void The_popup_shows_its_message_upper_cased()
	{
		Scenes.Start();
		Player.Do(Scenes.Build<AdTool>(), "showPopupMessage:You got a gun", TextWriter.Null);
		Host.Run(0.1f);
		Assert.Equal("YOU GOT A GUN", GameObject.Find("Popup Message").GetComponent<RewardPopupReward>().textRewardContent.text);
	}

	[Theory]
	[InlineData(0, 4, true)]
	[InlineData(0, 5, false)]
	[InlineData(1, 5, true)]
	public void Ad_gold_is_given_5_times_a_day_and_the_count_resets_on_a_new_day(int daysAgo, int watched, bool active)
	{
		Scenes.Start();
		PlayerPrefs.SetString(AdTool.TimeStr, DateTime.Now.AddDays(-daysAgo).ToString(CultureInfo.InvariantCulture));
		// Stores one below watched before UpdateGetGoldNum runs; the rows expect gold still on at
		// 4 and off at 5 on the same day, while a saved day one back turns it on again at 5.
		PlayerPrefs.SetInt(AdTool.WatchAdGetGoldStr, watched - 1);
		Scenes.Build<AdTool>();
		AdTool.UpdateGetGoldNum();
		Assert.Equal(active, AdTool.GetGoldIsActive());
	}

	[Fact]
	public void The_ad_day_is_read_back_after_the_device_language_changes()
	{
		Scenes.Start();
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			// A day checked under Korean settings must read back as the same day under US English,
			// so the saved date may not depend on the current culture.
			CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
			Assert.True(AdTool.IsNewDay());
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Assert.False(AdTool.IsNewDay());
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void The_ad_zone_gold_pays_10_and_greys_the_button_for_30_s()
	{
		Scenes.Start();
		var zone = Scenes.Build<AdZoneController>();
		Player.Do(zone, "showAdZone", TextWriter.Null);
		Host.Run(0.2f);
		Assert.Equal(10, PlayerPrefs.GetInt("gold"));
		Assert.Equal(1, PlayerPrefs.GetInt(AdTool.WatchAdGetGoldStr));
		Assert.Equal(Color.gray, zone.button_AD_Zone_Open.GetComponent<tk2dSlicedSprite>().color);
		Assert.False(zone.button_AD_Zone_Open.GetComponent<BoxCollider>().enabled);
		// The countdown starts at the full 30 s; after Host.Run(30f) the button is white and
		// clickable again.
		Assert.Equal("30", zone.coungdown.text);
		Host.Run(30f);
		Assert.Equal(Color.white, zone.button_AD_Zone_Open.GetComponent<tk2dSlicedSprite>().color);
		Assert.True(zone.button_AD_Zone_Open.GetComponent<BoxCollider>().enabled);
	}

	[Theory]
	[InlineData(false, 3, 0.6f)]
	[InlineData(true, 5, 1f)]
	public void The_ad_zone_pays_the_next_entry_a_video_until_the_list_or_the_free_videos_end(bool boughtToday, int paid, float bar)
	{
		Scenes.Start();
		if (boughtToday) PlayerPrefs.SetInt("LATEST_IAP_DAY_NUM", Today);
		var zone = Scenes.Build<AdZoneController>();
		// Calls showAd paid + 1 times, one past the limit, so nothing beyond it may pay; with an
		// IAP bought today the list pays on to 5 entries (300 money, 30 gold) against 3 (100, 10).
		for (int i = 0; i <= paid; i++) { Player.Do(zone, "showAd", TextWriter.Null); Host.Run(0.2f); }
		Assert.Equal(boughtToday ? 300 : 100, PlayerPrefs.GetInt("money"));
		Assert.Equal(boughtToday ? 30 : 10, PlayerPrefs.GetInt("gold"));
		Assert.Equal(1, PlayerPrefs.GetInt("weapon_5_unlocked"));
		// 0.6 after 3 paid entries and 1 after 5 fits paid entries out of five.
		Assert.Equal(bar, zone.progressBar.Value, 3);
		Assert.Equal(!boughtToday, zone.iapTips.activeSelf);
		Assert.False(zone.showAdBtnObj.activeSelf);
	}

	[Theory]
	[InlineData("C50", "money", 50)]
	[InlineData("G7", "gold", 7)]
	[InlineData("W18", "id_arma_primaria", 18)]
	[InlineData("W5", "id_arma_secundaria", 5)]
	public void Each_reward_kind_pays_what_it_names(string entry, string key, int value)
	{
		Scenes.Start();
		// The letter picks the kind (C money, G gold, W weapon) and the number the amount or
		// weapon id; in these rows weapon 18 lands in the primary slot and 5 in the secondary.
		Scenes.Rewards(entry)[0].giveReward();
		Assert.Equal(value, PlayerPrefs.GetInt(key));
	}

	[Fact]
	public void A_weapon_owned_already_only_logs()
	{
		Scenes.Start();
		PlayerPrefs.SetInt("weapon_5_unlocked", 1);
		Scenes.Rewards("W5")[0].giveReward();
		Assert.Contains("+++ Gift ROCKET LAUNCHER Already Owned", Host.log);
		Assert.False(PlayerPrefs.HasKey("missiles") || PlayerPrefs.HasKey("status_weapon_5_power"));
	}

	[Theory]
	[InlineData(0, -1, -1, 0)]
	[InlineData(1, -1, -1, 1)]
	[InlineData(2, -1, -1, 2)]
	[InlineData(5, -1, -1, 1)]
	[InlineData(5, 7, -1, 2)]
	[InlineData(5, 8, -1, 3)]
	[InlineData(0, -1, 2, 2)]
	public void Today_s_list_follows_the_days_since_first_login_then_the_best_weapon_and_stays_all_day(int days, int weapon, int savedToday, int list)
	{
		Scenes.Start();
		// Days since first login pick lists 0, 1, 2; at day 5 the owned weapon decides: none (the
		// -1 rows) gives 1, weapon 7 gives 2, weapon 8 gives 3.
		PlayerPrefs.SetInt("FIRST_DAY_LOGIN", Today - days);
		PlayerPrefs.SetInt("weapon_" + weapon + "_unlocked", 1);
		// A list saved under today's CUR_DAY_NUM wins over the day count, so the day-0 row with
		// savedToday 2 shows list 2.
		if (savedToday >= 0) { PlayerPrefs.SetInt("CUR_DAY_NUM", Today); PlayerPrefs.SetInt("Today_Show_Num", savedToday); }
		var zone = Scenes.Build<AdZoneController>();
		Assert.Equal(list, Array.FindIndex(zone.fourDayRewardBackground, b => b.activeSelf));
		Assert.Equal(1, zone.fourDayRewardBackground.Count(b => b.activeSelf));
	}

	[Fact]
	public void ControllerTool_starts_the_bridge_and_the_callback_objects_once()
	{
		Scenes.Start();
		// Instance returns one object, and making it logs the Android init and the SDK init once
		// and leaves one of each callback object.
		Assert.Same(ControllerTool.Instance, ControllerTool.Instance);
		Assert.Equal(1, Host.log.Count(l => l.StartsWith("Android com.sdkUnity.UnityApiAbuse.CallStatic(init")));
		Assert.Equal(1, Host.log.Count(l => l == "SwiftSDK.initSdk"));
		Assert.Single(UnityEngine.Object.FindObjectsOfType<AdVedioCallBack>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<AdPayCallback>());
	}

	[Theory]
	[InlineData("1", 1, 0)]
	[InlineData("0", 0, 1)]
	public void The_video_answer_runs_the_success_or_the_fail_callback_once(string answer, int successes, int fails)
	{
		Scenes.Start();
		var callback = Scenes.Build<AdVedioCallBack>();
		int s = 0, f = 0;
		callback.SetCallback(() => s++);
		callback.SetFailCallback(() => f++);
		Player.Do(callback, "handleResult:" + answer, TextWriter.Null);
		// The repeated answer must not run either callback a second time.
		Player.Do(callback, "handleResult:" + answer, TextWriter.Null);
		Assert.Equal((successes, fails), (s, f));
	}
}

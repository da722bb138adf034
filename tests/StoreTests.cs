/*
 * Tests the DHStorekit store and the other purchase components by building them in a scene,
 * calling their methods by name through Player.Do and advancing time with Host.Run. The Store
 * helper builds a store after applying prefs and can run one view step. Buy adds a paid purchase
 * through buyproduct. Shown reads the rows the store lists. Prefs are set before Build so the
 * store's start-up sees them, and SwiftSDK.testAnswerPaid is set before a purchase so the answer
 * it gets is a paid one. Old product ids are the Id prefix plus a pack name, and AdPayCallback
 * maps them to the zhd ids that the charge log shows.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// Old product ids are this prefix plus a pack name, such as goldpack01.
	/// </summary>
	const string Id = "com.sniper.zombie.standoff.";

	/// <summary>
	/// Resets the scene and applies each "key=value" string through the pref: command before the
	/// store exists, so its start-up reads them. It then waits 0.1 s, runs the optional view step
	/// and waits 0.2 s more before the checks.
	/// </summary>
	static DHStorekit Store(string step, params string[] prefs)
	{
		Scenes.Start();
		foreach (string p in prefs) Player.Do(null, "pref:" + p, TextWriter.Null);
		var s = Scenes.Build<DHStorekit>();
		Host.Run(0.1f);
		if (step != null) Player.Do(s, step, TextWriter.Null);
		Host.Run(0.2f);
		return s;
	}

	// A purchase through the store with the billing stand-in set to pay.
	static DHStorekit Buy(string pack, params string[] prefs)
	{
		// No view step, so the store stays on its opening view. testAnswerPaid is set after the
		// store is built and before buyproduct.
		DHStorekit s = Store(null, prefs);
		SwiftSDK.testAnswerPaid = true;
		s.buyproduct(Id + pack);
		Host.Run(0.1f);
		return s;
	}

	/// <summary>
	/// Lists content_list's children in order. A DHStoreKit_Item row yields its pack text, a space
	/// and its button text, for example the translated pack_gold_1 followed by USD4.99. Any other
	/// child yields its object name, such as item_Ad(Clone).
	/// </summary>
	static string[] Shown(DHStorekit s) => s.content_list.Cast<Transform>()
		.Select(t => t.GetComponent<DHStoreKit_Item>() is DHStoreKit_Item i ? i.pack_text.text + " " + i.button_text.text : t.name).ToArray();

	/// <summary>
	/// In these rows, item_publi is listed only when extraHearts=1 is not set, and item_Ad only
	/// when WatchAdGetGoldStr=5 is not set.
	/// </summary>
	[Theory]
	[InlineData("show_gold", "", "item_publi(Clone),item_Ad(Clone),pack_gold_1 USD4.99,pack_gold_2 USD9.99,pack_gold_3 USD19.99,pack_gold_4 USD39.99,pack_gold_5 USD69.99")]
	[InlineData("show_money", "extraHearts=1", "item_Ad(Clone),pack_coins_1 USD4.99,pack_coins_2 USD9.99,pack_coins_3 USD19.99,pack_coins_4 USD39.99")]
	[InlineData("show_packs", "WatchAdGetGoldStr=5", "item_publi(Clone),pack_double USD1.99,pack_survival USD5.99")]
	[InlineData("show_packs", "extraHearts=1,WatchAdGetGoldStr=5", "pack_double USD1.99,pack_survival USD5.99")]
	public void Store_lists_each_category_with_titles_prices_and_the_ad_items(string step, string prefs, string expected)
	{
		// RemoveEmptyEntries turns the empty prefs string into no pref commands at all, rather
		// than one empty command.
		DHStorekit s = Store(step, prefs.Split(',', System.StringSplitOptions.RemoveEmptyEntries));
		// An entry with a space is a text key and a price. The key goes through
		// LoadLanguage.gettext, so the check holds in any language. Entries without a space are
		// object names and are compared as they are.
		string[] want = expected.Split(',').Select(e => e.Contains(' ') ? LoadLanguage.gettext(e.Split(' ')[0]) + " " + e.Split(' ')[1] : e).ToArray();
		Assert.Equal(want, Shown(s));
		// Opening a category leaves the category menu inactive.
		Assert.False(s.categoriasOBJ.activeSelf);
	}

	[Theory]
	[InlineData(0, false, false)]
	[InlineData(2, true, false)]
	[InlineData(3, false, true)]
	public void Weapon_packs_are_built_only_for_the_players_region_and_then_hidden(int region, bool asia, bool arabia)
	{
		// The region_unlocked_N pref decides which regional pack slot gets built. Region 2 builds
		// slot 11, region 3 builds slot 12, and region 0 builds neither.
		DHStorekit s = Store("show_packs", "region_unlocked_" + region + "=1");
		// ReferenceEquals ignores Unity's overloaded ==. A destroyed object is still not a C# null
		// reference, so this shows whether the slot was ever filled.
		Assert.Equal(asia, !ReferenceEquals(s.itemskit[11], null));
		Assert.Equal(arabia, !ReferenceEquals(s.itemskit[12], null));
		// With Unity's ==, slots 0, 11, 12 and 14 all compare equal to null afterwards, even the
		// regional slot that was just built.
		Assert.True(s.itemskit[11] == null && s.itemskit[12] == null && s.itemskit[0] == null && s.itemskit[14] == null);
	}

	[Fact]
	public void Close_store_goes_back_to_the_categories_then_removes_the_store()
	{
		DHStorekit s = Store("show_gold");
		// The first close_store, from a category view, returns to the category menu and empties
		// the list. The second, from the menu, removes the store, which Unity's == then reports as
		// null.
		Player.Do(s, "close_store", TextWriter.Null);
		Host.Step();
		Assert.True(s.categoriasOBJ.activeSelf);
		Assert.Empty(Shown(s));
		Player.Do(s, "close_store", TextWriter.Null);
		Host.Step();
		Assert.True(s == null);
	}

	[Fact]
	public void A_players_purchase_asks_the_sdk_for_the_new_id_and_grants_nothing()
	{
		DHStorekit s = Store("show_gold");
		// zhd0006 is the new id that GetNewIDByOldId gives for goldpack01. The press goes out
		// without testAnswerPaid, the callback logs result 0, and the window flag and purchasing
		// panel both end up off with no gold or purchase prefs written.
		s.itemskit[2].press_button();
		Host.Run(0.1f);
		Assert.Contains("SwiftSDK.doCharge(zhd0006)", Host.log);
		Assert.Contains("+++AdPayCallback handleResult: 0", Host.log);
		Assert.False(DeadHunter.is_ui_window_opened);
		Assert.False(s.ui_purchasing_process.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("gold"));
		Assert.False(PlayerPrefs.HasKey("extraHearts") || PlayerPrefs.HasKey("comprasIAP"));
	}

	[Fact]
	public void A_paid_gold_pack_adds_its_gold_and_records_the_purchase()
	{
		DHStorekit s = Store(null);
		string raised = null;
		// The OnPackPurchased handler captures the id the store reports, which is the old-form id
		// that was bought.
		IAPManager.OnPackPurchased += id => raised = id;
		SwiftSDK.testAnswerPaid = true;
		s.buyproduct(Id + "goldpack01");
		Host.Run(0.1f);
		// Gold starts at 0 after the scene reset, so 100 is exactly one goldpack01. The label
		// shows the same total.
		Assert.Equal(100, PlayerPrefs.GetInt("gold"));
		Assert.Equal("100", s.golds_text.text);
		Assert.True(s.ui_purchasing_process.activeSelf);
		Assert.Equal(LoadLanguage.gettext("PURCHASE SUCCESFULLY"), s.ui_purchasing_mensaje_title.text);
		Assert.Equal(Id + "goldpack01", raised);
		// The bought id stays under consumopendiente, and each of the three flags reads 1 after a
		// single purchase.
		Assert.Equal(Id + "goldpack01", PlayerPrefs.GetString("consumopendiente"));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { "extraHearts", "usuarioPago", "comprasIAP" }.Select(k => PlayerPrefs.GetInt(k)));
	}

	[Theory]
	[InlineData(false, 10)]
	[InlineData(true, 5)]
	public void The_starter_pack_unlocks_weapons_6_and_29_and_gives_consumables(bool nIAP, int each)
	{
		// With nIAP=1 the starter pack's consumables are halved, 5 each instead of 10. The two
		// weapons are unlocked either way.
		Buy("starterpack01", nIAP ? new[] { "nIAP=1" } : new string[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("weapon_6_unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("weapon_29_unlocked"));
		Assert.Equal(new[] { each, each, each }, new[] { "hollowbullets", "radar", "spankys" }.Select(k => PlayerPrefs.GetInt(k)));
	}

	[Fact]
	public void The_double_pack_fills_the_hearts_and_doubles_both_multipliers()
	{
		// Besides the multipliers, the double pack sets the heart interval to 5 minutes and
		// refills actual_hearts to 10. The coin multiplier is also saved as a pref.
		Buy("doublepack01");
		Assert.Equal(5, DeadHunter.heart_every_minutes);
		Assert.Equal(10, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		Assert.Equal(2, DeadHunter.multiplier_coins);
		Assert.Equal(2, DeadHunter.multiplier_secretbox);
		Assert.Equal(2, PlayerPrefs.GetInt("multiplier_coins"));
	}

	[Fact]
	public void The_extreme_pack_gives_its_consumables_once()
	{
		DHStorekit s = Buy("extremepack01");
		// The second buy is paid as well, and comprasIAP counts it as 2. radar still reads 15, the
		// amount of a single pack, so the consumables come only once.
		s.buyproduct(Id + "extremepack01");
		Host.Run(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("weapon_25_unlocked"));
		Assert.Equal(15, PlayerPrefs.GetInt("radar"));
		Assert.Equal(2, PlayerPrefs.GetInt("comprasIAP"));
	}

	[Fact]
	public void Restore_grants_each_pack_the_store_holds_by_its_id()
	{
		DHStorekit s = Buy("regionpack0201");
		// Prefs are wiped after the purchase, so every grant checked after do_Restore comes from
		// the restore. regionpack0201 brings weapons 19 and 20 and extraHearts.
		PlayerPrefs.DeleteAll();
		s.SendMessage("do_Restore");
		Host.Run(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("weapon_19_unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("weapon_20_unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("extraHearts"));
		PlayerPrefs.DeleteAll();
		// A restore answer with an empty id list grants nothing and leaves the prefs empty.
		AdPayCallback.Instance.RestoreCallback("");
		Assert.Empty(PlayerPrefs.All);
	}

	/// <summary>
	/// survivalpack and an unknown id have no new id and both map to an empty string. Mapping an
	/// empty new id back also gives an empty string.
	/// </summary>
	[Theory]
	[InlineData(Id + "goldpack01", "zhd0006")]
	[InlineData(Id + "editorpack", "zhd0016")]
	[InlineData(Id + "survivalpack", "")]
	[InlineData("unknown", "")]
	public void PaymentTool_maps_old_ids_to_new_and_back(string old, string newId)
	{
		Scenes.Start();
		Assert.Equal(newId, AdPayCallback.Instance.GetNewIDByOldId(old));
		Assert.Equal(newId == "" ? "" : old, AdPayCallback.Instance.GetOldIDByNewID(newId));
	}

	[Fact]
	public void On_the_editor_platform_a_purchase_succeeds_at_once()
	{
		Scenes.Start();
		// On WindowsEditor, PurchaseProduct calls back at once with the old id and records today's
		// day number. The loading overlay lasts only one frame, and no SwiftSDK charge is logged.
		Host.platform = RuntimePlatform.WindowsEditor;
		string got = null;
		PaymentTool.PurchaseProduct(Id + "goldpack01", -1, 999, id => got = id);
		Assert.Equal(Id + "goldpack01", got);
		Assert.Equal(AdTool.Instance.getTodayDayNum(), PlayerPrefs.GetInt("LATEST_IAP_DAY_NUM"));
		Assert.True(GameObject.Find("ui_IAP_Loading(Clone)") != null);
		Host.Step();
		Assert.True(GameObject.Find("ui_IAP_Loading(Clone)") == null);
		Assert.DoesNotContain(Host.log, l => l.StartsWith("SwiftSDK.doCharge"));
	}

	[Theory]
	[InlineData(1, "zhd0001", 6)]
	[InlineData(2, "zhd0003", 19)]
	[InlineData(3, "zhd0004", 9)]
	[InlineData(4, null, -1)]
	[InlineData(5, "zhd0015", 25)]
	public void OpenPack_buys_its_pack_and_a_paid_answer_grants_it(int packType, string newId, int weapon)
	{
		// openPackType is set before the scene starts and put back to 1 once OpenPack is built, so
		// later tests start from type 1. Types 1, 2, 3 and 5 have a new id and a weapon. Type 4
		// charges nothing, grants no weapon or extraHearts, and leaves the OpenPack in place.
		Scenes.openPackType = packType;
		Scenes.Start();
		// When Resources has no ui_PopupReward_Tips prefab, an empty one is registered under that
		// path.
		if (!Resources.Load("Prefabs/ui_PopupReward_Tips")) Host.Prefab("Prefabs/ui_PopupReward_Tips", go => { });
		var s = Scenes.Build<OpenPack>();
		Scenes.openPackType = 1;
		SwiftSDK.testAnswerPaid = true;
		Player.Do(s, "show_pack", TextWriter.Null);
		Host.Run(0.1f);
		Assert.Equal(newId != null, Host.log.Contains("SwiftSDK.doCharge(" + newId + ")"));
		// A paid answer removes the OpenPack, which Unity's == reports as null.
		Assert.Equal(newId != null, s == null);
		Assert.Equal(newId != null ? 1 : 0, PlayerPrefs.GetInt("weapon_" + weapon + "_unlocked"));
		Assert.Equal(newId != null ? 1 : 0, PlayerPrefs.GetInt("extraHearts"));
	}

	[Fact]
	public void The_editor_pack_marks_the_editor_purchased_and_loads_ServerMaps()
	{
		Scenes.Start();
		var s = Scenes.Build<DHStoreKit_pack4>();
		// One frame lets the pack run its start-up before its window is opened.
		Host.Step();
		Player.Do(s, "open_purchasepack", TextWriter.Null);
		Assert.True(s.master.activeSelf);
		SwiftSDK.testAnswerPaid = true;
		Player.Do(s, "purchase_pack", TextWriter.Null);
		Host.Run(0.1f);
		// zhd0016 is the new id that editorpack maps to in the mapping test.
		Assert.Contains("SwiftSDK.doCharge(zhd0016)", Host.log);
		Assert.Equal("Z", PlayerPrefs.GetString("editorpurchased"));
		Assert.Equal(1, PlayerPrefs.GetInt("usuarioPago"));
		Assert.Equal("ServerMaps", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("A", true)]
	[InlineData("Z", false)]
	public void PowerUps_hide_once_the_editor_is_bought_and_open_and_close_their_window(string editorplus, bool shown)
	{
		Scenes.Start();
		PlayerPrefs.SetString("editorplus", editorplus);
		var s = Scenes.Build<DHStoreKit_PowerUps>();
		Host.Step();
		// With editorplus "Z" the power-ups are inactive after their first frame. With "A" they
		// stay, and their window toggles both master and the global window flag together.
		Assert.Equal(shown, s.gameObject.activeSelf);
		if (!shown) return;
		Player.Do(s, "open_purchasepack", TextWriter.Null);
		Assert.True(s.master.activeSelf && DeadHunter.is_ui_window_opened);
		Player.Do(s, "close_purchasepack", TextWriter.Null);
		Assert.False(s.master.activeSelf || DeadHunter.is_ui_window_opened);
	}

	[Fact]
	public void PowerPack_restarts_the_mission_through_the_results_screen()
	{
		Scenes.Start();
		var s = Scenes.Build<DHStoreKit_PowerPack>();
		Host.Run(0.5f);
		// The heart count is read before the restart, defaulting to 10. The restart spends exactly
		// one heart and hides the pack at once.
		int hearts = EncryptedPlayerPrefs.GetInt("actual_hearts", 10);
		Player.Do(s, "reiniciar_partida", TextWriter.Null);
		Assert.False(s.gameObject.activeSelf);
		Assert.Equal(hearts - 1, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		Host.Run(0.5f);
		// The scene loaded is LoadMission.scenename, or "room" when that is empty.
		Assert.Equal(string.IsNullOrEmpty(LoadMission.scenename) ? "room" : LoadMission.scenename, Application.loadedLevelName);
	}

	[Theory]
	[InlineData("", true)]
	[InlineData("USD4.99", false)]
	public void An_empty_price_removes_its_pack_after_a_tenth_of_a_second(string price, bool removed)
	{
		Scenes.Start();
		var s = Scenes.Build<DestroyWhenPriceZero>();
		s.GetComponent<tk2dTextMesh>().text = price;
		// The pack still exists at 0.05 s. By 0.15 s it is gone only when the price text was
		// empty.
		Host.Run(0.05f);
		Assert.True(s.StorePackObj != null);
		Host.Run(0.1f);
		Assert.Equal(removed, s.StorePackObj == null);
	}

	[Theory]
	[InlineData(true, 0, "127.0.0.1/android/en/packs", 1)]
	[InlineData(false, 3, "http://", 3)]
	public void IAPsLoader_picks_the_bundle_address_and_reads_the_saved_version(bool local, int saved, string start, int version)
	{
		Scenes.Start();
		var go = new GameObject("IAPsLoader");
		go.SetActive(false);
		var l = go.AddComponent<IAPsLoader>();
		// useLocalServer is private, so it is set by reflection while the object is inactive.
		// Reactivating the object then runs its start-up with the chosen value.
		typeof(IAPsLoader).GetField("useLocalServer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(l, local);
		go.SetActive(true);
		// BUNDLE_NAME is both the address and the pref key the saved version is read from. With
		// nothing saved, GetLocalVersion gives 1.
		if (saved > 0) PlayerPrefs.SetInt(IAPsLoader.BUNDLE_NAME, saved);
		Assert.StartsWith(start, IAPsLoader.BUNDLE_NAME);
		Assert.Equal(version, IAPsLoader.GetLocalVersion());
	}
}

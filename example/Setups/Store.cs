// The store screens as their scenes hold them: the store's item templates (off, the store clones them) carry a
// DHStoreKit_Item with its text meshes and a DestroyWhenPriceZero on the price; the ad item has button_buy/ui_text;
// the weapon packs have their own store item prefabs; the pack offers sit on their windows.
using System.Linq;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// The pack an OpenPack button offers (set:Example.Scenes.openPackType=N).
		public static int openPackType = 1;

		static void Setup_DHStorekit(GameObject root, DHStorekit screen)
		{
			StoreScreen(screen);
			Scenes.Add<HeartsControl>(new GameObject("HeartsControl"));
		}

		// The store's own objects: its item templates, the ad items and the purchase window (also the results screen's store popup).
		static void StoreScreen(DHStorekit screen)
		{
			foreach (DHStoreKit_Item item in screen.itemskit) Object.DestroyImmediate(item.gameObject);
			foreach (GameObject go in screen.items_shop) Object.DestroyImmediate(go);
			screen.itemskit = new System.Collections.Generic.List<DHStoreKit_Item>();
			screen.items_shop = new System.Collections.Generic.List<GameObject>();
			Object.DestroyImmediate(screen.pre_loader_obj);
			Object.DestroyImmediate(screen.coungdown.gameObject);
			Object.DestroyImmediate(screen.button_AD_Zone_Open);
			screen.ui_loading_text.AddComponent<tk2dTextMesh>().text = "LOADING";
			foreach (Component c in new Component[] { screen.ui_purchasing_mensaje_title, screen.ui_purchasing_mensaje, screen.ui_purchasing_btn_close.transform })
				c.transform.SetParent(screen.ui_purchasing_process.transform, false);

			GoldItem(Item(ref screen.item_template, screen));
			DHStoreKit_Item t = Item(ref screen.item_starterpack, screen);
			t.starterpack = t.specialpack = true;
			t.starter_counter_obj = Child(t.gameObject, "counter");
			t.starterpack_countertext = StoreText(t.starter_counter_obj, "countertext");
			(t.starterPack_power1_uds_text = StoreText(t.gameObject, "power1_uds")).text = "5";
			(t.starterPack_power2_uds_text = StoreText(t.gameObject, "power2_uds")).text = "5";
			(t.starterPack_power3_uds_text = StoreText(t.gameObject, "power3_uds")).text = "5";
			Item(ref screen.item_doublepack, screen).doublepack = true;
			Item(ref screen.item_extremepack, screen).specialpack = true;
			t = Item(ref screen.item_survivalpack, screen);
			t.specialpack = t.isNEWSurvivalPack = true;
			(t.ABvalue_money = StoreText(t.gameObject, "ABvalue_money")).text = "+2000";
			(t.ABvalue_gold = StoreText(t.gameObject, "ABvalue_gold")).text = "+15";
			t = Item(ref screen.item_dailypack, screen);
			t.specialpack = t.dailyconsumiblespack = true;
			(t.powerpack_1_text = StoreText(t.gameObject, "powerpack_1")).text = "10";
			(t.powerpack_2_text = StoreText(t.gameObject, "powerpack_2")).text = "10";
			(t.powerpack_3_text = StoreText(t.gameObject, "powerpack_3")).text = "10";

			GameObject buy = Child(Template(ref screen.item_Ad), "button_buy");
			buy.AddComponent<tk2dSlicedSprite>();
			buy.AddComponent<BoxCollider>();
			StoreText(buy, "ui_text");
			StoreText(Template(ref screen.item_publi), "ui_text").text = "NO ADS";
		}

		// One gold pack item in the store's list, as the store's own create_items makes and fills it.
		static DHStoreKit_Item Setup_DHStoreKit_Item(GameObject root, DHStoreKit_Item screen)
		{
			DHStorekit store = Build<DHStorekit>();
			Host.Step();
			store.show_gold();
			return store.itemskit.First(item => item != null);
		}

		static void Prefab_storeitem_regionpack0201(GameObject go) { StoreItem(go.AddComponent<DHStoreKit_Item>(), null).specialpack = true; }
		static void Prefab_storeitem_regionpack0301(GameObject go) { StoreItem(go.AddComponent<DHStoreKit_Item>(), null).specialpack = true; }

		static void Prefab_ui_IAP_Loading(GameObject go) { StoreText(go, "ui_text").text = "LOADING"; }

		static void Setup_OpenPack(GameObject root, OpenPack screen)
		{
			typeof(OpenPack).GetField("packType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(screen, openPackType);
		}

		static void Setup_DHStoreKit_pack4(GameObject root, DHStoreKit_pack4 screen) { screen.master.SetActive(false); }

		static void Setup_DHStoreKit_PowerUps(GameObject root, DHStoreKit_PowerUps screen) { screen.master.SetActive(false); }

		// The power pack offer sits on the results screen of a failed mission.
		static void Setup_DHStoreKit_PowerPack(GameObject root, DHStoreKit_PowerPack screen)
		{
			Build<ui_resultado>();
		}

		// The price label of a store pack: an empty price removes the pack.
		static void Setup_DestroyWhenPriceZero(GameObject root, DestroyWhenPriceZero screen)
		{
			Object.DestroyImmediate(screen.StorePackObj);
			screen.StorePackObj = new GameObject("StorePack");
			root.transform.SetParent(screen.StorePackObj.transform, false);
			root.AddComponent<tk2dTextMesh>();
		}

		// A fresh template object in place of the field's generic one, off as templates are.
		static GameObject Template(ref GameObject field)
		{
			GameObject go = Child(field.transform.parent.gameObject, field.name);
			Object.DestroyImmediate(field);
			go.SetActive(false);
			return field = go;
		}

		static DHStoreKit_Item Item(ref GameObject field, DHStorekit kit) => StoreItem(Template(ref field).AddComponent<DHStoreKit_Item>(), kit);

		static DHStoreKit_Item StoreItem(DHStoreKit_Item item, DHStorekit kit)
		{
			GameObject go = item.gameObject;
			item.storekit = kit;
			item.storekit_loaded_title = item.storekit_loaded_formattedPrice = item.storekit_price = item.storekit_moneda = item.productidentifier = "";
			item.pack_text = StoreText(go, "pack_text");
			item.button_text = StoreText(go, "button_text");
			item.button_text.gameObject.AddComponent<DestroyWhenPriceZero>().StorePackObj = go;
			return item;
		}

		// A gold or money item: its amount, money and gold icons, pack icons 1-5, deal and "% more" marks.
		static void GoldItem(DHStoreKit_Item t)
		{
			t.item_text = StoreText(t.gameObject, "item_text");
			t.icon_money = Child(t.gameObject, "icon_money");
			t.icon_gold = Child(t.gameObject, "icon_gold");
			t.packs_icons = new GameObject[5];
			for (int i = 0; i < 5; i++) (t.packs_icons[i] = Child(t.gameObject, "pack_icon_" + (i + 1))).SetActive(false);
			t.dealicon = Child(t.gameObject, "dealicon");
			t.porcentageobj = Child(t.gameObject, "porcentageobj");
			t.porcentaje_value = StoreText(t.porcentageobj, "porcentaje_value");
		}

		static tk2dTextMesh StoreText(GameObject parent, string name) => Child(parent, name).AddComponent<tk2dTextMesh>();
	}
}

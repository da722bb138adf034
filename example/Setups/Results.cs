// The results screens and the be-a-zombie event as their scenes hold them, and the prefabs they load.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// The results scene: the upper menu (found by name) with the gold and rank controls (found by type), the money and
		// hearts controls the screen links, buttons with box colliders, the panels the screen turns on start off, the X5 pack
		// popup with its sliced sprite; the prefabs it links are assets, not in the scene.
		static void Setup_ui_resultado(GameObject root, ui_resultado screen)
		{
			GameObject menu = new GameObject("UIUpperMenu");
			Results.WithText(Add<goldcontrol>(Child(menu, "gold")));
			Results.WithText(Add<rankcontrol>(Child(menu, "rank")));
			Results.WithText(screen.mymoneycontrol);
			screen.btn_reiniciar.gameObject.AddComponent<BoxCollider>();
			screen.btn_siguiente.gameObject.AddComponent<BoxCollider>();
			screen.extra_premio_obj.AddComponent<BoxCollider>();
			screen.popupObj.AddComponent<tk2dSlicedSprite>();
			foreach (GameObject go in new[] { screen.uiFINAL, screen.ui_resultado_perfect, screen.ui_doble_coins, screen.secretbox_obj,
				screen.ui_result_main_icon_ok, screen.ui_result_main_icon_nook, screen.ui_result_icon_ok, screen.ui_result_icon_nook,
				screen.btn_comparte_fb, screen.ui_dinerolocal_obj, screen.ui_resultado_normal, screen.ui_resultado_localmission, screen.popupObj, screen.blackBack })
				go.SetActive(false);
			Results.Into(screen.ui_resultado_perfect, screen.ui_resultado_perfect_zombies, screen.ui_resultado_perfect_total);
			Results.Into(screen.secretbox_obj, screen.secretbox_text);
			Results.Into(screen.ui_resultado_localmission, screen.ui_levelname_txt, screen.ui_zombies_txt, screen.ui_dinerolocal_obj.transform);
			Results.Into(screen.ui_dinerolocal_obj, screen.ui_dinerolocal_txt);
			Results.Into(screen.promo_doblecoins_obj, screen.doble_coins_text);
			Results.Into(screen.extra_premio_obj, screen.extra_premio_text, screen.extra_premio_title_text);
			Results.Into(screen.popupObj, screen.price);
			screen.uiuppermenu_prefab = Results.Asset(screen.uiuppermenu_prefab);
			screen.panel_newmissiontypeunlocked_template = Results.Asset(screen.panel_newmissiontypeunlocked_template);
			screen.panel_newregionunlocked_template = Results.Asset(screen.panel_newregionunlocked_template);
			screen.ui_arma_cedida_prefab = Results.Asset(screen.ui_arma_cedida_prefab);
		}

		// After a round as a zombie: the round's control (found by type) with all 6 humans bitten.
		static void Setup_ui_resultado_beZombie(GameObject root, ui_resultado_beZombie screen)
		{
			Add<ZombieMultiplayerControl>(new GameObject("ZombieMultiplayerControl")).humanos_mordidos = 6;
			Results.WithText(screen.mymoneycontrol);
			screen.extra_premio_obj.AddComponent<BoxCollider>();
			screen.popupObj.AddComponent<tk2dSlicedSprite>();
			Results.Into(screen.extra_premio_obj, screen.extra_premio_text, screen.extra_premio_title_text);
			Results.Into(screen.popupObj, screen.price);
			foreach (GameObject go in new[] { screen.perfect_obj, screen.extra_premio_obj, screen.popupObj, screen.blackBack })
				go.SetActive(false);
		}

		// The event panel slides from pointA (below the screen) to pointB; the runners are in the panel, the reminder text in its own.
		static void Setup_eventoBeZombieUI(GameObject root, eventoBeZombieUI screen)
		{
			screen.pointA.position = new Vector3(0, -300, 0);
			Results.Into(screen.master, screen.anim_zombie, screen.anim_human);
			Results.Into(screen.masterRem, screen.remembertext);
		}

		// The loading screen that eventoBeZombieUI builds when the scene has none.
		static void Prefab_UI_LOADING_SCENE(GameObject go)
		{
			Results.WithText(Add<ui_loading_scene>(go));
		}

		// The store, opened by the results screen on the double pack: item templates that carry their DHStoreKit_Item, the ad item
		// with its button_buy/ui_text; the templates are off, their copies on.
		static void Prefab_uiIAPurchases(GameObject go)
		{
			DHStorekit store = go.AddComponent<DHStorekit>();
			Fill(store, go);
			StoreScreen(store);
		}

		// The time-limited offer of the weapon lent in the mission.
		static void Prefab_ui_ontimeoffer(GameObject go)
		{
			go.AddComponent<tk2dSlicedSprite>();
		}

		static class Results
		{
			// Texts and parts that sit inside a panel.
			public static void Into(GameObject panel, params Component[] parts)
			{
				foreach (Component c in parts) c.transform.SetParent(panel.transform, false);
			}

			public static void WithText(Component c)
			{
				Child(c.gameObject, "text").AddComponent<tk2dTextMesh>();
			}

			// A prefab a screen links: an asset of that name in place of the scene child the filling made.
			public static GameObject Asset(GameObject child)
			{
				string path = "Scene/" + child.name;
				Object.DestroyImmediate(child);
				Host.Prefab(path, go => { });
				return (GameObject)Resources.Load(path);
			}
		}
	}
}

// The ad screens as the game holds them: AdTool is the game's AdTool.Instance, the ad zone has its day lists, gold
// button and backgrounds, and the reward prefabs carry their scripts. AdSteps plays the game's callers that pass
// more than a message can (an ad type with its callbacks), logging each callback it is given when it runs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void Setup_AdTool(GameObject root, AdTool screen)
		{
			typeof(AdTool).GetField("_instance", statics).SetValue(null, screen);
			root.AddComponent<AdSteps>();
		}

		// The screen is the one callback object the native side answers to.
		static void Setup_AdVedioCallBack(GameObject root, AdVedioCallBack screen)
		{
			UnityEngine.Object.DestroyImmediate(AdVedioCallBack.Instance.gameObject);
			root.AddComponent<AdSteps>();
		}

		// The screen is the first scene's ControllerTool: the one that starts the bridge and the callback objects.
		static void Setup_ControllerTool(GameObject root, ControllerTool screen)
		{
			foreach (string name in new[] { "[ControllerTool]", "AdVedioCallBack", "PayCallback" })
				UnityEngine.Object.DestroyImmediate(GameObject.Find(name));
			typeof(ControllerTool).GetField("mInstance", statics).SetValue(null, null);
			typeof(Adunion4Unity).GetField("mInstance", statics).SetValue(null, null);
			root.AddComponent<AdSteps>();
			Debug.Log("(example: the start's ControllerTool and callback objects removed; the screen's ControllerTool wakes)");
		}

		// The popup as showPopupMessage leaves it: the text set, then the prefab shown.
		static void Setup_RewardPopupReward(GameObject root, RewardPopupReward screen)
		{
			AdTool.Instance.PopupRewardText = "YOU GOT 10 GOLD FROM VIDEO!";
		}

		static void Setup_AdZoneController(GameObject root, AdZoneController screen)
		{
			screen.adsTotal = 5;
			screen.notVIPAdNum = 3;
			screen.listReward = Rewards("C100 W5 G10 C200 G20");
			screen.listReward2 = Rewards("C200 G10 W18 C300 G20");
			screen.listReward3 = Rewards("C300 G15 W7 C400 G25");
			screen.listReward4 = Rewards("C500 G20 W8 C600 G30");
			screen.fourDayRewardBackground = screen.fourDayRewardBackground.Append(Child(root, "fourDayRewardBackground_3")).ToArray();
			screen.button_AD_Zone_Open.AddComponent<tk2dSlicedSprite>();
			screen.button_AD_Zone_Open.AddComponent<BoxCollider>();
			screen.iapTips.SetActive(false);
		}

		// "C100 G10 W18": cash, gold, weapon id (primary as the weapon list says).
		public static List<AdZoneController.VideoReward> Rewards(string entries)
		{
			var list = new List<AdZoneController.VideoReward>();
			foreach (string e in entries.Split(' '))
			{
				var r = (AdZoneController.VideoReward)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(AdZoneController.VideoReward));
				r.AdRewardType = e[0] == 'C' ? AdZoneController.RewardType.Cash : e[0] == 'G' ? AdZoneController.RewardType.Gold : AdZoneController.RewardType.Weapon;
				r.AdRewardAmount = int.Parse(e.Substring(1));
				r.IsPrimaryWeapon = r.AdRewardType == AdZoneController.RewardType.Weapon && WeaponsManager.is_primary[r.AdRewardAmount] == 1;
				list.Add(r);
			}
			return list;
		}

		static void Prefab_ui_Toast_text(GameObject go) { Add<RewardToastTk2d>(go); }
		static void Prefab_ui_PopupReward_Tips(GameObject go) { Add<RewardPopupReward>(go); }
	}

	public class AdSteps : MonoBehaviour
	{
		static void Success() { Debug.Log("success callback"); }
		static void Fail() { Debug.Log("fail callback"); }

		// ShowAdAndVideo:PauseAd
		void ShowAdAndVideo(string type) { AdTool.Instance.ShowAdAndVideo(Enum.Parse<AdTool.AdShowType>(type), 0, Success, Fail); }

		// showFullScreenAdDelay:FullAdMain,2
		void showFullScreenAdDelay(string arg) { AdTool.Instance.showFullScreenAdDelay(Enum.Parse<AdTool.AdShowType>(arg.Split(',')[0]), float.Parse(arg.Split(',')[1], System.Globalization.CultureInfo.InvariantCulture)); }

		void UpdateGetGoldNum() { AdTool.UpdateGetGoldNum(); GetGoldIsActive(); }
		void GetGoldIsActive() { Debug.Log("GetGoldIsActive: " + AdTool.GetGoldIsActive()); }

		void SetCallbacks() { AdVedioCallBack.Instance.SetCallback(Success); AdVedioCallBack.Instance.SetFailCallback(Fail); }

		void Instance() { Debug.Log("ControllerTool.Instance is this screen: " + (ControllerTool.Instance == GetComponent<ControllerTool>())); }
	}
}

/*
 * A lazily created, scene-persistent singleton that triggers native ads through SwiftSDK, makes
 * sure the AdVedioCallBack and AdPayCallback receivers exist, and routes ad completion back to
 * callers through AdVedioCallBack. After the extraHearts purchase flag is set, ads for the three
 * interstitial positions are suppressed. In debug modes in ControllerTool, and in the Windows
 * editor, the success action runs at once instead of showing an ad. It also runs a pause-screen ad
 * timer in Update, grants cash and gold rewards with toast messages, tracks a daily cap of five
 * gold-for-video views tied to a stored date, and derives weapon levels from a fixed ordered list
 * of weapon ids.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Security.Cryptography;
public sealed class AdTool : MonoBehaviour
	{
		/// <summary>
		/// The integer value is passed to SwiftSDK.ShowAd as the placement; 10 to 12 are the three
		/// that ShowAdAndVideo suppresses once extraHearts is set.
		/// </summary>
		public enum AdShowType
		{
				FullAdMain = 10,
				PauseAd = 11,
				MissionOver = 12,
				OverDoubleVideo = 21,
				OverX5Video = 22,
				AdZoneVideo = 23,
				LackCashVideo = 24,
				LackGoldVideo = 25,
				UpgradeMoneyVideo = 26,
				GiftM27Video=27,
				Result2MainVideo= 28
		}

		public static bool isFF = false;
		public bool isFromGameUI = false;
		private AudioListener audioListener;
		private static AdTool _instance;
		private float timeAtPauseStart;
		/// <summary>
		/// Seconds of pause with no click before Update shows the pause ad.
		/// </summary>
		private float delayPauseAd = 3.0f;
		bool isPause = false;
		public string RewardMessageText = "You got video reward!";
		public string PopupRewardText = string.Empty;
		private float timerPageToPage;
		public const string TimeStr = "time_tordero";
		public const string WatchAdGetGoldStr = "WatchAdGetGoldStr";
		public const int WatchAdGetGoldMaxNum = 5;
		/// <summary>
		/// Seconds left in the 30-second wait started by StartWatchAdGetGoldCountDown; it is 0 when
		/// idle or finished.
		/// </summary>
		public static float	WatchAdGetGoldCountDown;
		/// <summary>
		/// Position in this array is the weapon's level: id 0 is level 0, id 6 is level 1, and id
		/// 25 is level 11.
		/// </summary>
		int[] weaponIDSortByLevel = new int[]{0,6,18,7,8,19,15,9,17,10,24,25};

		static AdTool ()
		{
		}

		/// <summary>
		/// Creates a named GameObject on first access; adding the component runs Awake, which
		/// creates the callback receivers if they are absent.
		/// </summary>
		public static AdTool Instance {
				get {
						if (_instance == null) {
								GameObject go = new GameObject ();
								go.name = "[AdTool]";
								_instance = go.AddComponent<AdTool> ();
								GameObject.DontDestroyOnLoad (go);
						}
						return _instance;
				}
		}

		void Awake ()
		{

		// Called for its side effect: when the day has changed, it stamps the stored date and
		// resets the gold-video count.
		Debug.Log(IsNewDay());
			if (FindObjectOfType<AdVedioCallBack> () == null) {
					GameObject _go = new GameObject ();
					_go.name = "AdVedioCallBack";
					_go.AddComponent<AdVedioCallBack> ();
			}
			if (FindObjectOfType<AdPayCallback> () == null) {
					GameObject _go = new GameObject ();
					_go.name = "PayCallback";
					_go.AddComponent<AdPayCallback> ();
			}
			return;
		}

		/// <summary>
		/// Waits delayTime seconds, then shows the ad unless no_ads is set. In device debug modes
		/// and in the Windows editor the success action runs immediately. Other platforms do
		/// nothing, and this path installs no muting or failure handler.
		/// </summary>
		public IEnumerator ShowAdAndVideoDelay (AdShowType position, float delayTime, Action sucessCallback = null, Action failCallback = null)
		{
				yield return new WaitForSeconds (delayTime);
		if (PlayerPrefs.GetInt("no_ads", 0) == 0) {
			Debug.Log ("+++ ShowAdAndVideoDelay : " + position + " " + delayTime);
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				if (ControllerTool.Instance.isIOSDebug == false) {
					SwiftSDK.ShowAd (((int)position));
					AdVedioCallBack.Instance.SetCallback (sucessCallback);
				} else {
					if (sucessCallback != null) {
						sucessCallback();
					}
				}
			} else if (Application.platform == RuntimePlatform.WindowsEditor) {
					//由于没有视频播放
					if (sucessCallback != null) {
						sucessCallback ();
					}
			} else if (Application.platform == RuntimePlatform.Android) {
				if (ControllerTool.Instance.isAndroidDebug == false) {
					SwiftSDK.ShowAd (((int)position));
					AdVedioCallBack.Instance.SetCallback (sucessCallback);
				} else {
					if (sucessCallback != null) {
							sucessCallback ();
					}
				}
			}
		}
		}

		/// <summary>
		/// Unlike the delayed path, this does not check no_ads. In iOS debug mode the success
		/// action runs and nothing is shown.
		/// </summary>
		public void ShowAdAndVideo (AdShowType position, int level, Action sucessCallback = null, Action failCallback = null)
		{
				Debug.Log ("+++ShowAdAndVideo: " + position);
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
						if (ControllerTool.Instance.isIOSDebug == true) {
								if (sucessCallback != null) {
										sucessCallback ();
								}
								return;
						}

						switch (position) {
						case AdShowType.PauseAd:
						case AdShowType.MissionOver:
						case AdShowType.FullAdMain:
								if (PlayerPrefs.GetInt ("extraHearts", 0) == 1)
										return;
								break;
						}
				SwiftSDK.ShowAd (((int)position));
				MuteWhenShowAd ();
				// Delegate combination treats a null sucessCallback as empty, so the unmute still
				// runs on success; the fail callback unmutes as well.
				AdVedioCallBack.Instance.SetCallback (sucessCallback + UnMuteWhenFinish);
				AdVedioCallBack.Instance.SetFailCallback (UnMuteWhenFinish);
				AdVedioCallBack.isvideo = 1;
				} else if (Application.platform == RuntimePlatform.WindowsEditor) {
						MuteWhenShowAd ();
						//由于没有视频播放
						if (sucessCallback != null) {
								sucessCallback ();
						}
				} else if (Application.platform == RuntimePlatform.Android) {
						// Android applies the same suppression but sets only a success callback,
						// with no mute handling.
						switch (position) {
						case AdShowType.PauseAd:
						case AdShowType.MissionOver:
						case AdShowType.FullAdMain:
								if (PlayerPrefs.GetInt ("extraHearts", 0) == 1)
										return;
								break;
						}
						SwiftSDK.ShowAd (((int)position));
						AdVedioCallBack.Instance.SetCallback (sucessCallback);
				}
		}

		/// <summary>
		/// Shows nothing until the weapon-trial scenes have been passed, or once extraHearts is
		/// set; otherwise it starts the delayed coroutine without callbacks.
		/// </summary>
		public void showFullScreenAdDelay (AdShowType pos, float delay)
		{
				if (TrialDataSave.HasPassWeaponTrialScenes == false) {
						return;
				}
				if (PlayerPrefs.GetInt ("extraHearts", 0) == 1) {
						Debug.Log ("+++ IAP AD FREE,type== " + pos.ToString ());
						return;
				}
				StartCoroutine (ShowAdAndVideoDelay (pos, delay));
		}

		void MuteWhenShowAd ()
		{
				Debug.Log ("+++ MuteWhenShowAd");
				if (FindObjectOfType<MusicVolume> ()) {
						// music gameobject has the script attached
						FindObjectOfType<MusicVolume> ().muteMusic ();
				}
		}

		void UnMuteWhenFinish ()
		{
				Debug.LogError ("+++ UnMuteWhenFinish");
				if (FindObjectOfType<MusicVolume> ()) {
					// music gameobject has the script attached
					FindObjectOfType<MusicVolume> ().unMuteMusic ();
				}
		}

		public void startPauseAdTimer ()
		{
				Debug.Log ("+++ PauseAd Timer Started!");
				timeAtPauseStart = Time.realtimeSinceStartup;
				isPause = true;
		}

		public void stopPauseAdTimer ()
		{
				Debug.Log ("+++ PauseAd Timer Stoped!");
				isPause = false;
		}

		/// <summary>
		/// While the pause timer runs, 3 real seconds with no click show the pause ad once.
		/// realtimeSinceStartup ignores timeScale, so this works during pause. Each click restarts
		/// the wait, so a click at 2.5 s moves the ad to 5.5 s after the start.
		/// </summary>
		void Update ()
		{
				if (isPause) {
						if (Time.realtimeSinceStartup - timeAtPauseStart > delayPauseAd) {
								isPause = false;
								ShowAdAndVideo (AdShowType.PauseAd, 9999);
						}

						// isPause is checked again because the branch above may have just cleared
						// it.
						if (isPause && Input.GetKeyDown (KeyCode.Mouse0)) {
								Debug.Log ("+++ PauseAd Timer Restarted!");
								timeAtPauseStart = Time.realtimeSinceStartup;
						}
				}
		}

		/// <summary>
		/// Adds through moneycontrol when one is in the scene; otherwise it adds straight to the
		/// saved money value.
		/// </summary>
		public void addMoneyInAdtoolVideo (int moneyCount)
		{
				showRewardMessage ("YOU GOT " + moneyCount + " CASH FROM VIDEO");
				moneycontrol moneyControl = FindObjectOfType<moneycontrol> ();
				if (moneyControl != null) {
						moneyControl.sumacoins (moneyCount, true);
				} else {
						int money = SaveLoadData.loadInt ("money", 0) + moneyCount;
						SaveLoadData.saveInt ("money", money);
				}
		}

		public void addGoldInAdtoolVideo (int goldCount)
		{
				showRewardMessage ("YOU GOT " + goldCount + " GOLD FROM VIDEO");
				goldcontrol goldControl = FindObjectOfType<goldcontrol> ();
				if (goldControl != null) {
						goldControl.sumacoins (goldCount, true);
				} else {
						int gold = SaveLoadData.loadInt ("gold", 0) + goldCount;
						SaveLoadData.saveInt ("gold", gold);
				}
		}
	
		/// <summary>
		/// The text is left in RewardMessageText rather than passed to the instantiated prefab.
		/// </summary>
		public void showRewardMessage (string messageContent)
		{
				RewardMessageText = messageContent.ToUpper ();
				GameObject messagePrefab = Instantiate (Resources.Load ("Prefabs/ui_Toast_text")) as GameObject;
				messagePrefab.name = "Reward Message";
		}

		public void showPopupMessage (string messageContent)
		{
				PopupRewardText = messageContent.ToUpper ();
				GameObject popup = Instantiate (Resources.Load ("Prefabs/ui_PopupReward_Tips")) as GameObject;
				popup.name = "Popup Message";
		}

		/// <summary>
		/// Whole seconds since 1970 from local DateTime.Now ticks (10,000,000 per second), so the
		/// value follows the device's time zone.
		/// </summary>
		public long getSystemTime_Seconds ()
		{
				DateTime time = new DateTime (1970, 1, 1);
				long milliTimestamp = (DateTime.Now.Ticks - time.Ticks) / 10000000;
				return milliTimestamp;
		}

		/// <summary>
		/// Integer division by 86,400, so 172,800 seconds gives day 2.
		/// </summary>
		public int getTodayDayNum()
		{
				long systemSecond = getSystemTime_Seconds ();
				int days = (int)(systemSecond / // 一天有多少秒
						(60 * // 一分钟有多少秒
				 60 * // 一小时有多少秒
				 24));
				 return days;
		}

		public void setPageTimerStart ()
		{
				timerPageToPage = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// Logs the time since the last setPageTimerStart and restarts the timer, so back-to-back
		/// calls measure back-to-back page intervals.
		/// </summary>
		public void commitTimeAfterEnd (string targetPageName, string nextPageName)
		{
				Debug.Log (targetPageName + " ==> " + nextPageName + " Time== " + (Time.realtimeSinceStartup - timerPageToPage).ToString ());
				setPageTimerStart ();
		}

		public void LogData ()
		{
				Debug.Log (string.Format (
						"<color=#C6FF61>DeadHunter Data: arma_actual_selected= {0}\narma_principal_selected= {1}\narma_secundaria_selected {2}\nes_arma_cedida= {3}\nid_arma_cedida={4}</color>",
						DeadHunter.arma_actual_selected,
						DeadHunter.arma_principal_selected,
						DeadHunter.arma_secundaria_selected,
						DeadHunter.es_arma_cedida,
						DeadHunter.id_arma_cedida
				));

				Debug.Log (String.Format (
						"<color=#C6FF61>LoadMission Data: last_mission_completado_played= {0}\nlast_map_played= {1}\nlast_number_mission_played={2}\nlast_mission_number_selected= {3}\nnumber_mission={4}</color>",
						LoadMission.last_mission_completado_played,
						LoadMission.last_map_played,
						LoadMission.last_number_mission_played,
						LoadMission.last_mission_number_selected,
						LoadMission.number_mission
				));
		}

		bool hasWeaponUnlocked (int weaponID)
		{
				return SaveLoadData.loadInt ("weapon_" + weaponID + "_unlocked", 0) == 1;

		}

		/// <summary>
		/// Highest index in weaponIDSortByLevel whose weapon is unlocked, or 0 if none; with ids 6
		/// and 9 unlocked it returns 7.
		/// </summary>
		public int MaxOwnWeaponLevel {
				get {
						int maxLevel = 0;
						for (int i = 0; i < weaponIDSortByLevel.Length; i++) {
								if (hasWeaponUnlocked (weaponIDSortByLevel [i])) {
										maxLevel = i;
								}
						}
						Debug.Log ("+++ Max level== " + maxLevel);
						return maxLevel;
				}
		}

		/// <summary>
		/// Ids not in the list also return 0, the same as id 0.
		/// </summary>
		public int getLevelByWeaponID (int id)
		{
				for (int i = 0; i < weaponIDSortByLevel.Length; i++) {
						if (weaponIDSortByLevel [i] == id) {
								Debug.Log ("+++ weapon_id= " + id + " ,level= " + i);
								return i;
						}
				}
				return 0;
		}



	/// <summary>
	/// Compares the stored invariant-culture timestamp with now by day, month and year. Any
	/// difference, or no stored value, stores now, resets the gold-video count and returns true.
	/// For example, the 5th of one month against the 5th of the next has equal days but different
	/// months, so it returns true.
	/// </summary>
	public static bool IsNewDay()
	{
		if(PlayerPrefs.HasKey(TimeStr))
		{
			DateTime nowTime = DateTime.Now;
			DateTime oldTime = DateTime.Parse(PlayerPrefs.GetString(TimeStr), CultureInfo.InvariantCulture);
			if(nowTime.Day != oldTime.Day)
			{
				PlayerPrefs.SetString(TimeStr, DateTime.Now.ToString(CultureInfo.InvariantCulture));
				ResetWatchAdNum();
				return true;
			}
			else if(nowTime.Month != oldTime.Month)
			{
				PlayerPrefs.SetString(TimeStr, DateTime.Now.ToString(CultureInfo.InvariantCulture));
				ResetWatchAdNum();
				return true;
			}
			else if(nowTime.Year != oldTime.Year)
			{
				PlayerPrefs.SetString(TimeStr, DateTime.Now.ToString(CultureInfo.InvariantCulture));
				ResetWatchAdNum();
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
		PlayerPrefs.SetString(TimeStr, DateTime.Now.ToString(CultureInfo.InvariantCulture));
		ResetWatchAdNum();
			return true;
		}
	}

	static void ResetWatchAdNum()
	{
		PlayerPrefs.SetInt(WatchAdGetGoldStr, 0);
	}


	public static void UpdateGetGoldNum()
	{
		int watchedNum = PlayerPrefs.GetInt(WatchAdGetGoldStr, 0);
		watchedNum++;
		PlayerPrefs.SetInt(WatchAdGetGoldStr, watchedNum);
	}

	/// <summary>
	/// False from the fifth counted view onward: a count of 4 is still active, 5 is not.
	/// </summary>
	public static bool GetGoldIsActive()
	{
		if(PlayerPrefs.GetInt(WatchAdGetGoldStr, 0) >= WatchAdGetGoldMaxNum)
		{
			return false;
		}
		else
		{
			return true;
		}

	}

	/// <summary>
	/// Each call starts another coroutine; every running one writes the shared static field.
	/// </summary>
	public void StartWatchAdGetGoldCountDown()
	{
		WatchAdGetGoldCountDown = 30;
		StartCoroutine(WatchAdGetGoldCountDown_ie());
	}

	/// <summary>
	/// Uses real time, so it keeps counting while timeScale is 0, and it writes the remaining
	/// seconds every frame.
	/// </summary>
	IEnumerator WatchAdGetGoldCountDown_ie()
	{
		float	start 		= Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup < start+30)
		{
			WatchAdGetGoldCountDown = 30-(Time.realtimeSinceStartup - start);
			yield return null;
		}
		WatchAdGetGoldCountDown = 0;
	}


}

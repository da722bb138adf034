/*
 * Shows the player's saved zombie-kill total and drives Google Play Games sign-in, leaderboard and
 * achievement buttons. Start puts the saved count in the Android score label and runs Starting 0.1
 * s later. Starting either begins one silent sign-in per session, tracked in the shared
 * DeadHunter.googleplay_try_connection flag, or, when already signed in, submits the score and
 * unlocks achievements. The PlayerPrefs key "goopleplay_NOconnect" remembers a failed sign-in, so
 * later scenes skip the silent attempt. The authentication callbacks update that key and refresh
 * the buttons through ui_check_google_connection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DHGamecenter : MonoBehaviour
{
	public tk2dTextMesh score_text_android;

	public tk2dTextMesh score_text_ios;

	public tk2dTextMesh name_text;

	/// <summary>
	/// Saved zombie-kill count from Start. It is both the submitted leaderboard score and the value
	/// tested for the 500-kill achievement.
	/// </summary>
	public int score;

	private bool isreportscore;

	public GameObject icon_gamecenter;

	public GameObject icon_googleplay;

	public GameObject login_googleplay_obj;

	public tk2dSprite login_googleplay_sprite;

	public GameObject achievement_button;

	public GameObject leaderboard_button;

	public GameObject googleplayservices_obj;

	private string leaderboard_id = "com.sniper.zombie.standoff.leaderboard.totalzombies";

	private string nameplayer = string.Empty;

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	/// <summary>
	/// Clears the no-connect flag and refreshes the buttons. The "goldforgg" key limits the reward
	/// to the first successful sign-in on this device: 3 "spankys" are added once. Every
	/// ui_consumibles counter in the scene is then refreshed so the new total shows at once.
	/// </summary>
	private void authenticationSucceededEvent(string param)
	{
		Debug.Log("authenticationSucceededEvent: " + param);
		DeadHunter.googleplay_try_connection = true;
		PlayerPrefs.SetInt("goopleplay_NOconnect", 0);
		getPlayerInfo();
		ui_check_google_connection();
		if (!PlayerPrefs.HasKey("goldforgg"))
		{
			PlayerPrefs.SetInt("goldforgg", 1);
			int spankys = SaveLoadData.loadInt("spankys", 0);
			SaveLoadData.saveInt("spankys", spankys + 3);
			ui_consumibles[] counters = UnityEngine.Object.FindObjectsOfType<ui_consumibles>();
			foreach (ui_consumibles counter in counters)
			{
				counter.update_values();
			}
		}
	}

	private void authenticationFailedEvent(string error)
	{
		Debug.Log("authenticationFailedEvent: " + error);
		DeadHunter.googleplay_try_connection = true;
		// A stored 1 makes Starting skip the silent sign-in in later scenes until a successful
		// sign-in writes 0 again.
		PlayerPrefs.SetInt("goopleplay_NOconnect", 1);
		ui_check_google_connection();
	}

	private void licenseCheckFailedEvent()
	{
		Debug.Log("licenseCheckFailedEvent");
	}

	private void unlockAchievementFailedEvent(string achievementId, string error)
	{
		Debug.Log("unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
	}

	private void unlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
	{
		Debug.Log("unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
	}

	private void Start()
	{
        icon_gamecenter.SetActive(false);
		score = SaveLoadData.loadInt("zombies_killed", 0);
		score_text_ios.gameObject.SetActive(false);
		score_text_android.gameObject.SetActive(true);
		score_text_android.text = score + string.Empty;
		score_text_android.Commit();
		// Starting is invoked by name, so renaming that method breaks this call without a compile
		// error.
		Invoke("Starting", 0.1f);
	}

	private void Starting()
	{
		// Runs only when the player has no stored failed sign-in. The first visit in a session
		// starts a silent sign-in and marks the attempt. A later visit while signed in pushes
		// score and achievements. A later visit while signed out stores the no-connect flag only
		// if the key was never written.
		if (PlayerPrefs.GetInt("goopleplay_NOconnect", 0) == 0)
        {
            if (!DeadHunter.googleplay_try_connection)
            {
                Debug.Log("PlayGameServices.authenticate");
                DeadHunter.googleplay_try_connection = true;
                PlayGameServices.attemptSilentAuthentication();
            }
            else if (PlayGameServices.isSignedIn())
            {
                getPlayerInfo();
                reportScore();
                check_logros();
            }
            else if (!PlayerPrefs.HasKey("goopleplay_NOconnect"))
            {
                PlayerPrefs.SetInt("goopleplay_NOconnect", 1);
            }
        }
        ui_check_google_connection();
    }

    /// <summary>
    /// Signed in: the leaderboard and achievement buttons are shown and the sign-in button is
    /// hidden. Signed out: the reverse. The sign-in sprite is chosen by language; for example,
    /// language "es" selects sprite "gsignin_es".
    /// </summary>
    private void ui_check_google_connection()
    {
        if (PlayGameServices.isSignedIn())
        {
            getPlayerInfo();
            login_googleplay_obj.SetActive(false);
            achievement_button.SetActive(true);
            leaderboard_button.SetActive(true);
            googleplayservices_obj.SetActive(true);
            icon_gamecenter.SetActive(false);
        }
        else
        {
            login_googleplay_obj.SetActive(true);
            achievement_button.SetActive(false);
            leaderboard_button.SetActive(false);
            googleplayservices_obj.SetActive(false);
            
            int spriteIdByName = login_googleplay_sprite.GetSpriteIdByName("gsignin_" + LoadLanguage.language);
            login_googleplay_sprite.spriteId = spriteIdByName;
        }
    }

    public void ConnectGoogle()
    {
        PlayGameServices.authenticate();
    }

    public void goLeaderboard()
    {
        // When signed out, this starts interactive sign-in instead. The leaderboard does not open
        // by itself after that sign-in succeeds.
        if (PlayGameServices.isSignedIn())
        {
            PlayGameServices.showLeaderboards();
        }
        else
        {
            PlayGameServices.authenticate();
        }
    }

    public void goAchievement()
    {
        if (PlayGameServices.isSignedIn())
        {
            PlayGameServices.showAchievements();
        }
        else
        {
            PlayGameServices.authenticate();
        }
    }

    /// <summary>
    /// A score above DeadHunter.max_zombies_killed is replaced by 0 before submission. For example,
    /// 1200 against a max of 1000 sends 0. The field keeps that 0, and check_logros runs after this
    /// in Starting, so the 500-kill test then fails. The saved "zombies_killed" value is untouched.
    /// </summary>
    public void reportScore()
	{
		if (score > DeadHunter.max_zombies_killed)
        {
			score = 0;
        }
        PlayGameServices.submitScore("CgkIg-LDmKwGEAIQAQ", score);
        Debug.Log("report Score: " + score + " to GOOGLE PLAY");
	}

    private void check_logros()
    {
        // Each "logro_N" key is set to 1 before its unlock call, so each achievement is requested
        // at most once per device, whatever the call's outcome. Achievements 1–3 follow regions
        // 2–4, 4 follows extreme mode, and 5 needs a score of at least 500.
        if (SaveLoadData.loadInt("region_unlocked_2", 0) == 1 && PlayerPrefs.GetInt("logro_1", 0) != 1)
        {
            PlayerPrefs.SetInt("logro_1", 1);
            PlayGameServices.unlockAchievement("CgkIg-LDmKwGEAIQAg", true);
        }
        if (SaveLoadData.loadInt("region_unlocked_3", 0) == 1 && PlayerPrefs.GetInt("logro_2", 0) != 1)
        {
            PlayerPrefs.SetInt("logro_2", 1);
            PlayGameServices.unlockAchievement("CgkIg-LDmKwGEAIQAw", true);
        }
        if (SaveLoadData.loadInt("region_unlocked_4", 0) == 1 && PlayerPrefs.GetInt("logro_3", 0) != 1)
        {
            PlayerPrefs.SetInt("logro_3", 1);
            PlayGameServices.unlockAchievement("CgkIg-LDmKwGEAIQBA", true);
        }
        if (SaveLoadData.loadInt("mode_extreme", 0) != 0 && PlayerPrefs.GetInt("logro_4", 0) != 1)
        {
            PlayerPrefs.SetInt("logro_4", 1);
            PlayGameServices.unlockAchievement("CgkIg-LDmKwGEAIQBQ", true);
        }
        if (score >= 500 && PlayerPrefs.GetInt("logro_5", 0) != 1)
        {
            PlayerPrefs.SetInt("logro_5", 1);
            PlayGameServices.unlockAchievement("CgkIg-LDmKwGEAIQBg", true);
        }
    }

    private void logOut()
	{
		// Reloading "main" rebuilds this UI, so Start and Starting run again with the signed-out
		// state.
		PlayGameServices.signOut();
		Application.LoadLevel("main");
	}

	private void getPlayerInfo()
	{
    }
}

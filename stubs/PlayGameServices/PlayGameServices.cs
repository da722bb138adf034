// Stand-in for the Google Play games services plugin (sign-in, leaderboards, achievements; no Google Play here).
// The player is signed out; every request is logged. Only a test may set testSignedIn; signOut signs out.
using UnityEngine;

public static class PlayGameServices
{
	public static bool testSignedIn;

	static PlayGameServices() { Host.OnReset += () => testSignedIn = false; }

	public static bool isSignedIn() { return testSignedIn; }

	public static void authenticate() { Debug.Log("PlayGameServices: sign-in asked (Google Play is not here; still signed out)"); }

	public static void attemptSilentAuthentication() { Debug.Log("PlayGameServices: silent sign-in asked (Google Play is not here; still signed out)"); }

	public static void submitScore(string leaderboardId, long score) { Debug.Log("PlayGameServices: submit score " + score + " to " + leaderboardId); }

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { Debug.Log("PlayGameServices: unlock achievement " + achievementId); }

	public static void showLeaderboards() { Debug.Log("PlayGameServices: show leaderboards"); }

	public static void showAchievements() { Debug.Log("PlayGameServices: show achievements"); }

	public static void signOut()
	{
		testSignedIn = false;
		Debug.Log("PlayGameServices: signed out");
	}
}

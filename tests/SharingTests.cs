/*
 * Checks the Google Play screen (DHGamecenter) and the level-sharing screen (ui_share_level).
 * Sign-in is set through PlayGameServices.testSignedIn and followed through Host.log lines.
 * Uploads go to the local level server, whose stored files are read back from LevelServer.Folder.
 * The test that points DeadHunter.ZHunterEditorURL elsewhere restores it from LevelServer.Start()
 * in a finally block, so later tests reach the server again.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Example;
using UnityEngine;
using Xunit;

public class SharingTests
{
	/// <summary>
	/// Saves the kill count before building, and one second of running lets the screen show it.
	/// </summary>
	static DHGamecenter Gamecenter(int zombies)
	{
		PlayerPrefs.SetInt("zombies_killed", zombies);
		var s = Scenes.Build<DHGamecenter>();
		Host.Run(1f);
		return s;
	}

	[Fact]
	public void Gamecenter_signed_out_shows_the_count_and_the_sign_in_button_and_every_button_asks_to_sign_in()
	{
		Scenes.Start();
		LoadLanguage.language = "es";
		var s = Gamecenter(123);
		Assert.Equal("123", s.score_text_android.text);
		Assert.True(s.login_googleplay_obj.activeSelf);
		Assert.Equal("gsignin_es", s.login_googleplay_sprite.spriteName);
		Assert.False(s.leaderboard_button.activeSelf || s.achievement_button.activeSelf || s.googleplayservices_obj.activeSelf);
		// Signed out, each of the three actions asks for a sign-in instead of showing or reporting
		// anything.
		foreach (string m in new[] { "goLeaderboard", "goAchievement", "ConnectGoogle" }) Player.Do(s, m, TextWriter.Null);
		Assert.Equal(3, Host.log.Count(l => l.StartsWith("PlayGameServices: sign-in asked")));
		Assert.DoesNotContain(Host.log, l => l.StartsWith("PlayGameServices: show") || l.StartsWith("report Score"));
	}

	// The first visit tries a silent sign-in; later visits report the score and unlock what is new.
	[Theory]
	[InlineData(600, 600, 5)]
	[InlineData(200000, 0, 4)]
	public void Gamecenter_signed_in_reports_the_score_and_unlocks_each_achievement_once(int zombies, int reported, int unlocked)
	{
		Scenes.Start();
		PlayGameServices.testSignedIn = true;
		foreach (string k in new[] { "region_unlocked_2", "region_unlocked_3", "region_unlocked_4", "mode_extreme" }) PlayerPrefs.SetInt(k, 1);
		DHGamecenter s = null;
		// Three visits: the first signs in silently and the other two report the score once each;
		// an achievement is never unlocked twice.
		for (int visit = 0; visit < 3; visit++) s = Gamecenter(zombies);
		Assert.Single(Host.log, l => l.StartsWith("PlayGameServices: silent sign-in"));
		Assert.Equal(2, Host.log.Count(l => l == "report Score: " + reported + " to GOOGLE PLAY"));
		var unlocks = Host.log.Where(l => l.StartsWith("PlayGameServices: unlock achievement")).ToList();
		Assert.Equal(unlocked, unlocks.Distinct().Count());
		Assert.Equal(unlocked, unlocks.Count);
		Assert.True(s.leaderboard_button.activeSelf && s.achievement_button.activeSelf);
		Assert.False(s.login_googleplay_obj.activeSelf);
	}

	[Fact]
	public void Gamecenter_logOut_signs_out_and_loads_main()
	{
		Scenes.Start();
		PlayGameServices.testSignedIn = true;
		Player.Do(Gamecenter(0), "logOut", TextWriter.Null);
		Host.Step();
		Assert.False(PlayGameServices.isSignedIn());
		Assert.Equal("main", Application.loadedLevelName);
	}

	static ui_share_level Share(params string[] keys)
	{
		Scenes.Start();
		// Each key given gets "k2x9": a _tested key marks the level tested, and the bare level key
		// holds the code of an earlier upload.
		foreach (string k in keys) PlayerPrefs.SetString(k, "k2x9");
		var s = Scenes.Build<ui_share_level>();
		Host.Run(0.1f);
		return s;
	}

	static string Upload(ui_share_level s, float seconds = 4f)
	{
		Player.Do(s, "action_upload_level", TextWriter.Null);
		Host.Run(seconds);
		// finalfileName holds the code the level was uploaded under.
		return s.finalfileName;
	}

	static string OnServer(string code) => File.ReadAllText(Path.Combine(LevelServer.Folder, "levels", code + ".txt"));

	[Theory]
	[InlineData(false, 0.25f)]
	[InlineData(true, 1f)]
	public void The_upload_button_is_on_once_the_level_is_tested(bool tested, float alpha)
	{
		var s = Share(tested ? new[] { "mylevel_1_tested" } : new string[0]);
		Assert.Equal(tested, s.icon_level_checked_ok.activeSelf);
		Assert.Equal(!tested, s.btn_check_level.activeSelf);
		Assert.Equal(alpha, s.btn_upload_level.GetComponent<tk2dBaseSprite>().color.a);
		Assert.Equal(tested, s.btn_upload_level.collider.enabled);
		Assert.False(s.ui_share.activeSelf);
	}

	[Fact]
	public void Upload_puts_the_level_on_the_server_under_a_new_code_and_shows_it()
	{
		var s = Share("mylevel_1_tested");
		string code = Upload(s);
		// The code is four characters from a to z and 1 to 9, and the server copy equals the local
		// file.
		Assert.Matches("^[a-z1-9]{4}$", code);
		Assert.Equal(File.ReadAllText(SaveMissions.filepath + "myLocalScenes/mylevel_1.txt"), OnServer(code));
		Assert.Equal(code, PlayerPrefs.GetString("mylevel_1"));
		Assert.True(s.ui_share.activeSelf);
		Assert.Equal(code, s.code_uploaded_level_text.text);
		Assert.False(s.uploading_obj.activeSelf || s.btn_upload_level.activeSelf);
	}

	// The same seed picks the same first name again: that name is on the server now, so another is taken.
	[Fact]
	public void Upload_takes_another_name_when_the_server_holds_the_name()
	{
		string first = Upload(Share("mylevel_1_tested"));
		string second = Upload(Share("mylevel_1_tested"));
		Assert.NotEqual(first, second);
		Assert.DoesNotContain(Host.log, l => l.Contains("intento:0 "));
		Assert.Equal(OnServer(first), OnServer(second));
	}

	// A closed port refuses at once; a server that finds no level under the name but never answers the upload
	// runs into the ten-second timeout, which stops the upload.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Upload_to_a_server_that_does_not_answer_shows_that_it_cannot_upload_now(bool hangs)
	{
		var s = Share("mylevel_1_tested");
		// Binds port 0 to get a free port and then stops listening, so without the HttpListener
		// below the URL points at a closed port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		DeadHunter.ZHunterEditorURL = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		var server = new HttpListener();
		if (hangs)
		{
			server.Prefixes.Add(DeadHunter.ZHunterEditorURL);
			server.Start();
			// Answers every GET with 404, so the name check finds no level, and never answers the
			// upload itself.
			Task.Run(async () => { while (true) { var c = await server.GetContextAsync(); if (c.Request.HttpMethod == "GET") { c.Response.StatusCode = 404; c.Response.Close(); } } });
		}
		// 11 s lets the 10-second timeout run out.
		try { Upload(s, 11f); }
		finally { server.Close(); DeadHunter.ZHunterEditorURL = LevelServer.Start(); }
		Assert.Equal(LoadLanguage.gettext("NO SE PUEDE SUBIR EN ESTE MOMENTO"), s.uploading_text.text);
		Assert.True(s.uploading_obj.activeSelf);
		Assert.Equal(hangs, Host.log.Contains("Cancelación por Timeout de la subida!"));
		Assert.False(PlayerPrefs.HasKey("mylevel_1") || s.ui_share.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void A_level_shared_before_shows_its_code_at_once_and_mails_it()
	{
		var s = Share("mylevel_1_tested", "mylevel_1");
		Assert.True(s.ui_share.activeSelf);
		Assert.Equal("k2x9", s.code_uploaded_level_text.text);
		Assert.False(s.btn_upload_level.activeSelf);
		Player.Do(s, "share_via_mail", TextWriter.Null);
		string mail = Host.log.Single(l => l.StartsWith("EtceteraAndroid.showEmailComposer"));
		Assert.Contains("subject: " + LoadLanguage.gettext("Can you beat my level in Z Hunter") + "? html: True", mail);
		// The mail links the code through the zhunter scheme.
		Assert.Contains("<a href=\"zhunter://k2x9\">k2x9 </a>", mail);
	}

	[Fact]
	public void Test_level_plays_the_level_in_the_scene_its_file_names()
	{
		Player.Do(Share(), "test_level", TextWriter.Null);
		Host.Step();
		Assert.Equal("room", Application.loadedLevelName);
		// test_level loads the room scene, keeps the level file's name in TestScene and turns on
		// local test mode.
		Assert.Equal("mylevel_1", DeadHunter.TestScene);
		Assert.True(DeadHunter.MODE_TEST_LOCALMISSION);
	}

	[Fact]
	public void Cancel_closes_the_screen()
	{
		var s = Share();
		Player.Do(s, "cancel", TextWriter.Null);
		Host.Step();
		// == null is true for a destroyed Unity object, so the screen is gone.
		Assert.True(s == null);
		Assert.False(DeadHunter.is_ui_window_opened);
	}
}

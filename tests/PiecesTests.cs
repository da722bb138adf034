/*
 * Checks small scene behaviours one component at a time: the dog's run, freeze and bite, the
 * warning blink, the pulsing button, the swaying object, the sensitivity bars, day marks, the
 * welcome gift, video playback, level loads and the trial save keys. Each test calls Scenes.Start
 * and builds the component. It then steps the clock with Host.Step or Host.Run and calls methods
 * by name through Player.Do. The checks read transforms, renderers, animation clips, PlayerPrefs
 * and Host.log.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class PiecesTests
{
	/// <summary>
	/// Distance on the ground plane only, so height is ignored: (3, 0.5, 4) against (0, 2, 0) gives
	/// 5.
	/// </summary>
	static float Flat(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, 0f, a.z - b.z).magnitude;

	[Fact]
	public void Dog_runs_past_both_waypoints_to_the_person_at_ground_height_and_stops()
	{
		Scenes.Start();
		var dog = Scenes.Build<dogControl>();
		Host.Run(6f);
		Vector3 stop = dog.transform.position;
		Assert.Empty(dog.waypoints_intermedios);
		Assert.Null(dog.targetOfthePerson);
		Assert.True(Flat(stop, GameObject.Find("person").transform.position) < 0.45f);
		// The dog ends at height 0.5 next to the person, and keeps the run clip even when stopped.
		Assert.Equal(0.5f, stop.y, 2);
		Assert.Equal("run", dog.doganimation.playingClip);
		Host.Run(1f);
		Assert.Equal(stop, dog.transform.position);
	}

	// A waypoint is dropped once the dog is within about 0.71 (squared 0.5) of it, before the frame's move.
	[Theory]
	[InlineData(0.6f, 1)]
	[InlineData(0.8f, 2)]
	public void Dog_drops_a_waypoint_once_within_0_71(float distance, int left)
	{
		Scenes.Start();
		var dog = Scenes.Build<dogControl>();
		// Puts the dog this far beside the first waypoint for one step: 0.6 squares to 0.36, under
		// 0.5, so the waypoint goes; 0.8 squares to 0.64 and it stays.
		dog.transform.position = dog.waypoints_intermedios[0].position + new Vector3(distance, 0f, 0f);
		Host.Step();
		Assert.Equal(left, dog.waypoints_intermedios.Count);
	}

	[Fact]
	public void Dog_frozen_stands_still_without_animation_and_unfrozen_runs_on()
	{
		Scenes.Start();
		var dog = Scenes.Build<dogControl>();
		Host.Run(1f);
		Player.Do(dog, "freeze_animation", TextWriter.Null);
		Vector3 frozen = dog.transform.position;
		Host.Run(2f);
		Assert.Equal(frozen, dog.transform.position);
		Assert.False(dog.doganimation.isPlaying);
		Player.Do(dog, "unfreeze_animation", TextWriter.Null);
		Host.Run(0.5f);
		// More than 1 unit in 0.5 s shows the dog really moves again, not only the clip.
		Assert.True(Flat(frozen, dog.transform.position) > 1f);
		Assert.Equal("run", dog.doganimation.playingClip);
	}

	[Fact]
	public void Dog_bites_turns_idle_after_action_dog_time_and_hides_3_s_later()
	{
		Scenes.Start();
		var dog = Scenes.Build<dogControl>();
		Host.Run(1f);
		Player.Do(dog, "activatedog", TextWriter.Null);
		Vector3 at = dog.transform.position;
		// Ends 0.5 s before action_dog_time runs out, while the dog must still be biting in place;
		// 1 s later the bite is over.
		Host.Run(DeadHunter.action_dog_time - 0.5f);
		Assert.Equal("bite", dog.doganimation.playingClip);
		Assert.Equal(0f, Flat(at, dog.transform.position), 3);
		Host.Run(1f);
		Assert.Equal("idle", dog.doganimation.playingClip);
		Assert.False(dog.dogcollider.enabled);
		Assert.True(dog.gameObject.activeSelf);
		// The dog turns idle and loses its collider first, and is hidden only 3 s later.
		Host.Run(3f);
		Assert.False(dog.gameObject.activeSelf);
	}

	[Fact]
	public void Warning_blinks_fading_and_growing_each_second_and_deactivate_hides_it()
	{
		Scenes.Start();
		var w = Scenes.Build<warning>();
		Host.Run(0.1f);
		Assert.All(w.objects, r => Assert.False(r.enabled));
		Player.Do(w, "activate", TextWriter.Null);
		Host.Run(0.5f);
		// Halfway through the 1 s blink the alpha is 0.5 and the scale 1.75; at the full second
		// they are 1 and 1.5.
		Assert.Equal(0.5f, w.alert.color.a, 3);
		Assert.Equal(1.75f, w.alert.scale.x, 3);
		Assert.All(w.objects, r => Assert.True(r.enabled));
		Host.Run(0.5f);
		Assert.Equal(1f, w.alert.color.a, 3);
		Assert.Equal(1.5f, w.alert.scale.x, 3);
		Player.Do(w, "deactivate", TextWriter.Null);
		Host.Run(1f);
		Assert.All(w.objects, r => Assert.False(r.enabled));
	}

	[Fact]
	public void Warning_stays_hidden_in_the_edit_zone()
	{
		Scenes.Start();
		DeadHunter.status_game = 99;
		var w = Scenes.Build<warning>();
		Host.Run(0.1f);
		Player.Do(w, "activate", TextWriter.Null);
		Host.Run(1f);
		Assert.All(w.objects, r => Assert.False(r.enabled));
	}

	[Fact]
	public void Button_pulses_to_1_05_and_the_glow_colour_every_timeloop_until_disabled()
	{
		Scenes.Start();
		var b = Scenes.Build<tk2dButtonParpadeo>();
		var sprite = b.GetComponent<tk2dSprite>();
		// Each cycle is a wait at scale 1 and white (60 steps the first time, 30 after), then 30
		// steps in which the scale peaks at 1.05 and GlowColor shows, ending at 1 and white.
		for (int cycle = 0; cycle < 2; cycle++)
		{
			float top = 0f;
			bool glowed = false;
			for (int i = 0; i < (cycle == 0 ? 60 : 30); i++)
			{
				Host.Step();
				top = Mathf.Max(top, b.transform.localScale.x);
				glowed |= sprite.color == b.GlowColor;
			}
			Assert.Equal(1f, top, 3);
			Assert.Equal(Color.white, sprite.color);
			for (int i = 0; i < 30; i++)
			{
				Host.Step();
				top = Mathf.Max(top, b.transform.localScale.x);
				glowed |= sprite.color == b.GlowColor;
			}
			Assert.Equal(1.05f, top, 3);
			Assert.True(glowed);
			Assert.Equal(1f, b.transform.localScale.x, 3);
			Assert.Equal(Color.white, sprite.color);
		}
		Player.Do(b, "disable", TextWriter.Null);
		// After disable no iTween is left on the object and the scale rests at 1.
		Host.Run(6f);
		Assert.Empty(b.GetComponents<iTween>());
		Assert.Equal(1f, b.transform.localScale.x, 3);
	}

	[Fact]
	public void Wintermove_sways_within_5_on_x_and_z_with_y_unchanged()
	{
		Scenes.Start();
		var w = Scenes.Build<wintermove>();
		Vector3 start = w.transform.position;
		float far = 0f;
		for (int i = 0; i < 400; i++)
		{
			Host.Step();
			Vector3 d = w.transform.position - start;
			Assert.InRange(d.x, -5f, 5f);
			Assert.InRange(d.z, -5f, 5f);
			Assert.Equal(0f, d.y);
			far = Mathf.Max(far, Mathf.Abs(d.x));
		}
		// Passing 4 on x proves it really sways rather than sitting still inside the bounds.
		Assert.True(far > 4f);
	}

	/// <summary>
	/// Counts the container's children whose renderer is enabled.
	/// </summary>
	static int Lit(ui_sensiblidad_desp s) => s.sensibilidad_container.Cast<Transform>().Count(t => t.renderer.enabled);

	[Fact]
	public void Sensitivity_step_lights_one_more_bar_saves_it_and_gives_it_to_AutoFireCS()
	{
		Scenes.Start();
		var s = Scenes.Build<ui_sensiblidad_desp>();
		Host.Step();
		Assert.Equal(5, Lit(s));
		Player.Do(s, "aumenta_sensibilidad", TextWriter.Null);
		Assert.Equal(6, Lit(s));
		// The rows fit saved value = 0.25 × (lit bars + 1): 6 bars give 1.75, 10 give 2.75, 1
		// gives 0.5.
		Assert.Equal(1.75f, PlayerPrefs.GetFloat("move_sensibilidad"));
		Assert.Equal(1.75f, Object.FindObjectOfType<AutoFireCS>().move_sensibilidad);
	}

	[Theory]
	[InlineData(2.5f, "aumenta_sensibilidad", 2.75f, 10)]
	[InlineData(0.75f, "reduce_sensiblidad", 0.5f, 1)]
	public void Sensitivity_stops_at_the_top_and_at_the_bottom(float saved, string step, float end, int lit)
	{
		Scenes.Start();
		PlayerPrefs.SetFloat("move_sensibilidad", saved);
		var s = Scenes.Build<ui_sensiblidad_desp>();
		Host.Step();
		// Three steps past the end show the limit holds: 2.5 goes to 2.75 and no further, 0.75 to
		// 0.5 and no further.
		for (int i = 0; i < 3; i++) Player.Do(s, step, TextWriter.Null);
		Assert.Equal(end, PlayerPrefs.GetFloat("move_sensibilidad"));
		Assert.Equal(lit, Lit(s));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Day_marked_shows_the_mark_and_an_open_day_its_number(bool done)
	{
		Scenes.Start();
		var d = Scenes.Build<diasmarcados>();
		// marcar takes the day number and whether that day is done.
		Player.Do(d, "marcar:7," + done, TextWriter.Null);
		Assert.Equal(done, d.marcado.activeSelf);
		Assert.Equal(!done, d.diatext.gameObject.activeSelf);
		if (!done) Assert.Equal("7", d.diatext.text);
	}

	[Fact]
	public void Welcome_gift_closes_into_the_shop_on_weapon_2()
	{
		Scenes.Start();
		var g = Scenes.Build<welcomegift>();
		Host.Step();
		Assert.True(DeadHunter.is_ui_window_opened);
		Player.Do(g, "close", TextWriter.Null);
		Host.Step();
		Assert.False(DeadHunter.is_ui_window_opened);
		Assert.Equal(2, DeadHunter.shop_show_id_weapon);
		Assert.Equal("tienda", Application.loadedLevelName);
	}

	[Fact]
	public void Video_player_asks_the_device_for_the_story_movie()
	{
		Scenes.Start();
		var v = Scenes.Build<videoPlayer>();
		Host.Step();
		Player.Do(v, "playVideo", TextWriter.Null);
		Assert.Contains("Handheld.PlayFullScreenMovie(StoryVideo.mp4, Hidden)", Host.log);
	}

	[Fact]
	public void Scene_statistics_logs_how_long_its_object_lived()
	{
		Scenes.Start();
		var s = Scenes.Build<SceneStatistics>();
		Host.Run(2f);
		Player.Do(s, "load:menu", TextWriter.Null);
		Host.Step();
		Assert.Contains("Timer: 2.05 s", Host.log);
		// A destroyed Unity object converts to false, so the load removed it.
		Assert.False(s);
	}

	[Fact]
	public void DontDestroy_keeps_its_object_across_a_level_load()
	{
		Scenes.Start();
		var kept = Scenes.Build<DontDestroy>();
		var other = Scenes.Build<videoPlayer>();
		Host.Step();
		Player.Do(kept, "load:menu", TextWriter.Null);
		Host.Step();
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.False(other);
		// Only the DontDestroy object outlives the load.
		Assert.True(kept);
	}

	[Fact]
	public void Trial_data_reads_3_and_false_until_set_and_then_what_was_saved()
	{
		Scenes.Start();
		Assert.Equal(3, TrialDataSave.CurTrialLevelNum);
		Assert.False(TrialDataSave.HasPassWeaponTrialScenes);
		TrialDataSave.CurTrialLevelNum = 5;
		TrialDataSave.HasPassWeaponTrialScenes = true;
		Assert.Equal(5, PlayerPrefs.GetInt("CurTrialLevelNum"));
		// The flag is kept as the int 1 under Pass_Weapon.
		Assert.Equal(1, PlayerPrefs.GetInt("Pass_Weapon"));
		Assert.Equal(5, TrialDataSave.CurTrialLevelNum);
		Assert.True(TrialDataSave.HasPassWeaponTrialScenes);
	}
}

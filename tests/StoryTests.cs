/*
 * Tests StoryControl's flow on a Chinese system, along with the avatar and name screens. The
 * Chinese helper builds StoryControl with the system language set and the notice time chosen, then
 * steps one frame so its start-up runs. Each test calls methods by name through Player.Do and
 * advances time with Host.Run. It checks active objects, sprite names and alpha, timer lines in
 * Host.log, and the loaded level.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class StoryTests
{
	// A Chinese system, Start run; the notice stays for the given time, so the other flows can run meanwhile.
	static StoryControl Chinese(float notice)
	{
		Scenes.Start();
		// The language is set after Scenes.Start resets the host and before Build, so
		// StoryControl's start-up sees Chinese.
		Host.systemLanguage = SystemLanguage.Chinese;
		var s = Scenes.Build<StoryControl>();
		// baRongTime is set before the first frame, so the notice uses this duration.
		s.baRongTime = notice;
		Host.Step();
		return s;
	}

	[Fact]
	public void StoryControl_on_a_Chinese_system_shows_the_notice_then_loads_intro0()
	{
		var s = Chinese(2f);
		// Nothing is loaded at 1.95 s while the 2 s notice still shows. intro0 loads once 2 s have
		// passed.
		Host.Run(1.95f);
		Assert.True(s.baRongBaChi.activeSelf);
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(0.05f);
		Assert.Equal("intro0", Application.loadedLevelName);
	}

	[Fact]
	public void Login_needs_the_terms_toggle_then_the_first_picture_fades_in()
	{
		// A 60 s notice keeps the notice's own flow from loading a level during the test.
		var s = Chinese(60f);
		Player.Do(s, "DelayShowLogin", TextWriter.Null);
		Host.Run(1f);
		Assert.True(s.loginObj.activeSelf);
		Host.Run(1f);
		// Two seconds after showing, the login popup has slid to y = 0, checked to three decimals.
		Assert.Equal(0f, s.popup.position.y, 3);

		// Without the terms toggle, a login tap shows PopupTips for 2 s. The second tap at 1.5 s
		// does not extend it, so it is gone 2 s after the first tap.
		Player.Do(s, "ClickLoginBtn", TextWriter.Null);
		Assert.True(s.PopupTips.activeSelf);
		Host.Run(1.5f);
		Player.Do(s, "ClickLoginBtn", TextWriter.Null);
		Host.Run(0.5f);
		Assert.False(s.PopupTips.activeSelf);
		// A new tap shows the tip for its full time: the tap made while it showed started no delay of its own.
		Player.Do(s, "ClickLoginBtn", TextWriter.Null);
		Host.Run(1.9f);
		Assert.True(s.PopupTips.activeSelf);
		Assert.False(s.storyObj.activeSelf);

		// Once the toggle is set, login hides and the load-to-story screen shows. storyObj appears
		// between 0.95 s and 1.5 s later, with story_1 fully opaque.
		Player.Do(s, "TapToggle", TextWriter.Null);
		Player.Do(s, "ClickLoginBtn", TextWriter.Null);
		Assert.False(s.loginObj.activeSelf);
		Assert.True(s.loadToStoryObj.activeSelf);
		Host.Run(0.95f);
		Assert.False(s.storyObj.activeSelf);
		Host.Run(0.55f);
		Assert.True(s.storyObj.activeSelf);
		Assert.Equal("story_1", s.StorySprite.sprite.name);
		Assert.Equal(1f, s.StorySprite.color.a);
	}

	[Fact]
	public void Story_pictures_fade_one_after_another_then_the_avatar_screen_leads_to_intro0()
	{
		var s = Chinese(2f);
		// The flag cleared after Start lets the notice go on to the story instead of intro0.
		PlayerPrefs.SetInt("openallmodes", 0);
		// After 3 s the 2 s notice is over and story_1 shows. Two seconds later the next button
		// appears.
		Host.Run(3f);
		Assert.False(s.baRongBaChi.activeSelf);
		Assert.Equal("story_1", s.StorySprite.sprite.name);
		Host.Run(2f);
		Assert.True(s.nextObj.activeSelf);
		Host.log.Clear();
		// The tap logs one 2 s timer, hides next and disables the picture's button. story_2 swaps
		// in transparent at 0.5 s and is opaque by 1 s. next and the button come back exactly at 2
		// s.
		Player.Do(s, "ClickStoryBtn", TextWriter.Null);
		Assert.Equal("Timer: 2.00 s", Host.log.Single());
		Assert.False(s.nextObj.activeSelf);
		Assert.False(s.StorySprite.GetComponent<UnityEngine.UI.Button>().enabled);
		Host.Run(0.5f);
		Assert.Equal("story_2", s.StorySprite.sprite.name);
		Assert.Equal(0f, s.StorySprite.color.a);
		Host.Run(0.5f);
		Assert.Equal(1f, s.StorySprite.color.a);
		Host.Run(0.95f);
		Assert.False(s.nextObj.activeSelf);
		Host.Run(0.05f);
		Assert.True(s.nextObj.activeSelf);
		Assert.True(s.StorySprite.GetComponent<UnityEngine.UI.Button>().enabled);

		// One more picture with its 2 s wait, then a further tap closes the story and opens the
		// avatar screen.
		Player.Do(s, "ClickStoryBtn", TextWriter.Null);
		Host.Run(2f);
		Player.Do(s, "ClickStoryBtn", TextWriter.Null);
		Assert.False(s.storyObj.activeSelf);
		Assert.True(s.avatarUI.activeSelf);
		Host.Run(1f);
		// afterShowAvatar logs a 1 s timer, and intro0 is loaded after one frame.
		Player.Do(s, "afterShowAvatar", TextWriter.Null);
		Host.Step();
		Assert.Equal("Timer: 1.00 s", Host.log.Last(l => l.StartsWith("Timer")));
		Assert.Equal("intro0", Application.loadedLevelName);
	}

	[Fact]
	public void Loading_tips_fill_the_bar_then_show_the_start_button()
	{
		var s = Chinese(60f);
		// The bar moves in stages: 25% at 0.15 s, 50% at 0.3 s and still half full at 0.4 s, then
		// 80% at 0.6 s. Meanwhile the resource label moves from textures to sounds.
		Player.Do(s, "ShowLoadingTips", TextWriter.Null);
		Assert.Equal("Aim for the head.", s.loadingTips_Text.text);
		Host.Run(0.15f);
		Assert.Equal("25.00%", s.loadingProcessNum_Text.text);
		Assert.Equal("textures", s.loadingRes_Text.text);
		Host.Run(0.15f);
		Assert.Equal("50.00%", s.loadingProcessNum_Text.text);
		Host.Run(0.1f);
		Assert.Equal(0.5f, s.loading_Image.fillAmount, 4);
		Host.Run(0.2f);
		Assert.Equal("80.00%", s.loadingProcessNum_Text.text);
		Assert.Equal("sounds", s.loadingRes_Text.text);

		// By 2.7 s the start button shows and every loading part is hidden. The start tap then
		// swaps the tips screen for the load-to-story screen.
		Host.Run(2.1f);
		Assert.True(s.startBtn.activeSelf);
		Assert.False(s.loadingProcessBg.activeSelf);
		Assert.False(s.loading_Image.gameObject.activeSelf);
		Assert.False(s.loadingTips_Text.gameObject.activeSelf);
		Assert.False(s.loadingProcessNum_Text.gameObject.activeSelf);
		Assert.False(s.loadingRes_Text.gameObject.activeSelf);
		Player.Do(s, "ClickStartBtn", TextWriter.Null);
		Assert.False(s.loadingTipsObj.activeSelf);
		Assert.True(s.loadToStoryObj.activeSelf);
	}

	[Fact]
	public void Each_tip_replays_every_step_from_the_refilled_lists()
	{
		var s = Chinese(60f);
		Player.Do(s, "ShowLoadingTips", TextWriter.Null);
		// The percentage of the frame a tip ends in is the bar's end for that tip.
		var shown = new Dictionary<string, List<string>>();
		// Steps frame by frame until the start button shows, capped at 10 s. Each percentage is
		// recorded under the tip that was shown before that frame.
		while (!s.startBtn.activeSelf && Time.time < 10f)
		{
			string tip = s.loadingTips_Text.text;
			Host.Step();
			if (!shown.ContainsKey(tip)) shown[tip] = new List<string>();
			shown[tip].Add(s.loadingProcessNum_Text.text);
		}
		// Every tip in loadingTips appears, in list order, and each one reaches 100.00%. The first
		// two timer lines are 0.9 s each.
		Assert.Equal(s.loadingTips, shown.Keys);
		Assert.All(shown.Values, texts => Assert.Contains("100.00%", texts));
		Assert.Equal(new[] { "Timer: 0.90 s", "Timer: 0.90 s" }, Host.log.Where(l => l.StartsWith("Timer")).Take(2));
	}

	[Fact]
	public void Preview_loads()
	{
		var s = Chinese(60f);
		// Without Pass_Weapon set, load_scenepreview loads nothing. With Pass_Weapon = 1 it loads
		// intro0.
		Player.Do(s, "load_scenepreview", TextWriter.Null);
		Host.Step();
		Assert.Equal("", Application.loadedLevelName);
		PlayerPrefs.SetInt("Pass_Weapon", 1);
		Player.Do(s, "load_scenepreview", TextWriter.Null);
		Host.Step();
		Assert.Equal("intro0", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("Bob", true)]
	[InlineData("ABCDEFGHIJKLMNO", true)]
	[InlineData("ABCDEFGHIJKLMNOP", false)]
	[InlineData("", false)]
	public void AvatarSelect_saves_a_name_of_1_to_15_characters(string name, bool saved)
	{
		Scenes.Start();
		// The saved name "Ann" shows what a rejected name leaves behind.
		PlayerPrefs.SetString("PLAYER_NAME", "Ann");
		var s = Scenes.Build<AvatarSelect>();
		Host.Step();
		s.inputHeroNameField.text = name;
		Player.Do(s, "OnSubmit", TextWriter.Null);
		// Names of 1 to 15 characters are saved and enable next. An empty or 16-character name
		// keeps "Ann" in both the pref and the field's text.
		Assert.Equal(saved, s.nextBtn.interactable);
		Assert.Equal(saved ? name : "Ann", PlayerPrefs.GetString("PLAYER_NAME"));
		Assert.Equal(saved ? name : "Ann", s.inputHeroNameField.textComponent.text);
	}

	[Fact]
	public void The_chosen_avatar_is_saved_and_shown_alone()
	{
		Scenes.Start();
		var s = Scenes.Build<AvatarSelect>();
		Host.Step();
		// Avatar 0 is the default. Choosing 2 saves it and changes the picture, and a new
		// AvatarShow then shows only its third object.
		Assert.Equal("avatar_0", s.imgAvatarCur.sprite.name);
		Player.Do(s, "OnClickAvatar:2", TextWriter.Null);
		Assert.Equal(2, PlayerPrefs.GetInt("AVATAR_NO"));
		Assert.Equal("avatar_2", s.imgAvatarCur.sprite.name);

		var show = Scenes.Build<AvatarShow>();
		Host.Step();
		Assert.Equal(new[] { false, false, true }, show.avatarObjs.Select(a => a.activeSelf));
	}

	[Fact]
	public void SelectHeadIcon_shows_only_the_chosen_sign_and_OK()
	{
		Scenes.Start();
		var s = Scenes.Build<SelectHeadIcon>();
		Host.Step();
		// OK stays hidden until an icon is tapped. Tapping icon 1 shows only the second sign.
		Assert.False(s.okBtnObj.activeSelf);
		Player.Do(s, "TapIcon:1", TextWriter.Null);
		Assert.True(s.okBtnObj.activeSelf);
		Assert.Equal(new[] { false, true, false }, s.SelectedSignsObj.Select(o => o.activeSelf));
	}

	[Fact]
	public void SelectNameCtrl_shows_OK_once_a_name_is_typed()
	{
		Scenes.Start();
		var s = Scenes.Build<SelectNameCtrl>();
		Host.Run(0.5f);
		// OK is still hidden after 0.5 s with no text. It appears one frame after a name is typed.
		Assert.False(s.btnOkObj.activeSelf);
		s.inputedText.text = "Bob";
		Host.Step();
		Assert.True(s.btnOkObj.activeSelf);
	}
}

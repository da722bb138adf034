/*
 * Checks that StoryControl, on a non-Chinese system, sets the openallmodes pref to 1 and loads
 * intro0 within one second.
 */
using Example;
using UnityEngine;
using Xunit;

public class StartScreenTests
{
	[Fact]
	public void StoryControl_on_a_non_Chinese_system_opens_all_modes_and_loads_intro0()
	{
		Scenes.Start();
		Scenes.Build<StoryControl>();
		Host.Run(1f);
		Assert.Equal("intro0", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("openallmodes"));
	}
}

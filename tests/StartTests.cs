/*
 * Each test restarts the game, drives it with Game.Type commands such as wait, key and screen, and
 * checks the loaded scenes, objects found by name and static state. Together they pin the start-up
 * timeline from splash to title, and they check the global keys and the singletons that must
 * survive a scene reload.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The start: splash, title, first menu, the keys that work everywhere.
public class StartTests
{
	/// <summary>
	/// The cases are an encoded Korean locale, a region-only Chinese locale, and an unknown locale
	/// that must fall back to english.
	/// </summary>
	[Theory]
	[InlineData("ko_KR.UTF-8", "korean")]
	[InlineData("zh_TW", "Chinesetraditionnal")]
	[InlineData("xx_YY", "english")]
	public void SplashSetsTheLanguageThenReplacesItselfWithTheTitle(string locale, string language)
	{
		// Clearing these two leaves LANG as the only locale variable set, because LC_ALL and
		// LC_MESSAGES would otherwise take precedence over it.
		Environment.SetEnvironmentVariable("LC_ALL", null);
		Environment.SetEnvironmentVariable("LC_MESSAGES", null);
		Environment.SetEnvironmentVariable("LANG", locale);
		Game.Start();
		Assert.Equal(language, Localization.language);
		// The splash still exists at two seconds and is gone by three.
		Game.Type("wait 2");
		Assert.NotNull(Game.Find("SplashController"));
		Game.Type("wait 1");
		Assert.Null(Game.Find("SplashController"));
		Assert.Contains("_Game_Scn_FirstMain", Game.LoadedScenes());
	}

	[Fact]
	public void TitleLoadsTheMenuBehindItsLoaderThenShowsItself()
	{
		Game.Start();
		Game.Type("wait 2.6");
		Assert.False(Game.Find("UI_TitleLogoMain").activeSelf);
		Assert.NotNull(Game.Find("Loading_Manager(Clone)"));
		Game.Type("wait 1");
		Assert.Equal(new[] { "_Game_Scn_FirstMain", "_Menu_Only_FirstMain" }, Game.LoadedScenes());
		Assert.True(Game.Find("UI_TitleLogoMain").activeSelf);
		Assert.True(Game.Find("Scn_TitleLogo_Kill_List").activeSelf);
		Assert.Null(Game.Find("Loading_Manager(Clone)"));
		Assert.Contains("label  UI_TitleLogoMain/Title : BASKETBALL", Game.Type("screen"));

		// Reloading the first main scene must keep the same SceneControl and never add a second
		// one.
		SceneControl first = SceneControl.instance;
		Application.LoadLevel("_Game_Scn_FirstMain");
		Game.Type("wait 0.1");
		Assert.Same(first, SceneControl.instance);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<SceneControl>());
	}

	[Fact]
	public void EscapeQuitsOnTheSplashAndDuringALoad()
	{
		Game.Start();
		Assert.Contains("[app] quit", Game.Type("key Escape"));
		Game.Start();
		Game.Type("wait 2.6");
		Assert.NotNull(Game.Find("Loading_Manager(Clone)"));
		Assert.Contains("[app] quit", Game.Type("key Escape"));
	}

	[Fact]
	public void F1TogglesTheFpsOverlayAndTheDisplayKeepsOneInstance()
	{
		Game.Start();
		Game.Type("wait 4");
		Assert.Contains(Game.Type("screen"), l => l.Contains("FPS : "));
		Game.Type("key F1");
		Assert.DoesNotContain(Game.Type("screen"), l => l.Contains("FPS"));
		Game.Type("key F1");
		Assert.Contains(Game.Type("screen"), l => l.Contains("FPS"));

		Assert.Equal(720, Screen.height);
		Application.LoadLevel("_Game_Scn_FirstMain");
		Game.Type("wait 0.1");
		Assert.Single(UnityEngine.Object.FindObjectsOfType<DisplayManager>());
	}
}

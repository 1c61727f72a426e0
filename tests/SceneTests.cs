/*
 * Drives the splash and play scenes through time and checks what shows on screen: the splash
 * panel's fade and skip, the seed drawn at each play start, the text meshes shown or hidden by
 * StartGame and EndGame, and the scene fader's timings. StartPlay and the small helpers are shared
 * with the other test classes. Shown counts a text as visible only at an alpha of exactly 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
	/// <summary>The play scene as the start builds it, half a second in: the pool is filled.</summary>
	internal static void StartPlay()
	{
		Scenes.Start("Play");
		Host.Run(0.5f);
	}

	internal static TextMesh Text(string name) => Scenes.objects[name].GetComponent<TextMesh>();
	internal static bool Shown(string name) => Text(name).color.a == 1f;
	internal static float FaderAlpha => Scenes.objects["Fader"].GetComponent<Image>().color.a;

	[Fact]
	public void SplashFadesClearHoldsFadesBlackThenActivatesPlay()
	{
		Scenes.Start("Splash");
		var panel = Scenes.objects["Panel"].GetComponent<Image>();
		// The panel fades from black to clear over 2 seconds, stays clear until about 4, fades
		// back over about 2 more, and the play scene loads between 5.9 and 6.1 seconds.
		Host.Run(1f);
		Assert.Equal(0.5f, panel.color.a, 2);
		Host.Run(1f);
		Assert.Equal(0f, panel.color.a);
		Host.Run(1.9f);
		Assert.Equal(0f, panel.color.a);
		Host.Run(1.1f);
		Assert.Equal(0.5f, panel.color.a, 1);
		Host.Run(0.9f);
		Assert.Equal("Splash", Host.activeScene);
		Host.Run(0.2f);
		Assert.Equal("Play", Host.activeScene);
		Assert.NotNull(PlaySceneManager.instance);
	}

	[Fact]
	public void SplashKeyPressSkipsOnlyWhenSkipsAreAllowed()
	{
		Scenes.Start("Splash");
		// A key press loads Play within 0.1 seconds. With allowSkipRequest set false on the
		// loader, the same press leaves the splash scene in place a second later.
		Host.Press("space");
		Host.Run(0.1f);
		Assert.Equal("Play", Host.activeScene);

		Scenes.Start("Splash");
		Scenes.Set(Scenes.objects["Splash Loader"].GetComponent<splashSceneLoader>(), "allowSkipRequest", false);
		Host.Press("space");
		Host.Run(1f);
		Assert.Equal("Splash", Host.activeScene);
	}

	[Fact]
	public void PlaySceneStartDrawsANewSeedAndWaitsForReturn()
	{
		Scenes.Start("Play");
		Host.Frame();
		// The seed text is set to "SEED: " plus the seed but kept hidden while the wait text
		// shows.
		int seed = GlobalSeed.instance.getGlobalSeed();
		Assert.Equal("SEED: " + seed, Text("SeedTextDisplay").text);
		Assert.True(Shown("WaitForReturnTextDisplay"));
		Assert.False(Shown("SeedTextDisplay"));

		// A second start draws a new seed, and the test expects it to differ from the first.
		Scenes.Start("Play");
		Assert.NotEqual(seed, GlobalSeed.instance.getGlobalSeed());
	}

	[Fact]
	public void TheSeedDrivesTheRandomRolls()
	{
		// Reseeding with the same value restarts Random, so the first roll repeats.
		GlobalSeed.newInstance(42);
		float first = Random.Range(0f, 1f);
		GlobalSeed.newInstance(42);
		Assert.Equal(first, Random.Range(0f, 1f));
	}

	[Fact]
	public void StartGameHidesTheWaitTextClearsTheFaderAndShowsTheCounts()
	{
		StartPlay();
		PlaySceneManager.instance.StartGame();
		Assert.False(Shown("WaitForReturnTextDisplay"));
		Assert.True(PlaySceneManager.instance.GameOn);
		// The fader clears over 1.5 seconds, at half by 0.75. The seed, enemy and loot counts
		// appear only after it, by 2 seconds.
		Host.Run(0.75f);
		Assert.Equal(0.5f, FaderAlpha, 1);
		Host.Run(0.75f);
		Assert.Equal(0f, FaderAlpha);
		Assert.False(Shown("SeedTextDisplay"));
		Host.Run(0.5f);
		Assert.True(Shown("SeedTextDisplay") && Shown("EnemyCountTextDisplay") && Shown("LootCountTextDisplay"));
	}

	[Fact]
	public void EndGameFadesToBlackThenShowsTheDeathTexts()
	{
		StartPlay();
		var manager = PlaySceneManager.instance;
		manager.StartGame();
		Host.Run(2.5f);
		Loot.instance.LootCount = 7;
		manager.EndGame();
		// The fader is fully black at 1.5 seconds, yet GameOn stays true. It turns false by 2
		// seconds, when the death texts show the seed and loot count and the in-game counts are
		// hidden.
		Host.Run(1.5f);
		Assert.Equal(1f, FaderAlpha);
		Assert.True(manager.GameOn);
		Host.Run(0.5f);
		Assert.False(manager.GameOn);
		Assert.Equal("SEED: " + GlobalSeed.instance.getGlobalSeed(), Text("DeathSeedTextDisplay").text);
		Assert.Equal("LOOT: 7", Text("DeathLootTextDisplay").text);
		Assert.True(Shown("DeathSeedTextDisplay") && Shown("DeathLootTextDisplay") && Shown("WaitForReturnTextDisplay"));
		Assert.False(Shown("SeedTextDisplay") || Shown("EnemyCountTextDisplay") || Shown("LootCountTextDisplay"));
	}

	[Fact]
	public void SceneFaderFadesInTheGivenSecondsAndCancelEndsAFade()
	{
		StartPlay();
		SceneFader.instance.StartFadeFromBlack(1f);
		Host.Run(0.5f);
		Assert.Equal(0.5f, FaderAlpha, 1);
		Host.Run(0.5f);
		Assert.Equal(0f, FaderAlpha);

		SceneFader.instance.StartFadeToBlack(2f);
		Host.Run(1.9f);
		Assert.True(FaderAlpha < 1f);
		Host.Run(0.1f);
		Assert.Equal(1f, FaderAlpha);

		// Cancelling half a second into a 2-second fade from black leaves the fader clear on the
		// next frame. A new fade to black then reaches 0.5 at its halfway point.
		SceneFader.instance.StartFadeFromBlack(2f);
		Host.Run(0.5f);
		SceneFader.instance.CancelFades();
		Host.Frame();
		Assert.Equal(0f, FaderAlpha);
		SceneFader.instance.StartFadeToBlack(2f);
		Host.Run(1f);
		Assert.Equal(0.5f, FaderAlpha, 1);
	}
}

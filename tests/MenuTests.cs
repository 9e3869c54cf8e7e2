/*
 * Exercises the main menu end to end through the Play base class: each fact clicks objects by
 * their scene names, waits out timed effects, then checks scene names, audio sources, saved files
 * and what is on screen. Restart shows that only what was written to the per-test data folder
 * survives a new program start. The display-size fact sets an environment variable before each
 * Restart and clears it in a finally block.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu: play, the attack setting, tutorial, upsell, quit, analytics and screen fit.</summary>
public class MenuTests : Play
{
    private static string Settings => Path.Combine(Application.persistentDataPath, "SettingsStrategoBattleCard.dat");
    /// <summary>
    /// Single throws when no child, or more than one, has this name, so a renamed or duplicated
    /// audio child fails here rather than at the assertion.
    /// </summary>
    private static AudioSource Sound(string name) => Children(AudioHandler.instance.gameObject).Single(t => t.name == name).GetComponent<AudioSource>();

    [Fact]
    public void PlayLoadsTheGameSwitchesTheSoundAndTheMenuComesBack()
    {
        Assert.True(Sound("MenuMusic").isPlaying);
        Click("PlayPvE");
        Assert.Equal("GamePvE", Application.loadedLevelName);
        Assert.False(Sound("MenuMusic").isPlaying);
        Assert.True(Sound("BattleStartSound").isPlaying);
        Assert.True(Sound("BattleAmbience").isPlaying);
        Wait(9);
        // Nine seconds of battle must have played exactly one of the random battle sounds, counted
        // over all of them together.
        Assert.Equal(1, AudioHandler.instance.RandomBattleSounds.Sum(s => s.timesPlayed));

        Click("Pause1");
        Click("Leave");
        Click("No");
        // Answering No removes the confirm box and keeps the game scene, which the second Leave
        // below relies on.
        Assert.Null(Host.Find("ConfirmReturn"));
        Click("Leave");
        Click("Yes");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(Sound("MenuMusic").isPlaying);
        Assert.False(Sound("BattleAmbience").isPlaying);

        Click("PlayPvP");
        Assert.Equal("GamePvP", Application.loadedLevelName);
        Click("PvPOverlay");
        SetUp(Game.Player1);
        // In the two-player scene the second side's turn is still reported as TurnState.AI once
        // Player1 has set up.
        Assert.Equal(TurnState.AI, Game.CurrentTurn);
    }

    [Fact]
    public void TheAttackSettingIsSavedShownAndReadBack()
    {
        // The two buttons form a toggle pair: the one matching the current setting is disabled.
        Assert.False(Enabled("SingleAttack"));
        Click("MultipleAttacks");
        Assert.Equal("{\"DoMultipleAttacks\":true}", File.ReadAllText(Settings));
        Assert.True(Enabled("SingleAttack"));
        Assert.False(Enabled("MultipleAttacks"));
        Restart();
        Assert.True(SettingsHandler.Instance.DoMultipleAttacks);
        // A truncated JSON file makes the next start fall back to false instead of failing.
        File.WriteAllText(Settings, "{DoMultipleAttacks:");
        Restart();
        Assert.False(SettingsHandler.Instance.DoMultipleAttacks);
    }

    [Fact]
    public void TheTutorialPagesForwardAndBackAndStartsOverAfterTheLastPage()
    {
        TutorialHandler tutorial = Find<TutorialHandler>();
        Click("Tutorial");
        Assert.NotNull(Host.Find("Page1"));
        Assert.Null(Host.Find("Back"));
        // Going back from page one stays on page one.
        tutorial.ReferseTutorial();
        Assert.NotNull(Host.Find("Page1"));
        // Four Next clicks move from page 1 to page 5, where Next is no longer shown.
        for (int page = 2; page <= 5; page++) Click("Next");
        Assert.NotNull(Host.Find("Page5"));
        Assert.Null(Host.Find("Next"));
        // The current page's bullet has its own sprite name and the others keep the plain one.
        Assert.Equal("bullet, this page", Shown("Bullet5").GetComponent<Image>().sprite.name);
        Assert.Equal("bullet", Shown("Bullet4").GetComponent<Image>().sprite.name);
        Click("Back");
        Assert.NotNull(Host.Find("Page4"));
        Click("Next");
        Click("CloseTutorial");
        Assert.Null(Host.Find("TutorialBox"));
        // After closing, the tutorial opens at page 1 again.
        Click("Tutorial");
        Assert.NotNull(Host.Find("Page1"));
    }

    [Fact]
    public void TheUpsellBannersTakeTurnsAndOpenTheirStoresAndQuitEnds()
    {
        // One upsell banner is shown at a time: at start the multiplayer one is absent, and after
        // four seconds the single-player one is.
        Assert.Null(Host.Find("UpsellMultiPlayer"));
        Wait(4);
        Assert.Null(Host.Find("UpsellSinglePlayer"));
        Click("GetMultiPlayer");
        // The host writes each opened link to the output with an [open url] prefix, which is what
        // is matched.
        Assert.Contains("[open url] https://store.example.com/cardbattle/multiplayer/android", Output.ToString());
        Wait(4);
        Click("GetSinglePlayer");
        Assert.Contains("[open url] https://store.example.com/cardbattle/singleplayer/android", Output.ToString());
        Click("Quit");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void TheMainMenuScreenViewIsLoggedOnce()
    {
        Click("PlayPvE");
        Click("Pause1");
        Click("Leave");
        Click("Yes");
        // Returning from a game adds no second entry: only the first menu load is logged.
        Assert.Equal(new[] { "Main Menu Scene" }, GoogleAnalyticsV4.instance.ScreensLogged);
    }

    [Fact]
    public void TheScreenFitsTheDisplaySize()
    {
        try
        {
            // For a 1080 by 2340 display the menu scales to 0.8 and the board to 0.875, compared
            // to three decimal places.
            Environment.SetEnvironmentVariable("DISPLAY_SIZE", "1080x2340");
            Restart();
            Assert.Equal(0.8f, Shown("MainMenu").transform.localScale.x, 3);
            Click("PlayPvE");
            Assert.Equal(0.875f, Shown("Board").transform.localScale.x, 3);
            Environment.SetEnvironmentVariable("DISPLAY_SIZE", "720x1280");
            Restart();
            Assert.Equal(1f, Shown("MenuContent").transform.localScale.x, 3);
            // Shown throws when an object is missing, so these lines check that the title and the
            // in-game buttons stay on screen at this size.
            Shown("Title");
            Click("PlayPvE");
            Wait(1);
            Shown("Done");
            Shown("Pause1");
            Shown("DebugButton");
        }
        finally
        {
            // Cleared even when an assertion fails, so the tests that follow start at the default
            // size.
            Environment.SetEnvironmentVariable("DISPLAY_SIZE", null);
        }
    }
}

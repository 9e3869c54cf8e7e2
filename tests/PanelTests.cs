/*
 * Tests the pause and last-attack panels, the in-game tips and the debug canvas through the Play
 * helpers. Turn reads a panel's z rotation rounded to whole degrees, which shows the side a panel
 * faces: 180 when opened by side two, 0 by side one. Tip flags are saved as JSON in the per-test
 * data folder, and text that is not JSON brings the tips back. The debug facts type a seed, reset
 * the level to check that the same seed gives the same deal, and check that the debug objects
 * survive a scene load as one copy.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's panels, in-game tips, and the debug tools.</summary>
public class PanelTests : Play
{
    private static string Tips => Path.Combine(Application.persistentDataPath, "InGameTipStrategoBattleCard.dat");
    /// <summary>
    /// First returns the first child with this name, so a tip's own Close button is reached inside
    /// the named parent.
    /// </summary>
    private static GameObject Inside(string parent, string name) => Children(Shown(parent)).First(t => t.name == name).gameObject;
    private static int Turn(string name) => Mathf.RoundToInt(Shown(name).transform.localRotation.eulerAngles.z);

    [Fact]
    public void PauseAndLastAttackOpenForEachSideBlockingInputAndClose()
    {
        Start();
        SetUp(Game.Player1);
        // One attack is made first so the last-attack panel has a battle to show.
        Attack(Cards(Game.Player1.Frontline.GameObjects).First(c => Card(c).CanAttack), Cards(Game.Player2.Frontline.GameObjects).First());
        Click("Pause2");
        Assert.Equal(180, Turn("PauseScreen"));
        Assert.True(InputHandler.Instance.BlockInput);
        Click("Resume");
        Assert.Null(Host.Find("PauseScreen"));
        Assert.False(InputHandler.Instance.BlockInput);
        Click("Pause1");
        Assert.Equal(0, Turn("PauseScreen"));
        Click("Resume");

        Wait(10);
        Click("LastAttack1");
        Assert.Equal(0, Turn("LastAttackPanel"));
        Assert.True(InputHandler.Instance.BlockInput);
        // After ten seconds the first row of the panel holds a cloned card object, read from the
        // host's screen text.
        Assert.Contains("Card(Clone)", Host.Screen(Shown("Row1")));
        Click("CloseLastAttack");
        Assert.Null(Host.Find("LastAttackPanel"));
        Assert.False(InputHandler.Instance.BlockInput);
    }

    [Fact]
    public void APanelClosedByItsOwnButtonLeavesTheCardsClickable()
    {
        Start();
        SetUp(Game.Player1);
        Click("Pause1");
        // A second click on the same button closes the panel; input must be unblocked again for
        // the card click below to move the card.
        Click("Pause1");
        Assert.False(InputHandler.Instance.BlockInput);
        Click("LastAttack1");
        Click("LastAttack1");
        // Special cards are left out because a click on them opens the choice menu instead of
        // moving the card.
        GameObject card = Cards(Game.Player1.Frontline.GameObjects).First(c => Card(c).CanAttack && !Card(c).HasSpecialAbility);
        Click(card);
        Assert.Equal("AttackPositionPlayer1", card.transform.parent.name);
    }

    [Fact]
    public void ATipClosedIsSavedAndNotShownAgain()
    {
        Start();
        Assert.NotNull(Host.Find("SetupTip"));
        // Placing five cards shows the done tip while the setup tip is still up.
        foreach (GameObject card in Cards(Game.Player1.Hand.GameObjects).Take(5)) Click(card);
        Assert.NotNull(Host.Find("SetupDoneTip"));
        Click(Inside("SetupTip", "Close"));
        Assert.Null(Host.Find("SetupTip"));
        Assert.Contains("\"SetupHint\":true", File.ReadAllText(Tips));
        Restart();
        Start();
        Assert.Null(Host.Find("SetupTip"));
        // Text that is not JSON makes the next start show the setup tip again.
        File.WriteAllText(Tips, "not json");
        Restart();
        Start();
        Assert.NotNull(Host.Find("SetupTip"));
    }

    [Fact]
    public void TheScoutTipPointsAtTheScoutsSlot()
    {
        Start(seed: 11);
        SetUp(Game.Player1);
        GameObject scout = Cards(Game.Player1.Frontline.GameObjects).First(c => Card(c).UnitRank == UnitRankInnumbers.SCOUT);
        Click(scout);
        // Exactly one pointer is active, and its name ends with the scout's frontline position.
        Assert.Equal("Pointer" + Card(scout).PositionInFrontline, Children(Shown("Pointers")).Single(t => t.gameObject.activeSelf).name);
        Click(Inside("ScoutTip", "Close"));
        Assert.Contains("\"ScoutHint\":true", File.ReadAllText(Tips));
    }

    [Fact]
    public void ASeedDealsTheSameCardsAtEachResetAndAllCardsCanBeShown()
    {
        Click("DebugButton");
        // The seed is typed in the menu scene, before any game is opened.
        Host.Type(Shown("SeedInput"), "42");
        Click("CloseDebug");
        Click("PlayPvE");
        Click("DebugButton");
        Click("ResetLevel");
        Wait(1);
        List<UnitRankInnumbers> Dealt() => Cards(Game.Player1.Hand.GameObjects).Select(c => Card(c).UnitRank).ToList();
        List<UnitRankInnumbers> first = Dealt();
        // A reset deals eight cards, and a second reset with the same seed deals the same ranks in
        // the same order.
        Assert.Equal(8, first.Count);
        Click("DebugButton");
        Click("ResetLevel");
        Wait(1);
        Assert.Equal(first, Dealt());

        SetUp(Game.Player1);
        Click("DebugButton");
        Click("ShowAllCards");
        // Every card of Player2, on the frontline and in hand, is turned face up.
        Assert.All(Cards(Game.Player2.Frontline.GameObjects).Concat(Cards(Game.Player2.Hand.GameObjects)), c => Assert.Equal(CardFace.FaceUp, Card(c).CurrentFace));
        Click("CloseDebug");
        Assert.Null(Host.Find("DebugCanvas"));
    }

    [Fact]
    public void ASeedThatIsNoNumberLeavesTheLevelAsItIs()
    {
        Click("PlayPvE");
        Click("DebugButton");
        Host.Type(Shown("SeedInput"), "forty");
        GameHandlerV2 game = Game;
        Click("ResetLevel");
        // The text throws FormatException, which the output reports, and no reset happens, so the
        // game handler is the same instance.
        Assert.Contains("exception: FormatException", Output.ToString());
        Assert.Same(game, Game);
    }

    [Fact]
    public void TheDebugObjectsAreKeptAcrossLoadsWithoutDuplicates()
    {
        GameObject debug = Shown("DebugButton");
        Click("PlayPvE");
        Assert.Same(debug, Shown("DebugButton"));
        // Exactly one line of the screen dump names DebugButton after the load.
        Assert.Single(Host.Screen().Split('\n'), line => line.Contains("DebugButton"));
    }
}

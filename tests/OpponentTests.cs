/*
 * Tests the AI opponent's difficulty, its turns, the end of a game and the statistics, each
 * through the Play helpers. Difficulty and statistics are read back from files in the per-test
 * data folder, and malformed files are written directly to show which values a restart falls back
 * to. HumanPick calls the AI's private HumanAI method by reflection and reads the chosen attacker
 * and defender back out of the argument array, so the choice logic is checked without playing a
 * whole turn.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The AI opponent and its difficulty, the end of a game and the statistics.</summary>
public class OpponentTests : Play
{
    private static string Difficulty => Path.Combine(Application.persistentDataPath, "DifficultyStrategoBattleCard.dat");
    private static string Statistics => Path.Combine(Application.persistentDataPath, "StatisticsStrategoBattleCard.dat");

    [Fact]
    public void TheChosenDifficultyIsSavedShownReadBackAndPlayed()
    {
        Assert.False(Enabled("Normal"));
        Click("Dumb");
        // The difficulty is saved as a bare number, and Dumb is written as 0.
        Assert.Equal("0", File.ReadAllText(Difficulty));
        Assert.False(Enabled("Dumb"));
        Assert.True(Enabled("Normal"));
        Restart();
        Assert.Equal(AIDifficulty.Dumb, DifficultyHandler.Instance.Difficulty);
        // After a restart the saved choice is read back and its button is disabled again.
        Assert.False(Enabled("Dumb"));
        Start(difficulty: AIDifficulty.Dumb);
        SetUp(Game.Player1);
        // Player2 is the AI, an AIV3, and plays at the difficulty chosen in the menu.
        Assert.Equal(AIDifficulty.Dumb, ((AIV3)Game.Player2).Difficulty);
    }

    [Fact]
    public void ADifficultyFileWithNoNumberKeepsTheInspectorValue()
    {
        // Text that is no number leaves the difficulty at Normal.
        File.WriteAllText(Difficulty, "hard");
        Restart();
        Assert.Equal(AIDifficulty.Normal, DifficultyHandler.Instance.Difficulty);
    }

    [Fact]
    public void TheAIAttacksRestocksAndPassesTheTurnIgnoringClicks()
    {
        Start();
        SetUp(Game.Player1);
        Click("EndTurn1");
        Assert.Equal(TurnState.AI, Game.CurrentTurn);
        GameObject mine = Cards(Game.Player1.Hand.GameObjects)[0];
        // A click on an own card during the AI's turn is ignored: the card stays in hand and the
        // action text asks the player to wait.
        Click(mine);
        Assert.Equal(CardState.InHand, Card(mine).cardState);
        Assert.Equal("Wait for turn!", Game.Player2.CurrentAction.text);
        // Within eight seconds the AI fights once, one battle sound plays, one card lands in the
        // first winner slot, the turn comes back and the AI's frontline holds five cards again.
        Wait(8);
        Assert.Equal(1, AudioHandler.instance.AudioUnitBattleSounds[0].timesPlayed);
        Assert.Equal(1, BattleResultHandler.Instance.WinnerPos1.transform.childCount);
        Assert.Equal(TurnState.Player, Game.CurrentTurn);
        Assert.Equal(5, Cards(Game.Player2.Frontline.GameObjects).Count);
    }

    [Fact]
    public void WithNoDefenderTheAITurnEndsWithoutAnAttack()
    {
        Start();
        SetUp(Game.Player1);
        // No EndTurn click is made: within six seconds the turn has passed through the AI and
        // back, with the logged message and no battle sound.
        Game.Player1.Frontline.SetAllcardsHasAttackToTrue();
        Wait(6);
        Assert.Equal(TurnState.Player, Game.CurrentTurn);
        Assert.Contains("There were either not attackers, or defenderds", Output.ToString());
        Assert.Equal(0, AudioHandler.instance.AudioUnitBattleSounds[0].timesPlayed);
    }

    [Fact]
    public void TheReturnButtonShowsAfterTenSecondsOfAnAITurn()
    {
        Start();
        SetUp(Game.Player1);
        // SetActive hands the turn to Player2; the return button is checked hidden at nine seconds
        // and shown at eleven, on both sides of the ten-second mark.
        Game.Player2.SetActive();
        Wait(9);
        Assert.False(Game.Player2.ShowReturnButton.activeSelf);
        Wait(2);
        Assert.True(Game.Player2.ShowReturnButton.activeSelf);
    }

    private static (GameObject attacker, GameObject defender) HumanPick(List<GameObject> attackers, List<GameObject> defenders)
    {
        // The last two slots are out parameters: Invoke writes the method's outputs back into this
        // array, which is why it is read after the call.
        object[] arguments = { attackers, defenders, null, null };
        typeof(AIV3).GetMethod("HumanAI", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Game.Player2, arguments);
        return ((GameObject)arguments[2], (GameObject)arguments[3]);
    }

    [Fact]
    public void TheNormalAIUsesWhatItKnowsOfTheEnemy()
    {
        Start();
        SetUp(Game.Player1);
        // Blue picks Player2's card by rank; Red picks Player1's and sets through WasAttacked
        // whether the AI knows that card.
        GameObject Blue(UnitRankInnumbers rank) => Game.Player2.Collection.Cards.First(c => Card(c).UnitRank == rank);
        GameObject Red(UnitRankInnumbers rank, bool known)
        {
            GameObject card = Game.Player1.Collection.Cards.First(c => Card(c).UnitRank == rank);
            Card(card).WasAttacked = known;
            return card;
        }
        List<GameObject> team = new[] { UnitRankInnumbers.SPY, UnitRankInnumbers.MINER, UnitRankInnumbers.CAPTAIN, UnitRankInnumbers.GENERAL }.Select(Blue).ToList();

        // A known Marshal is answered with the spy, a known bomb with the miner, and a known
        // Lieutenant with the Captain that outranks it.
        Assert.Equal((Blue(UnitRankInnumbers.SPY), Red(UnitRankInnumbers.MARSHAL, true)), HumanPick(team, new List<GameObject> { Red(UnitRankInnumbers.MARSHAL, true) }));
        Assert.Equal((Blue(UnitRankInnumbers.MINER), Red(UnitRankInnumbers.BOMB, true)), HumanPick(team, new List<GameObject> { Red(UnitRankInnumbers.BOMB, true) }));
        Assert.Equal((Blue(UnitRankInnumbers.CAPTAIN), Red(UnitRankInnumbers.LIEUTENANT, true)), HumanPick(team, new List<GameObject> { Red(UnitRankInnumbers.LIEUTENANT, true) }));

        // No known card it can beat: an attacker at or under the average rank (here 6), on an unknown card.
        GameObject hidden = Red(UnitRankInnumbers.COLONEL, false);
        (GameObject attacker, GameObject defender) = HumanPick(team, new List<GameObject> { Red(UnitRankInnumbers.GENERAL, true), hidden });
        Assert.Same(hidden, defender);
        // Either MINER or CAPTAIN meets the rule, so only membership is asserted.
        Assert.Contains(Card(attacker).UnitRank, new[] { UnitRankInnumbers.MINER, UnitRankInnumbers.CAPTAIN });
    }

    [Fact]
    public void TakingTheFlagWinsRecordsTheGameAndShowsItInTheStatistics()
    {
        // Seed 2 deals the flag onto Player2's frontline; Single below also checks it is there
        // exactly once.
        Start(seed: 2);
        SetUp(Game.Player1);
        GameObject flag = Cards(Game.Player2.Frontline.GameObjects).Single(c => Card(c).UnitRank == UnitRankInnumbers.FLAG);
        Attack(Cards(Game.Player1.Frontline.GameObjects).First(c => Card(c).CanAttack), flag);
        Assert.Equal("Player 1 wins!", Shown("ResultText").GetComponent<Text>().text);
        Assert.True(AudioHandler.instance.AudioResultFinal[0].isPlaying);
        // The result screen blocks input and ends the battle state.
        Assert.True(InputHandler.Instance.BlockInput);
        Assert.False(Game.BattleState);

        Click("BackToMenu");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Click("Statistics");
        Assert.Equal("1", Shown("Wins").GetComponent<Text>().text);
        Assert.Equal("0", Shown("Losses").GetComponent<Text>().text);
        // The fastest time is shown as hours, minutes and seconds, and this game must take between
        // 5 and 19 seconds.
        Assert.Matches("^00:00:(0[5-9]|1[0-9])$", Shown("FastestTime").GetComponent<Text>().text);
        // The win survives a restart, so it was read back from the statistics file.
        Restart();
        Click("Statistics");
        Assert.Equal("1", Shown("Wins").GetComponent<Text>().text);
    }

    [Fact]
    public void ASideWithNoMoveLeftLosesOnce()
    {
        Start();
        SetUp(Game.Player1);
        // Emptying the deck, moving the hand cards under the first hand slot's root and marking
        // the frontline as having attacked leaves Player1 no move.
        Transform graveyard = Game.Player1.Hand.GamePositions[0].root;
        Game.Player1.Deck.GameObjects.Clear();
        Cards(Game.Player1.Hand.GameObjects).ForEach(card => card.transform.SetParent(graveyard));
        Game.Player1.Frontline.SetAllcardsHasAttackToTrue();
        Wait(2);
        Assert.Equal("The AI wins!", Shown("ResultText").GetComponent<Text>().text);
        // The losing sound has played exactly once, so the loss is not handled twice.
        Assert.Equal(1, AudioHandler.instance.AudioResultFinal[1].timesPlayed);
        Assert.Contains("\"TotalLosses\":1,", File.ReadAllText(Statistics));
    }

    [Fact]
    public void StatisticsKeepTheFastestGameAndIgnoreAMalformedFile()
    {
        // Of 100, 50 and 80 seconds the fastest is 50, shown as 00:00:50, and the total of 230
        // seconds is shown as 00:03:50.
        StatisticsManager.instance.UpdateStatisticsTime(100);
        StatisticsManager.instance.UpdateStatisticsTime(50);
        StatisticsManager.instance.UpdateStatisticsTime(80);
        Assert.Equal("00:00:50", StatisticsManager.instance.GetFastestTimeString());
        Assert.Equal("00:03:50", StatisticsManager.instance.GetTotalTimeString());
        // A truncated statistics file is ignored at the next start and every value reads as zero.
        File.WriteAllText(Statistics, "{\"TotalWins\":");
        Restart();
        Assert.Equal("00:00:00", StatisticsManager.instance.GetFastestTimeString());
        Assert.Equal("0", StatisticsManager.instance.GetTotalWins());
    }
}

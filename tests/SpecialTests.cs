/*
 * Tests the scout, spy and flag specials, each reached by clicking a card on Player1's frontline,
 * which opens a choice menu with a Normal and a Special button. Seeds fix the deal so the needed
 * rank is on the frontline. AssertFirstRound checks the last-attack result: the acting card's rank
 * in the first winner slot, one card in each slot beside it, and, when given, the sprite name of
 * those cards. The last fact lets the Normal AI use its flag under a fixed seed and checks that
 * play returns to Player1.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The scout, spy and flag specials through the choice menu, and the AI's retreat.</summary>
public class SpecialTests : Play
{
    private static ChoiceMenu Menu => CardSpecialBehaviour.Instance.ChoiceMenu.GetComponent<ChoiceMenu>();

    /// <summary>
    /// The caption is the Text on the button's first child.
    /// </summary>
    private static string Caption(Button button) => button.transform.GetChild(0).GetComponent<Text>().text;

    /// <summary>The first round of the last attack rows: the acting card and the cards beside it.</summary>
    private static void AssertFirstRound(UnitRankInnumbers actor, List<GameObject> beside, string face = null)
    {
        Assert.Equal(actor, BattleResultHandler.Instance.WinnerPos1.transform.GetChild(0).GetComponent<CardV2>().UnitRank);
        // Each slot beside the actor must hold exactly one card.
        Assert.All(beside, slot => Assert.Equal(1, slot.transform.childCount));
        if (face != null) Assert.All(beside, slot => Assert.Equal(face, slot.transform.GetChild(0).GetComponent<Image>().sprite.name));
    }

    /// <summary>
    /// First throws when no frontline card has this rank, so the seed must deal it there.
    /// </summary>
    private static GameObject Own(UnitRankInnumbers rank) => Cards(Game.Player1.Frontline.GameObjects).First(c => Card(c).UnitRank == rank);

    [Fact]
    public void TheScoutRevealsTwoEnemyCardsAndEndsTheTurn()
    {
        Start(seed: 11);
        SetUp(Game.Player1);
        GameObject scout = Own(UnitRankInnumbers.SCOUT);
        Click(scout);
        Assert.True(Menu.gameObject.activeSelf);
        Assert.True(Menu.Special.interactable);
        Click(Menu.Special.gameObject);
        Assert.Equal("Click Cards to Scout!", Game.Player1.CurrentAction.text);
        // The scout may reveal two cards, and the action text asks for clicks.
        Assert.Equal(2, CardSpecialBehaviour.Instance.CardsLeftToReveal);
        List<GameObject> enemies = Cards(Game.Player2.Frontline.GameObjects);
        Click(enemies[0]);
        Click(enemies[2]);
        // Only the two clicked cards are marked WasAttacked, which is how a card becomes known.
        Assert.True(Card(enemies[0]).WasAttacked && Card(enemies[2]).WasAttacked);
        Assert.False(Card(enemies[1]).WasAttacked);
        AssertFirstRound(UnitRankInnumbers.SCOUT, BattleResultHandler.Instance.result1PosScout);
        // Two seconds after the second reveal the turn has passed to the AI.
        Wait(2);
        Assert.Equal(TurnState.AI, Game.CurrentTurn);
    }

    [Fact]
    public void AScoutWithNothingToRevealCanOnlyAttack()
    {
        Start(seed: 11);
        SetUp(Game.Player1);
        // With every enemy frontline card already known, the scout has nothing to reveal, so
        // Special is disabled and only ATTACK is left.
        Cards(Game.Player2.Frontline.GameObjects).ForEach(c => Card(c).WasAttacked = true);
        GameObject scout = Own(UnitRankInnumbers.SCOUT);
        Click(scout);
        Assert.False(Menu.Special.interactable);
        Assert.Equal("ATTACK", Caption(Menu.Normal));
        Click(Menu.Normal.gameObject);
        Assert.False(Menu.gameObject.activeSelf);
        // ATTACK closes the menu and sends the scout into battle.
        Assert.Equal(CardState.InBattle, Card(scout).cardState);
    }

    [Fact]
    public void ACardThatHasAttackedGetsNoMenu()
    {
        Start(seed: 11);
        SetUp(Game.Player1);
        GameObject scout = Own(UnitRankInnumbers.SCOUT);
        // A card marked as having attacked opens no menu and stays on the frontline.
        Card(scout).HasAttacked = true;
        Click(scout);
        Assert.False(Menu.gameObject.activeSelf);
        Assert.Equal(CardState.OnFrontLine, Card(scout).cardState);
    }

    [Fact]
    public void TheSpyRevealsTheEnemyHandAndEndsTheTurn()
    {
        Start(seed: 11);
        SetUp(Game.Player1);
        Click(Own(UnitRankInnumbers.SPY));
        Assert.Equal("ATTACK", Caption(Menu.Normal));
        Click(Menu.Special.gameObject);
        List<GameObject> hand = Cards(Game.Player2.Hand.GameObjects);
        // Seed 11 leaves three cards in Player2's hand, and the spy turns all of them face up and
        // marks them known.
        Assert.Equal(3, hand.Count);
        Assert.All(hand, card => Assert.True(Card(card).WasAttacked && Card(card).CurrentFace == CardFace.FaceUp));
        AssertFirstRound(UnitRankInnumbers.SPY, BattleResultHandler.Instance.result1PosSpy);
        Wait(2);
        Assert.Equal(TurnState.AI, Game.CurrentTurn);
    }

    [Fact]
    public void ASpyFacingAnEmptyHandCanOnlyAttack()
    {
        Start(seed: 11);
        SetUp(Game.Player1);
        // Nulling every hand slot leaves Cards with nothing, so the spy has no hand to reveal.
        for (int i = 0; i < Game.Player2.Hand.GameObjects.Count; i++) Game.Player2.Hand.GameObjects[i] = null;
        Click(Own(UnitRankInnumbers.SPY));
        Assert.False(Menu.Special.interactable);
    }

    [Fact]
    public void TheFlagRetreatsCancelsAndSetsUpAgainThenPlaysOn()
    {
        Start(seed: 9);
        SetUp(Game.Player1);
        GameObject flag = Own(UnitRankInnumbers.FLAG);
        Click(flag);
        // For the flag the Normal button reads CANCEL, which closes the menu and leaves the battle
        // and the flag as they were.
        Assert.Equal("CANCEL", Caption(Menu.Normal));
        Click(Menu.Normal.gameObject);
        Assert.False(Menu.gameObject.activeSelf);
        Assert.True(Game.BattleState);
        Assert.Equal(CardState.OnFrontLine, Card(flag).cardState);

        Click(flag);
        // The camera is moved away first to show that the retreat puts it back at (0, 0, -10).
        Camera.main.transform.position = new Vector3(0, 5, -10);
        Click(Menu.Special.gameObject);
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.False(CardSpecialBehaviour.Instance.SpecialBusy);
        // The retreat sends Player1 back to setup with eight cards in hand and 32 in the deck.
        Assert.True(Game.Player1.InSetup);
        Assert.Equal(8, Cards(Game.Player1.Hand.GameObjects).Count);
        Assert.Equal(32, Game.Player1.Deck.GameObjects.Count);
        // The cards beside the flag in the result show the red card back.
        AssertFirstRound(UnitRankInnumbers.FLAG, BattleResultHandler.Instance.result1PosFlag, "Red back");
        SetUp(Game.Player1);
        Assert.Equal(TurnState.AI, Game.CurrentTurn);
        Assert.False(Game.Player1.InSetup);
        // After setting up again five cards are out of deck and hand, and three stay in hand.
        Assert.Equal(5, Game.Player1.Collection.Cards.Count(c => Card(c).cardState != CardState.InDeck && Card(c).cardState != CardState.InHand));
        Assert.Equal(3, Cards(Game.Player1.Hand.GameObjects).Count);

        // Twenty-five seconds let the AI finish its turn before Player1 attacks again.
        Wait(25);
        Assert.Equal(TurnState.Player, Game.CurrentTurn);
        Assert.True(Game.BattleState);
        GameObject attacker = Cards(Game.Player1.Frontline.GameObjects).First(c => Card(c).CanAttack && !Card(c).HasSpecialAbility);
        Click(attacker);
        Assert.Equal(CardState.InBattle, Card(attacker).cardState);
    }

    [Fact]
    public void TheNormalAIRetreatsWithItsFlagAndPlayerOnePlaysOn()
    {
        Start(seed: 18, difficulty: AIDifficulty.Normal);
        SetUp(Game.Player1);
        Assert.Contains(Cards(Game.Player2.Frontline.GameObjects), c => Card(c).UnitRank == UnitRankInnumbers.FLAG);
        // Reseeding just before the AI's turn fixes its random choice so that it uses the flag
        // special.
        RNGenerator.SetSeed(2);
        Click("EndTurn1");
        Wait(10);
        Assert.Contains("Flag Special!", Output.ToString());
        // The cards beside the AI's flag show the blue card back.
        AssertFirstRound(UnitRankInnumbers.FLAG, BattleResultHandler.Instance.result1PosFlag, "Blue back");
        Assert.False(Game.Player2.InSetup);
        Assert.Equal(5, Cards(Game.Player2.Frontline.GameObjects).Count);
        Assert.Equal(TurnState.Player, Game.CurrentTurn);
        Assert.True(Game.BattleState);
        Assert.True(Game.Game.activeSelf);
    }
}

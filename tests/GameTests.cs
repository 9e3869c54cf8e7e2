using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Setup, attack, restock, turn switch and multiple attacks, played from the main menu.</summary>
public class GameTests : Play
{
    private static Button DoneButton => CardSpecialBehaviour.Instance.doneButton1.GetComponent<Button>();

    [Fact]
    public void SetupDealsEightPlacesFiveAndStartsTheGameAfterTheAI()
    {
        Start();
        List<GameObject> hand = Cards(Game.Player1.Hand.GameObjects);
        Assert.Equal(8, hand.Count);
        // Cards are dealt face up, so the player can see their whole hand while choosing the
        // frontline.
        Assert.All(hand, card => Assert.Equal(CardFace.FaceUp, Card(card).CurrentFace));
        // The frontline needs five cards: after four picks the Done button is still disabled, and
        // the fifth pick enables it.
        foreach (GameObject card in hand.Take(4)) Click(card);
        Assert.False(DoneButton.interactable);
        Click(hand[4]);
        Assert.True(DoneButton.interactable);
        // The fifth card clicked goes to the fifth setup slot and sits at that slot's origin.
        Assert.Equal(hand[4].transform.parent, Game.Player1.Frontline.SetupPositions[4]);
        Assert.Equal(Vector3.zero, hand[4].transform.localPosition);

        Click(DoneButton.gameObject);
        // A second of game time lets the AI finish its setup. Each hand then holds 3 cards (8
        // dealt minus 5 placed), and the AI's five frontline cards stay face down.
        Wait(1);
        Assert.Null(Host.Find("SetupPlayer1"));
        Assert.True(Game.Game.activeSelf);
        Assert.Equal(TurnState.Player, Game.CurrentTurn);
        Assert.Equal(3, Cards(Game.Player1.Hand.GameObjects).Count);
        Assert.Equal(3, Cards(Game.Player2.Hand.GameObjects).Count);
        Assert.Equal(5, Cards(Game.Player2.Frontline.GameObjects).Count);
        Assert.All(Cards(Game.Player2.Frontline.GameObjects), card => Assert.Equal(CardFace.FaceDown, Card(card).CurrentFace));
        Assert.Equal("Attack!", Game.Player1.CurrentAction.text);
    }

    [Fact]
    public void SetupMovesAFrontlineCardBackAndIgnoresASixthCard()
    {
        Start();
        List<GameObject> hand = Cards(Game.Player1.Hand.GameObjects);
        // Clicking the same card twice puts it on the frontline and then back in the hand, in its
        // original hand slot.
        Click(hand[0]);
        Click(hand[0]);
        Assert.Equal(CardState.InHand, Card(hand[0]).cardState);
        Assert.Equal(Game.Player1.Hand.SetupPositions[0], hand[0].transform.parent);
        // hand[0] is placed again by the first of these clicks, so cards 0 to 4 fill the five
        // frontline places. The click on hand[5] is ignored because the frontline is full.
        foreach (GameObject card in hand.Take(6)) Click(card);
        Assert.Equal(5, Game.Player1.Frontline.CardsOnFrontline);
        Assert.Equal(CardState.InHand, Card(hand[5]).cardState);
    }

    [Fact]
    public void AnAttackFollowsTheRanksAndShowsTheRound()
    {
        Start();
        SetUp(Game.Player1);
        GameObject attacker = Cards(Game.Player1.Frontline.GameObjects).First(c => Card(c).CanAttack);
        // A flag is skipped because the expected-winner formula below has no flag case.
        GameObject defender = Cards(Game.Player2.Frontline.GameObjects).First(c => Card(c).UnitRank != UnitRankInnumbers.FLAG);
        // The slot index is kept so the winner can be checked back in the same frontline slot.
        int slot = Game.Player1.Frontline.GameObjects.IndexOf(attacker);
        Click(attacker);
        Host.Click(defender);
        // Partway through the fight animation input is blocked. Two more seconds let the fight
        // finish and release input.
        Wait(0.3f);
        Assert.True(InputHandler.Instance.BlockInput);
        Wait(2);
        Assert.False(InputHandler.Instance.BlockInput);

        CardV2 a = Card(attacker), d = Card(defender);
        // Expected winner: the higher rank wins, a miner beats a bomb, and equal ranks give null.
        // For example, MAJOR attacking CAPTAIN gives the attacker, and SCOUT against SCOUT gives
        // null.
        CardV2 winner = a.UnitRank > d.UnitRank || (a.UnitRank == UnitRankInnumbers.MINER && d.UnitRank == UnitRankInnumbers.BOMB) ? a
            : a.UnitRank == d.UnitRank ? null : d;
        foreach (CardV2 card in new[] { a, d })
        {
            // The winner stays on the frontline; the loser goes to the graveyard, and on a tie
            // both cards do.
            Assert.Equal(card == winner ? CardState.OnFrontLine : CardState.InGraveyard, card.cardState);
        }
        if (winner == a)
        {
            Assert.Equal(Game.Player1.Frontline.GamePositions[slot], attacker.transform.parent);
            // The winner's own card object is back in its slot as the slot's first child and is
            // shown.
            Assert.True(Game.Player1.Frontline.GamePositions[slot].GetChild(0).gameObject.activeSelf);
        }
        // One fight adds one entry to the winner display and one to the first attack-result slot,
        // and plays the first battle sound once.
        Assert.Equal(1, BattleResultHandler.Instance.WinnerPos1.transform.childCount);
        Assert.Equal(1, BattleResultHandler.Instance.result1PosAttack[0].transform.childCount);
        Assert.Equal(1, AudioHandler.instance.AudioUnitBattleSounds[0].timesPlayed);
    }

    [Fact]
    public void RankRulesDecideEveryPairing()
    {
        Start();
        SetUp(Game.Player1);
        // Collection holds every card of a side, not only the frontline, so every rank is
        // available. Red and Blue pick the nth card of a rank, and GiveBattleResult is called
        // directly as (attacker, defender).
        List<CardV2> red = Game.Player1.Collection.Cards.Select(Card).ToList();
        List<CardV2> blue = Game.Player2.Collection.Cards.Select(Card).ToList();
        CardV2 Red(UnitRankInnumbers rank, int nth = 0) => red.Where(c => c.UnitRank == rank).ElementAt(nth);
        CardV2 Blue(UnitRankInnumbers rank, int nth = 0) => blue.Where(c => c.UnitRank == rank).ElementAt(nth);
        BattleHandlerV2 battle = BattleHandlerV2.self;

        Assert.Same(Red(UnitRankInnumbers.MAJOR), battle.GiveBattleResult(Red(UnitRankInnumbers.MAJOR), Blue(UnitRankInnumbers.CAPTAIN)));
        Assert.Same(Blue(UnitRankInnumbers.MAJOR), battle.GiveBattleResult(Red(UnitRankInnumbers.SERGEANT), Blue(UnitRankInnumbers.MAJOR)));
        // A tie returns null and also sends the cards to the graveyard, as the red scout shows.
        Assert.Null(battle.GiveBattleResult(Red(UnitRankInnumbers.SCOUT), Blue(UnitRankInnumbers.SCOUT)));
        Assert.Equal(CardState.InGraveyard, Red(UnitRankInnumbers.SCOUT).cardState);
        // A spy beats a marshal only when the spy attacks; when the marshal attacks, the spy loses
        // on rank.
        Assert.Same(Red(UnitRankInnumbers.SPY), battle.GiveBattleResult(Red(UnitRankInnumbers.SPY), Blue(UnitRankInnumbers.MARSHAL)));
        Assert.Same(Red(UnitRankInnumbers.MARSHAL), battle.GiveBattleResult(Red(UnitRankInnumbers.MARSHAL), Blue(UnitRankInnumbers.SPY)));
        Assert.Same(Red(UnitRankInnumbers.MINER), battle.GiveBattleResult(Red(UnitRankInnumbers.MINER), Blue(UnitRankInnumbers.BOMB)));
        // nth 1 takes a different bomb from the one the miner met. A general attacking it loses to
        // the bomb.
        Assert.Same(Blue(UnitRankInnumbers.BOMB, 1), battle.GiveBattleResult(Red(UnitRankInnumbers.GENERAL), Blue(UnitRankInnumbers.BOMB, 1)));
        // In both pairings the flag is the returned winner, whether it defends or attacks against
        // a colonel.
        Assert.Same(Blue(UnitRankInnumbers.FLAG), battle.GiveBattleResult(Red(UnitRankInnumbers.COLONEL), Blue(UnitRankInnumbers.FLAG)));
        Assert.Same(Red(UnitRankInnumbers.FLAG), battle.GiveBattleResult(Red(UnitRankInnumbers.FLAG), Blue(UnitRankInnumbers.COLONEL)));
        // The statistics count the fights above: one marshal killed by the spy and one bomb
        // defused, both returned as text.
        Assert.Equal("1", StatisticsManager.instance.GetTotalMarshalKilsBySpy());
        Assert.Equal("1", StatisticsManager.instance.GetTotalBombsDefused());
    }

    [Fact]
    public void ACardTakenBackOutOfBattleReturnsToItsSlot()
    {
        Start();
        SetUp(Game.Player1);
        GameObject card = Cards(Game.Player1.Frontline.GameObjects).First(c => Card(c).CanAttack && !Card(c).HasSpecialAbility);
        int slot = Game.Player1.Frontline.GameObjects.IndexOf(card);
        // The first click moves the card into battle, and the second click on it takes the card
        // back to its old list index and slot.
        Click(card);
        Assert.Equal(CardState.InBattle, Card(card).cardState);
        Click(card);
        Assert.Equal(CardState.OnFrontLine, Card(card).cardState);
        Assert.Same(card, Game.Player1.Frontline.GameObjects[slot]);
        Assert.Equal(Game.Player1.Frontline.GamePositions[slot], card.transform.parent);
    }

    /// <summary>A lost attack: the turn goes to restocking, the hand fills the gap, the turn passes.</summary>
    private static GameObject LoseAnAttack()
    {
        // Ordering by rank puts the lowest-ranked card that can still attack first.
        CardV2 weakest = Cards(Game.Player1.Frontline.GameObjects).Select(Card).Where(c => c.CanAttack).OrderBy(c => c.UnitRank).First();
        // The opponent card must outrank the attacker and must not be a case the weaker card wins:
        // a bomb facing a miner, or a marshal facing a spy. For example, if the weakest is a SPY,
        // a MARSHAL is passed over.
        GameObject stronger = Cards(Game.Player2.Frontline.GameObjects).FirstOrDefault(c => Card(c).UnitRank > weakest.UnitRank && !(weakest.UnitRank == UnitRankInnumbers.MINER && Card(c).UnitRank == UnitRankInnumbers.BOMB) && !(weakest.UnitRank == UnitRankInnumbers.SPY && Card(c).UnitRank == UnitRankInnumbers.MARSHAL));
        // The test fails here if the opponent's frontline holds no such card.
        Assert.NotNull(stronger);
        Attack(weakest.gameObject, stronger);
        return weakest.gameObject;
    }

    [Fact]
    public void RestockFillsTheFrontlineFromTheHandThenTheTurnPasses()
    {
        Start(seed: 3);
        SetUp(Game.Player1);
        LoseAnAttack();
        // A lost attack puts the player in the restock step. Clicking a hand card moves it into
        // the empty frontline slot.
        Assert.Equal("Fill Frontline!", Game.Player1.CurrentAction.text);
        GameObject fill = Cards(Game.Player1.Hand.GameObjects)[0];
        Click(fill);
        Assert.Equal(CardState.OnFrontLine, Card(fill).cardState);
        Wait(1);
        Assert.Equal(TurnState.AI, Game.CurrentTurn);
        // 25 seconds of game time covers the AI's turn. When the turn comes back, the hand is 3
        // again: 3 minus the card used to fill, plus 1 drawn.
        Wait(25);
        Assert.Equal(TurnState.Player, Game.CurrentTurn);
        Assert.Equal(3, Game.Player1.Hand.CardsInHand);
        Assert.Equal("31", Shown("Count").GetComponent<Text>().text);
    }

    [Fact]
    public void AnEmptyDeckDrawsNothing()
    {
        Start(seed: 3);
        SetUp(Game.Player1);
        // With the deck emptied, the draw at the start of the turn adds nothing. The hand stays at
        // 2 (3 minus the filler), but the turn still returns and shows "Attack!".
        Game.Player1.Deck.GameObjects.Clear();
        LoseAnAttack();
        Click(Cards(Game.Player1.Hand.GameObjects)[0]);
        Wait(26);
        Assert.Equal(TurnState.Player, Game.CurrentTurn);
        Assert.Equal(2, Game.Player1.Hand.CardsInHand);
        Assert.Equal("Attack!", Game.Player1.CurrentAction.text);
    }

    [Fact]
    public void TheBattlePhaseEndsByItselfWhenNoCardCanAttack()
    {
        Start();
        SetUp(Game.Player1);
        // Marking every frontline card as having attacked leaves none able to attack. Within 1.5
        // seconds the battle phase closes by itself and the turn goes to the AI.
        Game.Player1.Frontline.SetAllcardsHasAttackToTrue();
        Wait(1.5f);
        Assert.False(Game.BattleState);
        Assert.Equal(TurnState.AI, Game.CurrentTurn);
    }

    [Fact]
    public void MultipleAttacksKeepTheTurnAfterAWinUntilTheTurnCompleteButton()
    {
        Start(multipleAttacks: true);
        SetUp(Game.Player1);
        // Cards that cannot attack score 0, so the first card is the highest-ranked one that can
        // attack.
        CardV2 strongest = Cards(Game.Player1.Frontline.GameObjects).Select(Card).OrderByDescending(c => c.CanAttack ? (int)c.UnitRank : 0).First();
        // The defender is any lower-ranked card other than the flag.
        GameObject weaker = Cards(Game.Player2.Frontline.GameObjects).First(c => Card(c).UnitRank < strongest.UnitRank && Card(c).UnitRank != UnitRankInnumbers.FLAG);
        Attack(strongest.gameObject, weaker);
        // With multiple attacks on, a win keeps the turn and the battle phase open and is counted
        // in AmountOfAttacks. Only the EndTurn1 button then passes the turn.
        Assert.Equal(TurnState.Player, Game.CurrentTurn);
        Assert.True(Game.BattleState);
        Assert.Equal(1, BattleHandlerV2.self.AmountOfAttacks);
        Click("EndTurn1");
        Wait(1);
        Assert.Equal(TurnState.AI, Game.CurrentTurn);
    }

    [Fact]
    public void ASingleAttackPassesTheTurnAfterAWin()
    {
        Start();
        SetUp(Game.Player1);
        CardV2 strongest = Cards(Game.Player1.Frontline.GameObjects).Select(Card).OrderByDescending(c => c.CanAttack ? (int)c.UnitRank : 0).First();
        GameObject weaker = Cards(Game.Player2.Frontline.GameObjects).First(c => Card(c).UnitRank < strongest.UnitRank && Card(c).UnitRank != UnitRankInnumbers.FLAG);
        Attack(strongest.gameObject, weaker);
        Wait(1);
        // Without the option, the same kind of win hands the turn over within a second.
        Assert.Equal(TurnState.AI, Game.CurrentTurn);
    }

    [Fact]
    public void PvPSetsUpBothSidesAndTurnsTheBoardBehindTheCover()
    {
        Start("PlayPvP");
        SetUp(Game.Player1);
        Assert.True(Shown("PvPOverlay").activeSelf);
        // In PvP, player two's turns show as TurnState.AI. Player two's hand stays empty until
        // Continue on the overlay deals their 8 cards.
        Assert.Equal(TurnState.AI, Game.CurrentTurn);
        Assert.Empty(Cards(Game.Player2.Hand.GameObjects));
        Click("Continue");
        Assert.Equal(8, Cards(Game.Player2.Hand.GameObjects).Count);
        SetUp(Game.Player2);
        // Clicking the overlay after both setups starts player one's turn.
        Click("PvPOverlay");
        Assert.Equal(TurnState.Player, Game.CurrentTurn);
        Assert.True(Shown("YourTurn1").activeSelf);

        LoseAnAttack();
        Click(Cards(Game.Player1.Hand.GameObjects)[0]);
        Wait(1);
        Assert.Equal(TurnState.AI, Game.CurrentTurn);
        // After player one's restock the turn passes, and the cover hides the board until the
        // overlay is clicked.
        Assert.Equal("CoverTop", Host.Find("CoverTop")?.name);
        Assert.Null(Host.Find("YourTurn1"));
        Click("PvPOverlay");
        Assert.Null(Host.Find("CoverTop"));
        Assert.True(Shown("YourTurn2").activeSelf);
        // Once player two's turn is shown, player one's board is turned 180 degrees and player
        // two's is upright. Player one's hand is face down and player two's hand is face up.
        Assert.Equal(180, Mathf.RoundToInt(Shown("Player1Board").transform.localRotation.eulerAngles.z));
        Assert.Equal(0, Mathf.RoundToInt(Shown("Player2Board").transform.localRotation.eulerAngles.z));
        Assert.All(Cards(Game.Player1.Hand.GameObjects), card => Assert.Equal(CardFace.FaceDown, Card(card).CurrentFace));
        Assert.All(Cards(Game.Player2.Hand.GameObjects), card => Assert.Equal(CardFace.FaceUp, Card(card).CurrentFace));
        Assert.Equal("Attack!", Game.Player2.CurrentAction.text);
    }
}

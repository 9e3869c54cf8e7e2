using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene's controller: it routes clicks to the side on turn, starts the game once both sides
/// have set up, passes the turn behind the cover and ends the game.
/// </summary>
public class GameHandlerV2 : MonoBehaviour
{
    public static GameHandlerV2 Instance;

    public PlayerV2 Player1;
    public PlayerV2 Player2;
    public TurnHandlerV2 TurnHandler;
    public TurnState CurrentTurn = TurnState.Player;
    public TypeOfGame TypeGame;

    public int MaxCardsOnFrontline = 5;
    public int MaxHandSize = 3;
    public float TranstionTime = 0.3f;

    public bool BattleState;
    public bool CardDrawState;
    public bool ResotckFrontlineState;
    public bool StartUp = true;
    public bool doingFakeSetup;
    public bool SetupPlayer1Complete;
    public bool SetupPlayer2Complete;

    public GameObject Game;
    public GameObject SetupPlayer1;
    public GameObject SetupPlayer2;
    public GameObject ResultScreen;
    public Text ResultText;
    [SerializeField] private InGameTipHandler TipHandler;

    /// <summary>The card clicked this frame, handed to the side on turn and then cleared.</summary>
    public GameObject ButtonDownObject;

    public delegate void CardToFrontline(GameObject card, float stepLength);
    public CardToFrontline OnCardToFrontlineSetup;

    private bool SwitchingTurn;
    private bool GameOver;
    private Vector3 SetupPlayer1Position;
    private Vector3 SetupPlayer2Position;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        InputHandler.Instance.OnClickedCard += OnCardClicked;
        InputHandler.Instance.OnClickedSwitchBegin += OverlayHandlerNew.Instance.Close;
        InputHandler.Instance.OnClickedSwitchComplete += OnNextPlayerTapped;
        foreach (PlayerV2 player in new[] { Player1, Player2 })
        {
            player.OnPlayerTurnComplete += OnTurnComplete;
            player.TurnCompleteButton.onClick.AddListener(() => player.OnBattleDonePlayer());
        }
        // The side with no move left loses, and so does the owner of a taken flag.
        Player1.OnNoAttackAvaiable += () => EndGame(Player2);
        Player2.OnNoAttackAvaiable += () => EndGame(Player1);
        BattleHandlerV2.self.OnFlagTaken += flag => EndGame(flag.GetComponent<CardV2>().PlayerOwner == TurnState.Player ? Player2 : Player1);
        OverlayHandlerNew.Instance.OnScreenOpened += OnScreenOpened;
        OverlayHandlerNew.Instance.OnWaitingStart += SwitchSetupOnScreenBlack;

        SetupPlayer1Position = SetupPlayer1.transform.position;
        SetupPlayer2Position = SetupPlayer2.transform.position;

        // The game starts with both sides in setup and Player 1 active.
        Player1.IsActive = true;
        Player1.InSetup = true;
        Player2.InSetup = true;
    }

    void Update()
    {
        if (!GameOver)
        {
            PlayerV2 side = SideOnTurn();
            if (side.InSetup)
            {
                if (ButtonDownObject != null)
                {
                    side.onSetup(ButtonDownObject);
                }
            }
            // Both phases get a call every frame, with or without a click, so that a phase with nothing
            // left to do ends by itself.
            else if (BattleState)
            {
                side.BattleHandlingInPlayer(ButtonDownObject);
            }
            else if (ResotckFrontlineState)
            {
                side.RestockFrontline(ButtonDownObject);
            }
        }
        ClearClickedObjects();
    }

    private PlayerV2 SideOnTurn()
    {
        return CurrentTurn == TurnState.Player ? Player1 : Player2;
    }

    private PlayerV2 OtherSide()
    {
        return CurrentTurn == TurnState.Player ? Player2 : Player1;
    }

    private void OnCardClicked(GameObject card)
    {
        CardV2 clicked = card.GetComponent<CardV2>();
        bool ownSpecial = clicked.cardState == CardState.OnFrontLine && clicked.PlayerOwner == CurrentTurn && clicked.HasSpecialAbility;
        // In battle, a special card of the side on turn, and any target of a special under way, go to
        // the special behaviour; every other click is handed to the side on turn.
        if (BattleState && (CardSpecialBehaviour.Instance.SpecialBusy || ownSpecial))
        {
            CardSpecialBehaviour.Instance.SetCard(card);
            if (ownSpecial && TypeGame == TypeOfGame.PvE)
            {
                ShowSpecialTip(clicked);
            }
        }
        else
        {
            ButtonDownObject = card;
        }
    }

    private void ShowSpecialTip(CardV2 card)
    {
        if (card.UnitRank == UnitRankInnumbers.SCOUT && !InGameTipManager.instance.ScoutHint)
        {
            TipHandler.ShowIGTScout(card.PositionInFrontline);
        }
        else if (card.UnitRank == UnitRankInnumbers.SPY && !InGameTipManager.instance.SpyHint)
        {
            TipHandler.ShowIGTSpy(card.PositionInFrontline);
        }
        else if (card.UnitRank == UnitRankInnumbers.FLAG && !InGameTipManager.instance.FlagHint)
        {
            TipHandler.ShowIGTFlag(card.PositionInFrontline);
        }
    }

    private void OnNextPlayerTapped(GameObject overlay)
    {
        OverlayHandlerNew.Instance.HidePvPOverlay();
        OverlayHandlerNew.Instance.UpScreenPvP();
    }

    private void OnScreenOpened()
    {
        SwitchingTurn = false;
        InputHandler.Instance.SetBlockInput(false, false, true, true);
        if (StartUp)
        {
            if (TypeGame == TypeOfGame.PvE && !InGameTipManager.instance.SetupHint)
            {
                TipHandler.ShowIGTSetup();
            }
        }
        else
        {
            // A special left busy is cleared with the attack count.
            BattleHandlerV2.self.AmountOfAttacks = 0;
            CardSpecialBehaviour.Instance.SpecialBusy = false;
        }
    }

    /// <summary>A turn end can be reported twice; the cover closes once.</summary>
    private void OnTurnComplete()
    {
        if (SwitchingTurn || GameOver)
        {
            return;
        }
        SwitchingTurn = true;
        InputHandler.Instance.SetBlockInput(true);
        OverlayHandlerNew.Instance.Close();
    }

    private void FlipTurn()
    {
        if (CurrentTurn == TurnState.Player)
        {
            TurnHandler.SetPlayerToAI();
        }
        else
        {
            TurnHandler.SetPlayerToPlayer();
        }
    }

    /// <summary>
    /// Runs behind the closed cover when the side on turn has finished its setup: the other side sets up
    /// next if it has not yet, and once both have, the game starts.
    /// </summary>
    public void SwitchSetupOnScreenBlack()
    {
        if (CurrentTurn == TurnState.Player)
        {
            SetupPlayer1Complete = true;
        }
        else
        {
            SetupPlayer2Complete = true;
        }
        FlipTurn();
        bool nextHasSetUp = CurrentTurn == TurnState.Player ? SetupPlayer1Complete : SetupPlayer2Complete;
        if (!nextHasSetUp)
        {
            if (TypeGame == TypeOfGame.PvE)
            {
                // The AI sets up at once and hands the turn back, with its setup complete.
                Player2.SetActive();
                Player2.OnSetupStart();
                Player2.onSetup(null);
            }
            else
            {
                // The second player sets up once the cover opens for them.
                Player1.SetDeactive();
                Player2.onSetup(null);
                return;
            }
        }
        if (SetupPlayer1Complete && SetupPlayer2Complete)
        {
            StartGame();
        }
    }

    private void StartGame()
    {
        foreach (PlayerV2 player in new[] { Player1, Player2 })
        {
            if (player.InSetup)
            {
                player.SwapLocationsToGameLocations();
                player.Deck.SwapLocationsToGameLocations();
                player.InSetup = false;
            }
            player.DynamicBackgroundDuringSetup.SetActive(false);
        }
        // The panels go back to where they stood before sliding away, so that a retreat shows them again.
        SetupPlayer1.transform.position = SetupPlayer1Position;
        SetupPlayer2.transform.position = SetupPlayer2Position;
        SetupPlayer1.SetActive(false);
        SetupPlayer2.SetActive(false);
        StartUp = false;
        doingFakeSetup = false;
        Game.SetActive(true);

        OverlayHandlerNew.Instance.OnWaitingStart -= SwitchSetupOnScreenBlack;
        OverlayHandlerNew.Instance.OnWaitingStart -= SwitchTurnOnScreenBlackened;
        OverlayHandlerNew.Instance.OnWaitingStart += SwitchTurnOnScreenBlackened;

        OtherSide().SetDeactive();
        SideOnTurn().SetActive();
        ActionTekstHandler.Instance.SwitchActionTekst();
    }

    /// <summary>Runs behind the closed cover at a turn end: the other side is on turn.</summary>
    public void SwitchTurnOnScreenBlackened()
    {
        FlipTurn();
        OtherSide().SetDeactive();
        SideOnTurn().SetActive();
        ActionTekstHandler.Instance.SwitchActionTekst();
    }

    private void EndGame(PlayerV2 winner)
    {
        if (GameOver)
        {
            return;
        }
        GameOver = true;
        BattleState = false;
        ResotckFrontlineState = false;
        Player1.IsActive = false;
        Player2.IsActive = false;
        InputHandler.Instance.SetBlockInput(true);

        bool player1Won = winner == Player1;
        ResultText.text = (player1Won ? "Player 1" : TypeGame == TypeOfGame.PvE ? "The AI" : "Player 2") + " wins!";
        ResultScreen.SetActive(true);
        // The first final sound is a win of the one at the device, the second the AI's win.
        AudioHandler.instance.AudioResultFinal[player1Won || TypeGame == TypeOfGame.PvP ? 0 : 1].Play();

        if (TypeGame == TypeOfGame.PvE)
        {
            if (player1Won)
            {
                StatisticsManager.instance.AddWinSPToStatistic();
            }
            else
            {
                StatisticsManager.instance.AddLossSPToStatistic();
            }
            StatisticsManager.instance.UpdateStatisticsTime(Time.timeSinceLevelLoad);
        }
    }

    public void SetCurrentActionTextTo(string text)
    {
        SideOnTurn().CurrentAction.text = text;
    }

    public InGameTipHandler InGameTutHandler()
    {
        return TipHandler;
    }

    public void ClearClickedObjects()
    {
        ButtonDownObject = null;
    }

    /// <summary>Drops the empty entries, so that the kept cards line up with the game's hand slots.</summary>
    public void RemoveEmptyPositionsFromPlayer1Hand()
    {
        Player1.Hand.GameObjects.RemoveAll(card => card == null);
    }

    public void RemoveEmptyPositionsFromPlayer2Hand()
    {
        Player2.Hand.GameObjects.RemoveAll(card => card == null);
    }
}

using UnityEngine;

/// <summary>
/// The cover between turns. Its two halves slide closed or open. Once closed it raises
/// OnWaitingStart; a PvE game then opens again by itself, a PvP game shows the next-player overlay and
/// waits for a tap. Once open it raises OnScreenOpened.
/// </summary>
public class OverlayHandlerNew : MonoBehaviour
{
    public static OverlayHandlerNew Instance;

    public delegate void OverlayEvent();
    public OverlayEvent OnScreenOpened;
    public OverlayEvent OnWaitingStart;

    public Transform TopHalf;
    public Transform BottomHalf;
    public Transform TopLocationOpen;
    public Transform BottomLocationOpen;
    public Transform TopLocationClosed;
    public Transform BottomLocationClosed;
    public GameObject PvPOverlay;
    // Distance each half slides per second.
    public float Speed = 4000;

    /// <summary>
    /// Set while the AI hides its retreat behind the cover: that close raises nothing and the cover
    /// stays closed until the AI's turn ends.
    /// </summary>
    public bool AIFlagSpecial;

    private enum CoverState { Open, Closing, Closed, Opening }
    private CoverState State = CoverState.Closed;
    private bool SilentClose;

    void Awake()
    {
        Instance = this;
    }

    // The scene starts closed: PvE opens at once, PvP waits for the first player's tap.
    void Start()
    {
        TopHalf.position = TopLocationClosed.position;
        BottomHalf.position = BottomLocationClosed.position;
        if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE)
        {
            Open();
        }
        else
        {
            WaitForNextPlayer();
        }
    }

    public void Close()
    {
        SilentClose = AIFlagSpecial;
        State = CoverState.Closing;
    }

    public void CloseScreenAIFlag()
    {
        AIFlagSpecial = true;
        Close();
    }

    private void Open()
    {
        SilentClose = false;
        State = CoverState.Opening;
    }

    /// <summary>Opens a closed cover; a tap while it moves or stands open does nothing.</summary>
    public void UpScreenPvP()
    {
        if (State == CoverState.Closed)
        {
            Open();
        }
    }

    public void HidePvPOverlay()
    {
        PvPOverlay.SetActive(false);
    }

    private void WaitForNextPlayer()
    {
        PvPOverlay.SetActive(true);
        // Only the tap on the overlay gets through while the device changes hands.
        InputHandler.Instance.SetBlockInput(false, true, true, false, true);
    }

    void Update()
    {
        if (State != CoverState.Closing && State != CoverState.Opening)
        {
            return;
        }
        bool closing = State == CoverState.Closing;
        Vector3 top = (closing ? TopLocationClosed : TopLocationOpen).position;
        Vector3 bottom = (closing ? BottomLocationClosed : BottomLocationOpen).position;
        TopHalf.position = Vector3.MoveTowards(TopHalf.position, top, Speed * Time.deltaTime);
        BottomHalf.position = Vector3.MoveTowards(BottomHalf.position, bottom, Speed * Time.deltaTime);
        if (TopHalf.position != top || BottomHalf.position != bottom)
        {
            return;
        }
        if (!closing)
        {
            State = CoverState.Open;
            OnScreenOpened?.Invoke();
            return;
        }
        State = CoverState.Closed;
        if (SilentClose)
        {
            return;
        }
        OnWaitingStart?.Invoke();
        if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE)
        {
            Open();
        }
        else
        {
            WaitForNextPlayer();
        }
    }
}

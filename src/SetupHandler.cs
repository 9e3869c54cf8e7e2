/*
 * Slides each player's setup panel, frame by frame, toward an open position held by
 * OverlayHandlerNew. UpSliderPart or BottomSliderPart resets the step size and raises a flag.
 * Update then grows the step and moves the panel. On arrival it hides that player's setup
 * background, invokes OnClickedSwitchBegin and clears the flag. Both slides share TransTime, so
 * starting one resets the other's speed.
 */
using UnityEngine;
using UnityEngine.Events;

public class SetupHandler : MonoBehaviour
{
    public delegate void SetupState();

    /// <summary>
    /// The first instance to wake keeps the static reference, and later ones leave it unchanged.
    /// </summary>
    public static SetupHandler instance;
    SetupState OnSliderUp;
    SetupState OnSliderDown;
   private bool Setup1Up, Setup2Up;
    public GameObject SliderPartPlayer1, SliderPartPlayer2;
    [SerializeField]
    float TransitionTime;
    [SerializeField]
    float VelMultiplier;
    float TransTime;
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }

    }



    private void Start()
    {
        TransTime = TransitionTime;
    }


    public void UpSliderPart()
    {
        TransTime = TransitionTime;
        Setup1Up = true;

    }

    public void BottomSliderPart()
    {
        TransTime = TransitionTime;
        Setup2Up = true;
        
    }
    private void Update()
    {
        if (Setup1Up)
        {
            // The step compounds each frame. With TransitionTime 0.1 and VelMultiplier 1.5, the
            // steps run 0.15, then 0.225.
            TransTime *= VelMultiplier;
            SliderPartPlayer1.transform.position = Vector3.MoveTowards(SliderPartPlayer1.transform.position, OverlayHandlerNew.Instance.TopLocationOpen.position, TransTime);
            // Exact equality holds because MoveTowards returns the target itself once the target
            // is within one step.
            if(SliderPartPlayer1.transform.position == OverlayHandlerNew.Instance.TopLocationOpen.position){
                GameHandlerV2.Instance.Player1.DynamicBackgroundDuringSetup.SetActive(false);
                InputHandler.Instance.OnClickedSwitchBegin.Invoke(); 
                Setup1Up = false;

            }
             
        }
        if (Setup2Up)
        { 
            TransTime *= VelMultiplier;
            SliderPartPlayer2.transform.position = Vector3.MoveTowards(SliderPartPlayer2.transform.position, OverlayHandlerNew.Instance.BottomLocationOpen.position, TransTime);
            if (SliderPartPlayer2.transform.position == OverlayHandlerNew.Instance.BottomLocationOpen.position) { 
                GameHandlerV2.Instance.Player2.DynamicBackgroundDuringSetup.SetActive(false);
                InputHandler.Instance.OnClickedSwitchBegin.Invoke(); 
                Setup2Up = false;

            }
        }
    }
}

/*
 * Alternates two promotional panels between an on-screen point and an off-screen point, pausing on
 * each for a delay. Each frame Update calls whichever delegate ActiveShowing holds. That delegate
 * moves the hidden panel out and, once it is fully off screen, moves the shown panel in. When both
 * panels rest on their points, OnTransitionDone starts a timer, and when that timer ends
 * ActiveShowing points to the other panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpsellSwitch : MonoBehaviour
{
    [SerializeField] private Transform UpsellSP;
    [SerializeField] private Transform UpsellMP;
    [SerializeField] private Transform ScreenPosition;
    [SerializeField] private Transform OffScreenPosition;

    [SerializeField] private float TransitionTime = 1.0f;
    [SerializeField] private float DelayTime = 2.0f;

    public string SPLinkAndroid;
    public string SPLinkIOS;
    public string MPLinkAndroid;
    public string MPLinkIOS;

    public static UpsellSwitch instance;

    private SwitchSellUp ActiveShowing;

    private SwitchSellUp ShowSP;
    private SwitchSellUp ShowMP;
    private SwitchSellUp TransitionDone;

    private delegate void SwitchSellUp();

    void Awake()
    {
        // Only the first component becomes instance, but any later one still runs its own
        // animation.
        if (instance == null)
        {
            instance = this;
        }

        // Starts with the single-player panel on screen and the other off screen, in line with
        // Start choosing ShowSP.
        UpsellSP.position = ScreenPosition.position;
        UpsellMP.position = OffScreenPosition.position;

        //Initializing the delegate functions with the correct function
        ShowSP = new SwitchSellUp(ShowSinglePlayer);
        ShowMP = new SwitchSellUp(ShowMultiPlayer);
        TransitionDone = new SwitchSellUp(OnTransitionDone);
    }

    // Start is called before the first frame update
    void Start()
    {
        ActiveShowing = ShowSP;
    }

    IEnumerator TimerSP(float time)
    {
        yield return new WaitForSeconds(time);

        ActiveShowing = ShowMP;
    }
    
    IEnumerator TimerMP(float time)
    {
        yield return new WaitForSeconds(time);

        ActiveShowing = ShowSP;
    }

    private void ShowSinglePlayer()
    {
        HandleAnimation(ref UpsellSP, ref UpsellMP);
    }

    private void ShowMultiPlayer()
    {
        HandleAnimation(ref UpsellMP, ref UpsellSP);
    }

    // Update is called once per frame
    void Update()
    {
        ActiveShowing();
    }

    private void OnTransitionDone()
    {
        // Compares the methods behind the delegates to tell which panel is currently showing.
        if (ActiveShowing.Method.Equals(ShowSP.Method))
        {
            StartCoroutine(TimerSP(DelayTime));
        }
        else if (ActiveShowing.Method.Equals(ShowMP.Method))
        {
            StartCoroutine(TimerMP(DelayTime));
        }
    }

    private void HandleAnimation(ref Transform Showing, ref Transform NOTShowing)
    {
        // The incoming panel waits until the outgoing one sits exactly at the off-screen point, so
        // the two never move in at once. MoveTowards lands exactly on its target, so this equality
        // test can succeed.
        if (NOTShowing.position == OffScreenPosition.position)
        {
            // TransitionTime works here as a speed in world units per second. For example, 1.0 at
            // 60 frames per second moves about 0.017 units per frame.
            Showing.position = Vector3.MoveTowards(Showing.position, ScreenPosition.position, TransitionTime * Time.deltaTime);
        }

        NOTShowing.position = Vector3.MoveTowards(NOTShowing.position, OffScreenPosition.position, TransitionTime * Time.deltaTime);

        //The animations are finished
        if (Showing.position == ScreenPosition.position && NOTShowing.position == OffScreenPosition.position)
        {
            TransitionDone();
        }
    }
}

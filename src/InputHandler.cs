/*
 * Turns a left mouse click into one game event by raycasting the UI at the pointer and dispatching
 * on the tag of the first matching hit. Other code subscribes to the delegates and uses
 * SetBlockInput to turn event kinds on or off. Clicks are ignored while the AI is taking its turn
 * in a PvE game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputHandler : MonoBehaviour
{
    /// <summary>
    /// Points to the last InputHandler that ran Awake.
    /// </summary>
    public static InputHandler Instance;

    public delegate void Clicked(GameObject GO);
    public Clicked OnClickedSwitchComplete;
    public Clicked OnClickedCard;
    public Clicked OnClickedLastAttack;

    public delegate void ClickedSwitch();
    public ClickedSwitch OnClickedSwitchBegin;

    public bool BlockInput = false;
    public bool BlockInputCard = false;
    public bool BlockInputSwitchBegin = false;
    public bool BlockInputSwitchComplete = false;
    public bool BlockLastAttack = false;

    private void Awake()
    {
        if (Instance == null) // singleton
        {
            Instance = this;
        }
        else if (Instance != this) // make sure there is no duplicate
        {

            // Destroys the older component and not its GameObject, so the newest handler becomes
            // Instance.
            DestroyImmediate(Instance);
            Instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (GameHandlerV2.Instance.TypeGame != TypeOfGame.PvE || GameHandlerV2.Instance.CurrentTurn != TurnState.AI)
        {

            if (Input.GetMouseButtonDown(0))
            {

                PointerEventData pointer = new PointerEventData(EventSystem.current);
                pointer.position = Input.mousePosition;
                List<RaycastResult> results = new List<RaycastResult>();
                // EventSystem returns the hits sorted front to back, so the frontmost match wins.
                EventSystem.current.RaycastAll(pointer, results);

                if(results.Count > 0)
                {
                for(int i = 0; i < results.Count; i++)
                {
                        // While BlockInput is true, every hit is skipped and nothing fires.
                        if (!BlockInput)
                        {
                            // Invoking a delegate with no subscribers throws here, so
                            // OnClickedSwitchComplete, OnClickedSwitchBegin and OnClickedCard must be
                            // set before clicks arrive.
                            if (results[i].gameObject.transform.tag == "SwitchTurnTransparent" && !BlockInputSwitchComplete)
                            {
                                OnClickedSwitchComplete(results[i].gameObject);
                                return;
                            }else if(results[i].gameObject.transform.tag == "SwitchTurnBlack" && !BlockInputSwitchBegin)
                            {
                                OnClickedSwitchBegin();
                                return;
                            }else if(results[i].gameObject.transform.tag == "Card" && !BlockInputCard)
                            {
                                OnClickedCard(results[i].gameObject);
                                return;
                            }else if(results[i].gameObject.transform.tag == "ShowLastAttacks" && !BlockLastAttack)
                            {
                                OnClickedLastAttack?.Invoke(results[i].gameObject);
                                return;
                            }else if(results[i].gameObject.GetComponent<Button>() != null)
                            {
                        

                                return;
                            }
                        }

                    }
                }

            }
        }
    }

    /// <summary>
    /// Every flag is overwritten, and omitted arguments reset to false, which unblocks them. For
    /// example, SetBlockInput(false, true) blocks only card clicks and re-enables the switch and
    /// last-attack clicks.
    /// </summary>
    public void SetBlockInput(bool all, bool card = false, bool toBlack = false, bool toTransparent = false, bool lastAttack = false)
    {
        BlockInput = all;
        BlockInputCard = card;
        BlockInputSwitchBegin = toBlack;
        BlockInputSwitchComplete = toTransparent;
        BlockLastAttack = lastAttack;
    }

}

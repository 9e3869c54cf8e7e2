/*
 * Shows the GameObjects listed for the side whose turn it is and hides the other side's list,
 * following the turn kept by GameHandlerV2. A static Instance, set in Awake, lets other scripts
 * call SwitchActionTekst or DisableAllItems.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionTekstHandler : MonoBehaviour
{

    [SerializeField] private List<GameObject> Player1Items;
    [SerializeField] private List<GameObject> Player2Items;
    private TurnState CurrentActive;
    public static ActionTekstHandler Instance;


    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CurrentActive = GameHandlerV2.Instance.CurrentTurn;
    }

    public void SwitchActionTekst()
    {
        // Resyncing first makes the shown side always match the current turn. With the turn on
        // Player, a call shows Player1 items and leaves AI here. A second call in the same turn
        // resyncs to Player and shows Player1 again, and any turn other than Player goes to the
        // else branch.
        if (CurrentActive != GameHandlerV2.Instance.CurrentTurn)
        {
            CurrentActive = GameHandlerV2.Instance.CurrentTurn;
        }

        if (CurrentActive == TurnState.Player)
        {

            disablePlayer2Items();
            enablePlayer1Items();
            CurrentActive = TurnState.AI;
        }
        else
        {

            disablePlayer1Items();
            enablePlayer2Items();
            CurrentActive = TurnState.Player;
        }
    }

    public void DisableAllItems()
    {
        disablePlayer1Items();
        disablePlayer2Items();
    }

    private void disablePlayer1Items()
    {
        foreach (GameObject gam in Player1Items)
        {
            gam.SetActive(false);
        }
    }

    private void disablePlayer2Items()
    {
        foreach (GameObject gam in Player2Items)
        {
            gam.SetActive(false);
        }
    }

    private void enablePlayer1Items()
    {
        foreach (GameObject gam in Player1Items)
        {
            gam.SetActive(true);
        }

    }

    private void enablePlayer2Items()
    {
        foreach (GameObject gam in Player2Items)
        {
            gam.SetActive(true);
        }

    }



}

/*
 * Toggles the pause panel and blocks input while it is open. It also sets BattleResultHandler's
 * isPlayer1Turn and isPlayer2Turn from this menu's owner, and those shared flags then choose the
 * panel's rotation. ClosePauseScreen always hides the panel and makes the same input call that the
 * toggle makes when it hides the panel.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject PauseScreenPanel;

    [SerializeField]
    private TurnState owner;

    public void RevealPauseScreen()
    {
        if (AudioHandler.instance != null)
        {
            AudioHandler.instance.ButtonSound.Play();
        }

        if (!PauseScreenPanel.activeInHierarchy)
        {
            InputHandler.Instance.SetBlockInput(true,false,false,false,false);
            PauseScreenPanel.SetActive(true);

        }
        else
        {
            InputHandler.Instance.SetBlockInput(false,false,true,true,false);
            PauseScreenPanel.SetActive(false);

        }

        if (owner == TurnState.Player)
        {
            BattleResultHandler.Instance.isPlayer1Turn = true;
            BattleResultHandler.Instance.isPlayer2Turn = false;

        }
        else
        {
            BattleResultHandler.Instance.isPlayer1Turn = false;
            BattleResultHandler.Instance.isPlayer2Turn = true;
        }



        if (BattleResultHandler.Instance.isPlayer1Turn)
        {
            PauseScreenPanel.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        }
        else if (BattleResultHandler.Instance.isPlayer2Turn)
        {
            // A 180 degree turn about z shows the panel upside down, for the second player's side.
            PauseScreenPanel.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
        }
    }

    public void ClosePauseScreen()
    {
        if (AudioHandler.instance != null)
        { 
        AudioHandler.instance.ButtonSound.Play();
    }

    InputHandler.Instance.SetBlockInput(false,false,true,true,false);
        PauseScreenPanel.SetActive(false);

    }
}

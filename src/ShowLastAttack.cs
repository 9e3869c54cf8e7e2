/*
 * Each call to RevealLastAttack shows or hides the last-attack panel, blocking input while the
 * panel is visible. It also records this button's owner in BattleResultHandler's shared turn
 * flags, which then set the panel's rotation. CloseLastAttack always hides the panel and makes the
 * same input call as the hiding branch.
 */
using UnityEngine;

public class ShowLastAttack : MonoBehaviour
{

    [SerializeField]
    private GameObject LastAttackPanel;

    [SerializeField]
    private TurnState owner;

     public void RevealLastAttack()
    {
        if (AudioHandler.instance != null)
        {
            AudioHandler.instance.ButtonSound.Play();
        }
        if (!LastAttackPanel.activeInHierarchy)
        {
            InputHandler.Instance.SetBlockInput(true, false, false, false, false);
            LastAttackPanel.SetActive(true);

        }
        else
        {
            InputHandler.Instance.SetBlockInput(false, false, true, true, false);
            LastAttackPanel.SetActive(false);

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
            LastAttackPanel.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        }
        else if (BattleResultHandler.Instance.isPlayer2Turn)
        {
            // The panel is turned 180 degrees about z when the second player opens it, so it shows
            // upside down for that side.
            LastAttackPanel.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
        }
    }

    public void CloseLastAttack()
    {

        if (AudioHandler.instance != null)
        {
            AudioHandler.instance.ButtonSound.Play();
        }
        InputHandler.Instance.SetBlockInput(false, false, true, true, false);
        LastAttackPanel.SetActive(false);

    }
}

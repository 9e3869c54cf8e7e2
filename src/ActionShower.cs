/*
 * Shows the sprite for the chosen action. SetAction stores the action in CurrentAction, switches
 * on exactly one of three sprite objects and switches off the other two.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionShower : MonoBehaviour
{
    public ActionsPerformed CurrentAction;

    /// <summary>
    /// Order matters: index 0 is the Attack sprite, 1 is Look and 2 is Retreated. The list needs at
    /// least three entries.
    /// </summary>
    [SerializeField] private List<GameObject> AllActionSprites;

    public void SetAction(ActionsPerformed Action)
    {
        CurrentAction = Action;
        // Any other ActionsPerformed value still updates CurrentAction but leaves every sprite as
        // it was.
        switch (Action)
        {
            case ActionsPerformed.Attack:
                AllActionSprites[0].SetActive(true);
                AllActionSprites[1].SetActive(false);
                AllActionSprites[2].SetActive(false);
                break;
            case ActionsPerformed.Look:
                AllActionSprites[0].SetActive(false);
                AllActionSprites[1].SetActive(true);
                AllActionSprites[2].SetActive(false);
                break;
            case ActionsPerformed.Retreated:
                AllActionSprites[0].SetActive(false);
                AllActionSprites[1].SetActive(false);
                AllActionSprites[2].SetActive(true);
                break;
        }
    }
}

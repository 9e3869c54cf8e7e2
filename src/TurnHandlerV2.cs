/*
 * Switches whose turn it is by writing TurnState.Player or TurnState.AI into GameHandlerV2's
 * shared CurrentTurn. Each coroutine only waits TimeBetweenSwitchingPlayers seconds and then ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TurnHandlerV2 : MonoBehaviour
{
    public delegate void TurnChange(TurnState player);
    public TurnChange OnTurnChanged;
    public Text ShowPlayer;

    /// <summary>
    /// Delay in seconds that both coroutines wait.
    /// </summary>
    [SerializeField] private float TimeBetweenSwitchingPlayers;

    public void Awake()
    {
    }

    public void SetPlayerToPlayer()
    {
        GameHandlerV2.Instance.CurrentTurn = TurnState.Player;
    }

    private IEnumerator ActiveUserIsPlayer()
    {
        yield return new WaitForSeconds(TimeBetweenSwitchingPlayers);
    }

    public void SetPlayerToAI()
    {
        GameHandlerV2.Instance.CurrentTurn = TurnState.AI;
    }

    private IEnumerator ActiveUserIsAI()
    {
        yield return new WaitForSeconds(TimeBetweenSwitchingPlayers);
    }
}

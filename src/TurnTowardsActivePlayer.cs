using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flips this object half a turn while the AI has the turn so it faces the active side.
/// </summary>
public class TurnTowardsActivePlayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Any other turn value leaves the rotation as it was.
        if (GameHandlerV2.Instance.CurrentTurn == TurnState.Player)
        {
            transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
        }
        else if(GameHandlerV2.Instance.CurrentTurn == TurnState.AI)
        {
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
        }
    }
}

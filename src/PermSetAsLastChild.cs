/*
 * Moves this object to the last sibling slot every frame, keeping it drawn over its UI siblings.
 */
using UnityEngine;

public class PermSetAsLastChild : MonoBehaviour
{
    void LateUpdate()
    {
        transform.SetAsLastSibling();
    }
}

using UnityEngine;

/// <summary>
/// This script can be used to swap object's child with a specific one out with every button call
/// </summary>
public class SwapObjects : MonoBehaviour
{
    public GameObject ToSwapWith;

    public float StepLength;

    public bool debug;

    /// <summary>
    /// Reparents this object under ToSwapWith and queues it for an animated move lasting
    /// StepLength.
    /// </summary>
    public void ObjectTotransition()
    {
        if(ToSwapWith == null)
        {
            // Execution continues after Destroy, so a null ToSwapWith still throws on the next
            // access.
            Destroy(transform.parent);
        }

        TransitionableObject temp = new TransitionableObject();

        temp.GObject = gameObject;
        temp.target = ToSwapWith.transform;
        temp.time = StepLength;

        temp.GObject.transform.SetParent(temp.target);
        ObjectTransitionList.Instance.AddCardToTransition(temp);
    }

    /// <summary>
    /// Toggling debug in the Inspector triggers one swap, then clears itself.
    /// </summary>
    private void Update()
    {
        if (debug)
        {
            ObjectTotransition();
            debug = false;
        }
    }
}

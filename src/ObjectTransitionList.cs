using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves each object handed on, already parented under its target, to the target's origin over the
/// entry's time, frame by frame; an entry leaves the list once the object has arrived.
/// </summary>
public class ObjectTransitionList : MonoBehaviour
{
    public static ObjectTransitionList Instance;

    private class Transition
    {
        public TransitionableObject Item;
        public Vector3 StartPosition;
        public float Elapsed;
    }

    private readonly List<Transition> Transitions = new List<Transition>();

    void Awake()
    {
        Instance = this;
    }

    public void AddCardToTransition(TransitionableObject item)
    {
        // A newer move of the same object replaces one still on its way.
        Transitions.RemoveAll(t => t.Item.GObject == item.GObject);
        if (item.time <= 0)
        {
            item.GObject.transform.localPosition = Vector3.zero;
            return;
        }
        Transitions.Add(new Transition { Item = item, StartPosition = item.GObject.transform.localPosition });
    }

    void Update()
    {
        for (int i = Transitions.Count - 1; i >= 0; i--)
        {
            Transition t = Transitions[i];
            // An object destroyed or put somewhere else on the way is no longer moved.
            if (t.Item.GObject == null || t.Item.GObject.transform.parent != t.Item.target)
            {
                Transitions.RemoveAt(i);
                continue;
            }
            t.Elapsed += Time.deltaTime;
            t.Item.GObject.transform.localPosition = Vector3.Lerp(t.StartPosition, Vector3.zero, t.Elapsed / t.Item.time);
            if (t.Elapsed >= t.Item.time)
            {
                Transitions.RemoveAt(i);
            }
        }
    }
}

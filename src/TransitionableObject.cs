/*
 * Data for one object to move: the object, its target and a time.
 */
using UnityEngine;

[System.Serializable]
public class TransitionableObject
{
    public GameObject GObject;
    public Transform target;
    public float time;
}

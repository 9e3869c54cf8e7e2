/*
 * Keeps one debug object alive across scene loads, destroys later copies in Start through the
 * static created flag, and shows or hides itself from showDebugObjects.
 */
using UnityEngine;

public class DebugManager : MonoBehaviour
{
    public bool showDebugObjects;
    public static bool created;

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        CheckDebugMode();
    }

    void Start()
    {
        if (created)
        {
            Destroy(this.gameObject);
        }
        else
        {
            created = true;
        }

        CheckDebugMode();
    }

    private void CheckDebugMode()
    {
        this.gameObject.SetActive(showDebugObjects);
    }
}

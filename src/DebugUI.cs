/*
 * Button handlers that play the click sound and open or close the debug canvas; GameSetup reads
 * the seed from SeedInput.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DebugUI : MonoBehaviour
{
    public GameObject DebugCanvas;

    public InputField SeedInput;

    private string sceneName;

    public void CloseDebug()
    {
        AudioHandler.instance.ButtonSound.Play();
        DebugCanvas.SetActive(false);
    }

    public void OpenDebug()
    {
        AudioHandler.instance.ButtonSound.Play();
        DebugCanvas.SetActive(true);
    }

}

/*
 * Button callbacks for the game scene. Each plays the shared button sound when an AudioHandler
 * exists, then does one of these: opens the PvP screen, advances a player's setup step, reloads or
 * changes scene, or shows or hides a screen. The two setup handlers share the isClickable flag.
 * After either one runs, neither acts again until isClickable is set back to true, as ToMainMenu
 * does.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonHandlerGame : MonoBehaviour
{
    public PlayerV2 startingHand;
    public bool isClickable = true;

    [SerializeField] GameObject _confirmationScreen;
    [SerializeField] GameObject _assosiatedScreen;

    public void SwitchOnPvP()
    {
        if (AudioHandler.instance != null) { AudioHandler.instance.ButtonSound.Play(); }

        OverlayHandlerNew.Instance.HidePvPOverlay();
        OverlayHandlerNew.Instance.UpScreenPvP();
    }


    public void SwitchSetupPlayer1()
    {
        if (isClickable == true)
        {
            InputHandler.Instance.SetBlockInput(true, false, false, false, false);
            if (AudioHandler.instance != null) { AudioHandler.instance.ButtonSound.Play(); }
            SetupHandler.instance.UpSliderPart();
            GameHandlerV2.Instance.RemoveEmptyPositionsFromPlayer1Hand();

            isClickable = false;
        }     
    }

    public void SwitchSetupPlayer2()
    {
        if (isClickable == true)
        {
            InputHandler.Instance.SetBlockInput(true, false, false, false, false);
            if (AudioHandler.instance != null) { AudioHandler.instance.ButtonSound.Play(); }
            SetupHandler.instance.BottomSliderPart();
            GameHandlerV2.Instance.RemoveEmptyPositionsFromPlayer2Hand();

            isClickable = false;

        }
    }


    public void ResetLevel()
    {
        if (AudioHandler.instance != null) { AudioHandler.instance.ButtonSound.Play(); }
        // Calls UpdateSeedInput on the object named GameSetup before the reload, because
        // LoadSceneMode.Single replaces every object in the current scene.
        GameObject.Find("GameSetup").GetComponent<GameSetup>().UpdateSeedInput();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name, LoadSceneMode.Single);
    }

    public void ToMainMenu(string name)
    {
        // Re-arms the setup buttons before the scene named by the caller is loaded.
        isClickable = true;
        if (AudioHandler.instance != null) { AudioHandler.instance.ButtonSound.Play(); }
        SceneManager.LoadScene(name,LoadSceneMode.Single);
    }

    
    public void ToMainMenuconfirmNeeded()
    {
        // Does nothing, not even the sound, when no confirmation screen is assigned.
        if (_confirmationScreen != null)
        {
            if (AudioHandler.instance != null) { AudioHandler.instance.ButtonSound.Play(); }
            _confirmationScreen.SetActive(true);
        }
    }

    public void CloseScreen()
    {
        // Skipped silently, without sound, when no screen is assigned.
        if (_assosiatedScreen != null)
        {
            if (AudioHandler.instance != null) { AudioHandler.instance.ButtonSound.Play(); }
            _assosiatedScreen.SetActive(false);
        }
    }
}

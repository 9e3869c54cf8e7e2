/*
 * Handles menu button actions. Every public method first plays the shared button sound from
 * AudioHandler, then loads a scene, saves a setting, quits the application or opens a store link.
 */
using UnityEngine;

public class ButtonHandler : MonoBehaviour {

	public void ToNextLevel(string SceneName)
    {
        AudioHandler.instance.ButtonSound.Play();
        // Any scene name containing "Game", matched case-sensitively, clears StartGameSound before
        // the scene loads.
        if(SceneName.Contains("Game"))
        {
            AudioHandler.instance.StartGameSound = false;
        }
        Application.LoadLevel(SceneName);
    }

    public void SetDifficulty(int Level)
    {
        AudioHandler.instance.ButtonSound.Play();
        // Level is cast directly to AIDifficulty, so the integer set on the button must match an
        // enum value.
        DifficultyHandler.Instance.Difficulty = (AIDifficulty)Level;
        DifficultyHandler.Instance.SaveDifficulty();
    }

    public void SetMultiAttackAmount(bool Multiple)
    {
        AudioHandler.instance.ButtonSound.Play();
        // The setting is saved right after it is changed.
        SettingsHandler.Instance.DoMultipleAttacks = Multiple;
        SettingsHandler.Instance.SaveSettings();
    }

    public void CloseApplication()
    {
        AudioHandler.instance.ButtonSound.Play();
        Application.Quit();
    }

    public void UpSell(string Product)
    {
        AudioHandler.instance.ButtonSound.Play();
        // ToUpper makes the match case-insensitive, and any other product string only plays the
        // sound.
        if(Product.ToUpper() == "MULTIPLAYER")
        {
            Application.OpenURL(UpsellSwitch.instance.MPLinkAndroid);
        }
        else if(Product.ToUpper() == "SINGLEPLAYER")
        {
            Application.OpenURL(UpsellSwitch.instance.SPLinkAndroid);
        }
    }
}

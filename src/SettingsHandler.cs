/*
 * Holds the choice between single and multiple attacks, saves it as JSON in the persistent data
 * folder and reflects it on the main menu's two attack buttons. Awake loads the stored value and
 * takes the button references from TemporaryButtonData. Update fetches them again whenever either
 * is missing and, in the main menu scene, disables the button for the mode already chosen.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Networking;

public class SettingsHandler : MonoBehaviour
{
    public static SettingsHandler Instance;
    
    public bool DoMultipleAttacks = false;

    [SerializeField] private GameObject MainMenuSingleAttack;
    [SerializeField] private GameObject MainMenuMultiAttack;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        LoadSettings();
        // Calling Start here fills the button references during Awake, before the first Update;
        // Unity still calls Start itself later.
        Start();
    }
    private void Start()
    {
        MainMenuMultiAttack = TemporaryButtonData.Instance.MainMenuMultiAttack;
        MainMenuSingleAttack = TemporaryButtonData.Instance.MainMenuSingleAttack;
    }

    void Update()
    {
        // Destroyed UI objects compare equal to null in Unity, so this fetches fresh buttons from
        // TemporaryButtonData, for example after the main menu scene loads again.
        if (MainMenuMultiAttack == null || MainMenuSingleAttack == null)
        {
            Start();
        }
        if (Application.loadedLevelName.Contains("MainMenu"))
        {
            // When DoMultipleAttacks is true the multi button is disabled and the single button
            // stays clickable, so the active mode's button can't be chosen again.
            if (DoMultipleAttacks)
            {
                MainMenuSingleAttack.GetComponent<UnityEngine.UI.Button>().interactable = true;
                MainMenuMultiAttack.GetComponent<UnityEngine.UI.Button>().interactable = false;
            }
            else if (!DoMultipleAttacks)
            {
                MainMenuSingleAttack.GetComponent<UnityEngine.UI.Button>().interactable = false;
                MainMenuMultiAttack.GetComponent<UnityEngine.UI.Button>().interactable = true;
            }
        }
    }

    public void SaveSettings()
    {
        SettingsData data = new SettingsData();
        data.DoMultipleAttacks = DoMultipleAttacks;

        File.WriteAllText(Application.persistentDataPath + "/SettingsStrategoBattleCard.dat", JsonUtility.ToJson(data));
    }

    private void LoadSettings()
    {
        if (File.Exists(Application.persistentDataPath + "/SettingsStrategoBattleCard.dat"))
        {
            SettingsData data = null;
            try
            {
                data = JsonUtility.FromJson<SettingsData>(File.ReadAllText(Application.persistentDataPath + "/SettingsStrategoBattleCard.dat"));
            }
            catch (ArgumentException)
            {
            }

            if (data != null)
            {
                DoMultipleAttacks = data.DoMultipleAttacks;
            }
        }
    }
}

[System.Serializable]
class SettingsData
{
    public bool DoMultipleAttacks;
}

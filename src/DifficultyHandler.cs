/*
 * Keeps the chosen AI difficulty in one instance that survives scene loads, stores it as plain
 * integer text in a file under the persistent data path, and reflects it on two main menu buttons.
 * Awake sets up the shared instance, reads the saved value and copies the button references.
 * Update copies the references again whenever they are gone and, in a main menu scene, disables
 * the button of the active difficulty. A changed Difficulty is written to the file only when
 * SaveDifficulty is called.
 */
using UnityEngine.UI;
using UnityEngine;
using System.IO;
using System;

public class DifficultyHandler : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later copies leave it unchanged and destroy their own
    /// object.
    /// </summary>
    public static DifficultyHandler Instance;

    public GameObject MainMenuDumbDifficulty;
    public GameObject MainMenuHumanDifficulty;

    /// <summary>
    /// Fixed at 2 and exposed only through the read-only property below; nothing in this class
    /// changes it.
    /// </summary>
    private int _AIDifficultyLength = 2;
    public int AIDifficultyLength
    {
        get
        {
            return _AIDifficultyLength;
        }
    }

    /// <summary>
    /// Serialized, so the inspector value is the starting difficulty until LoadDifficulty finds a
    /// file holding a parsable integer.
    /// </summary>
    [SerializeField]
    private AIDifficulty ActiveDifficulty;
    public AIDifficulty Difficulty
    {
        get
        {
            return ActiveDifficulty;
        }
        set
        {
            ActiveDifficulty = value;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the load and Start calls below still
            // run on it.
            Destroy(gameObject);
        }
        LoadDifficulty();
        // Called directly so the button references are copied during Awake; Unity still calls
        // Start itself before the first Update.
        Start();
    }
    private void Start()
    {
        MainMenuDumbDifficulty = TemporaryButtonData.Instance.MainMenuDumbDifficulty;
        MainMenuHumanDifficulty = TemporaryButtonData.Instance.MainMenuHumanDifficulty;
    }
    private void Update()
    {
        // Destroyed Unity objects compare equal to null, so once a scene load replaces the menu
        // buttons the references are copied again from TemporaryButtonData.
        if(MainMenuDumbDifficulty == null || MainMenuHumanDifficulty == null)
        {
            Start();
        }
        // Only the Dumb and Normal values change the buttons; any other difficulty leaves their
        // interactable state as it was.
        if(Application.loadedLevelName.Contains("MainMenu"))
        {
            if(ActiveDifficulty == AIDifficulty.Dumb)
            {
                // The button for the active difficulty is disabled and the other is enabled, so a
                // click chooses the other one.
                MainMenuHumanDifficulty.GetComponent<Button>().interactable = true;
                MainMenuDumbDifficulty.GetComponent<Button>().interactable = false;
            }
            else if (ActiveDifficulty == AIDifficulty.Normal)
            {
                MainMenuHumanDifficulty.GetComponent<Button>().interactable = false;
                MainMenuDumbDifficulty.GetComponent<Button>().interactable = true;
            }
        }
    }


    #region Saving and loading difficulty.
    public void SaveDifficulty()
    {
        // File.Create truncates any existing file; disposing the StreamWriter at the end of the
        // using block also closes this stream.
        FileStream file = File.Create(Application.persistentDataPath + "/" + "DifficultyStrategoBattleCard" + ".dat");
        DifficultyData difficulty = new DifficultyData();
        difficulty.difficulty = (int)ActiveDifficulty;

        using (StreamWriter writer = new StreamWriter(file))
        {
            writer.Write(difficulty.difficulty.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
    private void LoadDifficulty()
    {
        if (File.Exists(Application.persistentDataPath + "/" + "DifficultyStrategoBattleCard" + ".dat"))
        {
            FileStream file = File.Open(Application.persistentDataPath + "/" + "DifficultyStrategoBattleCard" + ".dat", FileMode.Open);
            string text;
            using (StreamReader reader = new StreamReader(file))
            {
                text = reader.ReadToEnd();
            }
            DifficultyData difficulty = new DifficultyData();
            // Text that does not parse leaves the current difficulty unchanged; any integer that
            // does parse is cast to the enum as it is, so "1" becomes the member whose value is 1.
            if (int.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out difficulty.difficulty))
            {
                ActiveDifficulty = (AIDifficulty)difficulty.difficulty;
            }
        }
    }
    #endregion
}


/// <summary>
/// Only the int field is used; the file holds it as plain text, not in a serialized form.
/// </summary>
[Serializable]
class DifficultyData
{
    public int difficulty;
}

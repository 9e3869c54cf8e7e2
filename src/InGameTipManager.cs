/*
 * Keeps seven seen-tip flags in one instance that survives scene loads, and stores them as JSON in
 * the application's persistent data folder. Awake reads the flags back from that file.
 * SaveInGameTip writes all seven whenever InGameTipHandler closes a tip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;

public class InGameTipManager : MonoBehaviour
{
    public static InGameTipManager instance;

    public bool SetupHint = false;
    public bool FrontlineHint = false;
    public bool HandHint = false;
    public bool SetupDoneHint = false;
    public bool ScoutHint = false;
    public bool FlagHint = false;
    public bool SpyHint = false;

    private void Awake()
    {
        if (instance == null)
        {
            // Keeps the first manager alive across scene changes, so later scenes read the same
            // flags through instance.
            DontDestroyOnLoad(this);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }

        LoadInGameTip();
    }

    public void SaveInGameTip()
    {
        InGameTipData data = new InGameTipData();
        data.SetupHint = SetupHint;
        data.FrontlineHint = FrontlineHint;
        data.HandHint = HandHint;
        data.SetupDoneHint = SetupDoneHint;
        data.ScoutHint = ScoutHint;
        data.FlagHint = FlagHint;
        data.SpyHint = SpyHint;

        File.WriteAllText(Application.persistentDataPath + "/InGameTipStrategoBattleCard.dat", JsonUtility.ToJson(data));
    }

    /// <summary>
    /// With no file, every flag stays at its default of false, so every tip counts as unseen.
    /// </summary>
    private void LoadInGameTip()
    {
        if (File.Exists(Application.persistentDataPath + "/InGameTipStrategoBattleCard.dat"))
        {
            InGameTipData data = null;
            // Malformed JSON makes JsonUtility throw ArgumentException. It is caught, so data
            // stays null and the current flags are kept.
            try
            {
                data = JsonUtility.FromJson<InGameTipData>(File.ReadAllText(Application.persistentDataPath + "/InGameTipStrategoBattleCard.dat"));
            }
            catch (ArgumentException)
            {
            }

            if (data != null)
            {
                SetupHint = data.SetupHint;
                FrontlineHint = data.FrontlineHint;
                HandHint = data.HandHint;
                SetupDoneHint = data.SetupDoneHint;
                ScoutHint = data.ScoutHint;
                FlagHint = data.FlagHint;
                SpyHint = data.SpyHint;
            }
        }
    }
}

/// <summary>
/// The field names become the JSON keys, so renaming one leaves its saved value unread and that
/// field loads as false.
/// </summary>
[System.Serializable]
class InGameTipData
{
    public bool SetupHint;
    public bool FrontlineHint;
    public bool HandHint;
    public bool SetupDoneHint;
    public bool ScoutHint;
    public bool FlagHint;
    public bool SpyHint;
}

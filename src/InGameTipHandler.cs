/*
 * Shows and hides the in-game tip panels set in the Inspector and records which tips the player
 * has dismissed. A Show method only turns a panel on and does not check InGameTipManager, so the
 * caller decides whether the tip was already seen. Each Close method hides its panel, sets the
 * matching flag on the InGameTipManager singleton and writes it to disk straight away. The scout,
 * flag and spy panels hold five variants under their second child; Show turns one of them on and
 * Close turns all five off again.
 */
using UnityEngine;

public class InGameTipHandler : MonoBehaviour
{
    [SerializeField] private GameObject IGTSetup;
    [SerializeField] private GameObject IGTSetupDone;
    [SerializeField] private GameObject IGTFrontline;
    [SerializeField] private GameObject IGTHand;
    [SerializeField] private GameObject IGTScout;
    [SerializeField] private GameObject IGTFlag;
    [SerializeField] private GameObject IGTSpy;

    public void ShowIGTSetup()
    {
        IGTSetup.SetActive(true);
    }

    public void ShowIGTSetupDone()
    {
        IGTSetupDone.SetActive(true);
    }

    public void ShowIGTFrontline()
    {
        IGTFrontline.SetActive(true);
    }

    public void ShowIGTHand()
    {
        IGTHand.SetActive(true);
    }

    /// <summary>
    /// Turns on one of the five scout variants under GetChild(1) of the panel. For example,
    /// scoutIndex 2 turns on the third child of that container. The index must be 0 to 4, and the
    /// panel needs at least two children.
    /// </summary>
    public void ShowIGTScout(int scoutIndex)
    {
        IGTScout.SetActive(true);
        if (scoutIndex < 0 || scoutIndex > 4)
        {
            Debug.LogError("Invalid scout index, please contact the developer to solve this issue");
        }
        Debug.Log(scoutIndex);
        Debug.Log(IGTScout.transform.childCount);
        Debug.Log(IGTScout.transform.GetChild(1));
        Debug.Log(IGTScout.transform.GetChild(1).GetChild(scoutIndex));
        IGTScout.transform.GetChild(1).GetChild(scoutIndex).gameObject.SetActive(true);
    }

    /// <summary>
    /// Uses the same layout as the scout tip: flagIndex picks which of the five children under the
    /// panel's second child becomes visible.
    /// </summary>
    public void ShowIGTFlag(int flagIndex)
    {
        IGTFlag.SetActive(true);
        if (flagIndex < 0 || flagIndex > 4)
        {
            Debug.LogError("Invalid flag index, please contact the developer to solve this issue");
        }
        IGTFlag.transform.GetChild(1).GetChild(flagIndex).gameObject.SetActive(true);
    }

    public void ShowIGTSpy(int spyIndex)
    {
        IGTSpy.SetActive(true);
        if (spyIndex < 0 || spyIndex > 4)
        {
            Debug.LogError("Invalid spy index, please contact the developer to solve this issue");
        }
        IGTSpy.transform.GetChild(1).GetChild(spyIndex).gameObject.SetActive(true);
    }

    public void CloseIGTSetup()
    {
        IGTSetup.SetActive(false);
        // Closing still hides the panel when no manager exists; only setting the flag and saving
        // are skipped.
        if (InGameTipManager.instance != null)
        {
            InGameTipManager.instance.SetupHint = true;
            InGameTipManager.instance.SaveInGameTip();
        }
    }

    public void CloseIGTSetupDone()
    {
        IGTSetupDone.SetActive(false);
        if (InGameTipManager.instance != null)
        {
            InGameTipManager.instance.SetupDoneHint = true;
            InGameTipManager.instance.SaveInGameTip();
        }
    }
    
    public void CloseIGTFrontline()
    {
        IGTFrontline.SetActive(false);
        if (InGameTipManager.instance != null)
        {
            InGameTipManager.instance.FrontlineHint = true;
            InGameTipManager.instance.SaveInGameTip();
        }
    }

    public void CloseIGTHand()
    {
        IGTHand.SetActive(false);
        if (InGameTipManager.instance != null)
        {
            InGameTipManager.instance.HandHint = true;
            InGameTipManager.instance.SaveInGameTip();
        }
    }

    public void CloseIGTScout()
    {
        IGTScout.SetActive(false);
        if (InGameTipManager.instance != null)
        {
            InGameTipManager.instance.ScoutHint = true;
            InGameTipManager.instance.SaveInGameTip();
        }
        // Turns off every variant so the next ShowIGTScout shows only the one it asks for, with
        // none left over from an earlier call.
        for (int i = 0; i < 5; i++)
        {
            IGTScout.transform.GetChild(1).GetChild(i).gameObject.SetActive(false);
        }
    }

    public void CloseIGTFlag()
    {
        IGTFlag.SetActive(false);
        if (InGameTipManager.instance != null)
        {
            InGameTipManager.instance.FlagHint = true;
            InGameTipManager.instance.SaveInGameTip();
        }
        for (int i = 0; i < 5; i++)
        {
            IGTFlag.transform.GetChild(1).GetChild(i).gameObject.SetActive(false);
        }
    }

    public void CloseIGTSpy()
    {
        IGTSpy.SetActive(false);
        if (InGameTipManager.instance != null)
        {
            InGameTipManager.instance.SpyHint = true;
            InGameTipManager.instance.SaveInGameTip();
        }
        for (int i = 0; i < 5; i++)
        {
            IGTSpy.transform.GetChild(1).GetChild(i).gameObject.SetActive(false);
        }
    }
}

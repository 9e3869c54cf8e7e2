/*
 * Picks the random seed for RNGenerator on a persistent object and destroys later copies in Start.
 * customSeed is static, so a typed seed survives scene loads, and -1 means no seed has been
 * chosen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameSetup : MonoBehaviour
{
    public bool isRandom;
    private int seed = 1000000;
    private static int customSeed = -1;
    public static bool created = false;
    public DebugUI InputObject;

    void Awake()
    {
        // Writes the stored seed into the field first, so on the first run UpdateSeedInput parses
        // -1 and picks a random seed.
        InputObject.SeedInput.text = customSeed + "";
        UpdateSeedInput();
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        if (created)
        {
            Destroy(this.gameObject);
            return;
        }

        created = true;
    }

    /// <summary>
    /// Random.Range with integer bounds excludes the upper bound, giving 0 to 9,999,999. int.Parse
    /// throws on text that is not a number. If 42 is typed after a random start, customSeed becomes
    /// 42, and later calls reparse only when the text changes.
    /// </summary>
    public void UpdateSeedInput()
    {
        if (isRandom)
        {
            seed = Random.Range(0, 10000000);
        }
        else if (customSeed == -1)
        {
            customSeed = int.Parse(InputObject.SeedInput.text);

            if (customSeed != -1)
            {
                Debug.Log("RNG seed has been set");
                seed = customSeed;
            }
            else
            {
                Debug.Log("RNG seed hasn't been set, will get a random value");
                seed = Random.Range(0, 10000000);
            }
        }
        else
        {
            if (InputObject.SeedInput.text != customSeed + "")
            {
                customSeed = int.Parse(InputObject.SeedInput.text);
            }
            seed = customSeed;
        }
        Debug.Log("Seed NO: " + seed);
        RNGenerator.SetSeed(seed);
    }
}

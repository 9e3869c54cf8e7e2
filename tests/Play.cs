using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the stand-in host through the example's scenes, from the main menu, as a user plays; each
/// test starts as a fresh program with its own saved-data folder.
/// </summary>
public abstract class Play
{
    private static bool registered;
    protected readonly StringWriter Output = new StringWriter();
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "cardbattle-tests", Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Data);
        Host.Output = Output;
        if (!registered)
        {
            Scenes.Register();
            registered = true;
        }
        Restart();
    }

    /// <summary>The program started again: only what it saved is left.</summary>
    protected static void Restart()
    {
        Host.Start("MainMenu");
        Wait(0.2f);
    }

    protected static void Wait(float seconds) => Host.Wait(seconds);

    protected static GameObject Shown(string name) => Host.Find(name) ?? throw new Xunit.Sdk.XunitException(name + " is not on screen\n" + Host.Screen());

    protected static bool Enabled(string button) => Shown(button).GetComponent<UnityEngine.UI.Button>().interactable;

    /// <summary>A click, then half a second for what it sets moving.</summary>
    protected static void Click(string name) => Click(Shown(name));

    protected static void Click(GameObject target)
    {
        Host.Click(target);
        Wait(0.5f);
    }

    protected static GameHandlerV2 Game => GameHandlerV2.Instance;

    protected static List<GameObject> Cards(List<GameObject> slots) => slots.Where(card => card != null).ToList();

    protected static CardV2 Card(GameObject card) => card.GetComponent<CardV2>();

    protected static T Find<T>() => (T)(object)UnityEngine.Object.FindObjectOfType(typeof(T));

    protected static List<Transform> Children(GameObject parent) => Enumerable.Range(0, parent.transform.childCount).Select(parent.transform.GetChild).ToList();

    /// <summary>Opens a game from the main menu with a known deal.</summary>
    protected static void Start(string play = "PlayPvE", int seed = 7, bool multipleAttacks = false, AIDifficulty difficulty = AIDifficulty.Dumb)
    {
        Click(difficulty == AIDifficulty.Dumb ? "Dumb" : "Normal");
        Click(multipleAttacks ? "MultipleAttacks" : "SingleAttack");
        Host.Click(Shown(play));
        RNGenerator.SetSeed(seed);
        Wait(1);
        if (play == "PlayPvP")
        {
            Click("PvPOverlay");
        }
    }

    /// <summary>Puts the first five hand cards of the side on the frontline and presses its done button.</summary>
    protected static void SetUp(PlayerV2 side)
    {
        foreach (GameObject card in Cards(side.Hand.GameObjects).Take(5))
        {
            Click(card);
        }
        Click((side == Game.Player1 ? CardSpecialBehaviour.Instance.doneButton1 : CardSpecialBehaviour.Instance.doneButton2).gameObject);
        Wait(1);
    }

    /// <summary>A special card offers its menu first: ATTACK there.</summary>
    protected static GameObject Attack(GameObject attacker, GameObject defender)
    {
        Click(attacker);
        if (CardSpecialBehaviour.Instance.ChoiceMenu.activeSelf)
        {
            Click(CardSpecialBehaviour.Instance.ChoiceMenu.GetComponent<ChoiceMenu>().Normal.gameObject);
        }
        Click(defender);
        Wait(2);
        return attacker;
    }
}

// The host's part: it builds the game's scenes in code, as the engine's scene files would, out of the
// game's own classes, with every serialized field set and every button wired to its script method.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scenes are built only when the host loads them by name. Register has to run before Host.Start
/// opens "MainMenu", as the host program does.
/// </summary>
public static class Scenes
{
    /// <summary>Registers the scenes with the stand-in host, under the names the scripts load.</summary>
    public static void Register()
    {
        // The assemblies that define GameHandlerV2 and GoogleAnalyticsV4 go into the host's script
        // list before any scene is registered or built.
        Host.ScriptAssemblies.Add(typeof(GameHandlerV2).Assembly);
        Host.ScriptAssemblies.Add(typeof(GoogleAnalyticsV4).Assembly);
        // Each scene is handed over as a delegate, so nothing is built here. Both game scenes
        // share one builder and differ only in the TypeOfGame passed in. The names must match the
        // strings that menu.ToNextLevel and toMenu.ToMainMenu pass.
        Host.Scene("MainMenu", MainMenu);
        Host.Scene("GamePvE", () => Game(TypeOfGame.PvE));
        Host.Scene("GamePvP", () => Game(TypeOfGame.PvP));
    }

    /// <summary>The QA log server's address: the QA_LOG_SERVER environment variable, else a port on this machine.</summary>
    public static string LogServer => Environment.GetEnvironmentVariable("QA_LOG_SERVER") ?? "http://127.0.0.1:8642/";

    // ---- building blocks ----

    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        // The RectTransform is added at creation, so any object made here can have its transform
        // cast to RectTransform, as Canvas does below.
        var go = new GameObject(name, typeof(RectTransform));
        // With worldPositionStays false, x and y are local coordinates in the parent's space. A
        // null parent puts the object at the scene root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // Objects made with active false start hidden. Their scripts or buttons show them later,
        // for example the result screen, which EndGame activates.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds an Image that shows a new Sprite made from the given name, at the given place under
    /// parent.
    /// </summary>
    private static GameObject Picture(string name, Transform parent, string sprite, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = Make(name, parent, x, y, active);
        go.AddComponent<Image>().sprite = new Sprite(sprite);
        return go;
    }

    private static Text Label(string name, Transform parent, string text, float x = 0, float y = 0)
    {
        // The Text sits on its own new object, so a label can be placed apart from whatever it
        // describes.
        Text label = Make(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The Image comes before the Button, and the caption becomes the button's first child, named
    /// "Label". ChoiceMenu's text lookup relies on that order through GetChild(0).
    /// </summary>
    private static Button Press(string name, Transform parent, string label, UnityAction onClick, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        Label("Label", go.transform, label);
        // Passing null leaves the button with no listener. The Done, End turn and choice buttons
        // pass null because their listeners are added elsewhere, for example in
        // GameHandlerV2.Start.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Each script gets its own object named after it, at the root unless a parent is given, so the
    /// scene tree shows one object per script.
    /// </summary>
    private static T Script<T>(string name, Transform parent = null) where T : Component => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Fields are named as strings, so each name must match the script's field letter for letter,
    /// including spellings such as "_assosiatedScreen" and "IGTSetupDone".
    /// </summary>
    private static void Set(object target, string field, object value) => Host.Set(target, field, value);

    /// <summary>
    /// Calls make once for each index from 0 to count-1, in order, and collects the results into a
    /// new list right away. A count of 0 gives an empty list.
    /// </summary>
    private static List<T> Repeat<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToList();

    private static AudioSource Sound(string name, Transform parent, float length)
    {
        // Each sound is its own child of the audio object, so every clip has a separate source
        // that can play alongside the others.
        AudioSource source = Make(name, parent).AddComponent<AudioSource>();
        source.length = length;
        return source;
    }

    /// <summary>What the engine's canvas scaler, with a 1080x1920 reference resolution, scales a canvas by on this display.</summary>
    private static float Fit => Mathf.Min(Display.main.systemWidth / 1080f, Display.main.systemHeight / 1920f);

    /// <summary>
    /// Builds a root scaler and a canvas under it. Fit is read once, so the scale and the size
    /// share one value. The size is the display divided by fit, which means the scaled canvas
    /// covers the display exactly. For a 2160x3840 display, fit = min(2, 2) = 2, the canvas is
    /// 1080x1920 and it is scaled by 2. For 1080x2400, fit = min(1, 1.25) = 1 and the canvas is
    /// 1080x2400.
    /// </summary>
    private static RectTransform Canvas(string name, bool gameplay)
    {
        float fit = Fit;
        GameObject scaler = Make("CanvasScaler");
        scaler.transform.localScale = fit * Vector3.one;
        GameObject canvas = Make(name, scaler.transform);
        var rect = (RectTransform)canvas.transform;
        rect.sizeDelta = new Vector2(Display.main.systemWidth / fit, Display.main.systemHeight / fit);
        // GameResize gets the canvas rect and whether it is the board canvas (true) or the menu
        // canvas (false).
        GameResize resize = canvas.AddComponent<GameResize>();
        resize.isGameplay = gameplay;
        resize.currentRect = rect;
        return rect;
    }

    private static void Basics()
    {
        // The camera sits at z -10, and every other object here is built at z 0. The MainCamera
        // tag is what lets Camera.main find it.
        GameObject camera = Make("Main Camera", null, 0, 0);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        // Without an EventSystem, no UI button in the scene would receive clicks.
        Make("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>
    /// The debug tools: the seed, reset level, show all cards and the QA log export. The main menu's
    /// copy is kept across loads (GameSetup and DebugManager keep it); a game scene's copy goes away at
    /// its start, as a duplicate.
    /// </summary>
    private static void DebugTools()
    {
        GameSetup setup = Script<GameSetup>("GameSetup");
        GameObject tools = Make("DebugUI", setup.transform);
        tools.transform.localScale = Fit * Vector3.one;
        DebugUI debug = tools.AddComponent<DebugUI>();
        ButtonHandlerGame level = tools.AddComponent<ButtonHandlerGame>();
        CardVisibility visibility = tools.AddComponent<CardVisibility>();
        QALogger logger = tools.AddComponent<QALogger>();
        Set(logger, "ServerUrl", LogServer);
        // The Debug button opens the panel through DebugUI.OpenDebug. The DebugManager on the same
        // button has showDebugObjects turned on.
        Press("DebugButton", tools.transform, "Debug", debug.OpenDebug, 470, 930).gameObject.AddComponent<DebugManager>().showDebugObjects = true;
        // The panel starts hidden. DebugUI receives it as DebugCanvas and shows it through
        // OpenDebug and CloseDebug.
        GameObject panel = Make("DebugCanvas", tools.transform, 0, 0, false);
        Picture("Background", panel.transform, "debug panel");
        Label("SeedLabel", panel.transform, "Seed (-1: random)", 0, 300);
        // The seed box gets its Image now. Its InputField is added last, when it is handed to
        // DebugUI.SeedInput.
        GameObject seed = Make("SeedInput", panel.transform, 0, 200);
        seed.AddComponent<Image>();
        Press("ResetLevel", panel.transform, "Reset level", level.ResetLevel, 0, 50);
        Press("ShowAllCards", panel.transform, "Show all cards", visibility.MakeAllCardsWasAttacked, 0, -100);
        Press("ExportLog", panel.transform, "Export QA log", logger.ExportLog, 0, -250);
        Press("CloseDebug", panel.transform, "Close", debug.CloseDebug, 0, -400);
        // GameSetup and DebugUI are wired only after every button exists. The listeners above
        // already point at methods of the same debug, level, visibility and logger components.
        setup.InputObject = debug;
        debug.DebugCanvas = panel;
        debug.SeedInput = seed.AddComponent<InputField>();
    }

    // ---- the main menu ----

    private static void MainMenu()
    {
        // The camera, event system and audio come first. The canvas and the menu content follow.
        Basics();
        AudioObjects();
        RectTransform canvas = Canvas("MainMenu", false);
        // UIResizer compares the canvas rect with a 1080x1920 reference and uses a 0.5 width and
        // height weight. Every menu control is a child of its object, c.
        UIResizer resizer = Make("MenuContent", canvas).AddComponent<UIResizer>();
        resizer.currentRect = canvas;
        resizer.referenceRect = new Rect(0, 0, 1080, 1920);
        resizer.WidthHeightScale = 0.5f;
        Transform c = resizer.transform;
        // These scripts sit at the scene root, not on the canvas. The buttons below only hold
        // their methods.
        ButtonHandler menu = Script<ButtonHandler>("ButtonHandler");
        StatisticsUI statistics = Script<StatisticsUI>("StatisticsUI");
        TutorialHandler tutorial = Script<TutorialHandler>("TutorialHandler");
        UpsellSwitch upsell = Script<UpsellSwitch>("UpsellSwitch");

        Label("Title", c, "Card Battle", 0, 820);
        // The scene names given to ToNextLevel are the ones Register uses for the two game scenes.
        Press("PlayPvE", c, "Play against the AI", () => menu.ToNextLevel("GamePvE"), 0, 600);
        Press("PlayPvP", c, "Play two players", () => menu.ToNextLevel("GamePvP"), 0, 480);
        Label("DifficultyLabel", c, "AI difficulty", 0, 360);
        // Difficulty goes to SetDifficulty as a number: 0 for Dumb and 1 for Normal. Attack mode
        // goes to SetMultiAttackAmount as a bool.
        Button dumb = Press("Dumb", c, "Dumb", () => menu.SetDifficulty(0), -200, 260);
        Button normal = Press("Normal", c, "Normal", () => menu.SetDifficulty(1), 200, 260);
        Label("AttacksLabel", c, "Attacks a turn", 0, 140);
        Button single = Press("SingleAttack", c, "Single", () => menu.SetMultiAttackAmount(false), -200, 40);
        Button multiple = Press("MultipleAttacks", c, "Multiple", () => menu.SetMultiAttackAmount(true), 200, 40);
        Press("Statistics", c, "Statistics", statistics.OpenStatistics, 0, -100);
        Press("Tutorial", c, "Tutorial", tutorial.OpenTutorial, 0, -220);
        Press("Quit", c, "Quit", menu.CloseApplication, 0, -340);

        // The four choice buttons are stored as objects in TemporaryButtonData, so the scripts
        // made next can find them.
        TemporaryButtonData buttons = Script<TemporaryButtonData>("TemporaryButtonData");
        buttons.MainMenuDumbDifficulty = dumb.gameObject;
        buttons.MainMenuHumanDifficulty = normal.gameObject;
        buttons.MainMenuSingleAttack = single.gameObject;
        buttons.MainMenuMultiAttack = multiple.gameObject;
        // These read TemporaryButtonData when they wake, so they come after it.
        Set(Script<DifficultyHandler>("DifficultyHandler"), "ActiveDifficulty", AIDifficulty.Normal);
        // These scripts are created in this order, after DifficultyHandler, with no fields set
        // here.
        Script<SettingsHandler>("SettingsHandler");
        Script<InGameTipManager>("InGameTipManager");
        Script<StatisticsManager>("StatisticsManager");
        Script<GoogleAnalyticsManager>("GoogleAnalyticsManager");

        // Upsell: two banners take turns on screen; the resting place off screen is to the right.
        Transform shown = Make("UpsellScreenPosition", c, 0, -650).transform;
        // Both banner positions share y -650. The single player banner starts at the on-screen
        // spot (x 0), and the multiplayer banner starts at the off-screen spot (x 1500), so one
        // banner shows at a time.
        Transform hidden = Make("UpsellOffScreenPosition", c, 1500, -650).transform;
        GameObject sp = Picture("UpsellSinglePlayer", c, "single player banner", 0, -650);
        // Each banner's button calls UpSell with its own product string, written exactly as given.
        Press("GetSinglePlayer", sp.transform, "Get the single player game", () => menu.UpSell("singleplayer"), 0, -80);
        GameObject mp = Picture("UpsellMultiPlayer", c, "multiplayer banner", 1500, -650);
        Press("GetMultiPlayer", mp.transform, "Get the multiplayer game", () => menu.UpSell("Multiplayer"), 0, -80);
        Set(upsell, "UpsellSP", sp.transform);
        Set(upsell, "UpsellMP", mp.transform);
        Set(upsell, "ScreenPosition", shown);
        Set(upsell, "OffScreenPosition", hidden);
        // UpsellSwitch receives these two numbers as they are: TransitionTime 3000 and DelayTime
        // 3.
        Set(upsell, "TransitionTime", 3000f);
        Set(upsell, "DelayTime", 3f);
        upsell.SPLinkAndroid = "https://store.example.com/cardbattle/singleplayer/android";
        upsell.SPLinkIOS = "https://store.example.com/cardbattle/singleplayer/ios";
        upsell.MPLinkAndroid = "https://store.example.com/cardbattle/multiplayer/android";
        upsell.MPLinkIOS = "https://store.example.com/cardbattle/multiplayer/ios";

        // The statistics board starts hidden. StatisticsUI gets it as StatisticsCanvas and opens
        // and closes it.
        GameObject board = Picture("StatisticsCanvas", c, "statistics panel", 0, 0, false);
        // rows and titles are parallel arrays of six. A rows entry is both the value label's
        // object name and the StatisticsUI field name, and the matching titles entry is the
        // visible caption.
        string[] rows = { "Wins", "Losses", "TotalTime", "FastestTime", "MarshalVSSpy", "BombsDefused" };
        string[] titles = { "Wins", "Losses", "Total time", "Fastest game", "Marshals killed by spies", "Bombs defused" };
        for (int i = 0; i < rows.Length; i++)
        {
            // Rows go down 100 apart from y 300: i = 0 gives 300 and i = 5 gives -200. Captions
            // sit at x -250 and values at x 250.
            Label(rows[i] + "Label", board.transform, titles[i], -250, 300 - i * 100);
            // Each value label starts empty and is stored in the StatisticsUI field of the same
            // name, for the script to fill in.
            Set(statistics, rows[i], Label(rows[i], board.transform, "", 250, 300 - i * 100));
        }
        Press("CloseStatistics", board.transform, "Close", statistics.CloseStatistics, 0, -400);
        Set(statistics, "StatisticsCanvas", board);

        // The tutorial box starts hidden and becomes TutorialHandler's TutorialBox.
        GameObject box = Picture("TutorialBox", c, "tutorial panel", 0, 0, false);
        string[] pages =
        {
            "Each side has a deck of ranked cards: spy 1 to marshal 10, bombs and a flag.",
            "Setup: put 5 of your 8 cards face down on the frontline; the other 3 are your hand.",
            "Attack: pick one of your frontline cards, then an enemy one. The higher rank wins.",
            "The spy kills the marshal when it attacks, the miner defuses bombs, bombs kill the rest.",
            "Scouts reveal, spies look at the hand, the flag can retreat. Take the enemy flag to win.",
        };
        // The number of pages decides both lists, so there is one bullet for each page. All page
        // labels share the spot (0, 200). The bullets run x = -200 + i*100, which gives -200,
        // -100, 0, 100, 200 for five pages.
        Set(tutorial, "AllTutorialParts", Repeat(pages.Length, i => Label("Page" + (i + 1), box.transform, pages[i], 0, 200).gameObject));
        Set(tutorial, "AllIndexParts", Repeat(pages.Length, i => Picture("Bullet" + (i + 1), box.transform, "bullet", -200 + i * 100, -200)));
        // BulletNormal and BulletPage are two separate sprites given to TutorialHandler.
        Set(tutorial, "BulletNormal", new Sprite("bullet"));
        Set(tutorial, "BulletPage", new Sprite("bullet, this page"));
        // Next and Back are stored as Button fields, and each one also calls its own
        // TutorialHandler method when clicked.
        Set(tutorial, "Next", Press("Next", box.transform, "Next", tutorial.AdvanceTutorial, 300, -350));
        Set(tutorial, "Back", Press("Back", box.transform, "Back", tutorial.ReferseTutorial, -300, -350));
        Press("CloseTutorial", box.transform, "Close", tutorial.CloseTutorial, 0, -450);
        Set(tutorial, "TutorialBox", box);

        // The debug tools are built last, after every menu script exists.
        DebugTools();
    }

    private static void AudioObjects()
    {
        // Every sound source is a child of the AudioHandler object.
        AudioHandler audio = Script<AudioHandler>("AudioHandler");
        Transform a = audio.transform;
        audio.ButtonSound = Sound("ButtonSound", a, 0.2f);
        audio.BackgroundSound = Sound("MenuMusic", a, 0);
        audio.BattleStartSound = Sound("BattleStartSound", a, 3);
        audio.BaseAmbientSound = Sound("BattleAmbience", a, 0);
        // Three random battle sounds, named RandomBattleSound1 to RandomBattleSound3.
        audio.RandomBattleSounds = Repeat(3, i => Sound("RandomBattleSound" + (i + 1), a, 2));
        // Within each list the order is fixed, and scripts pick entries by index. EndGame plays
        // AudioResultFinal[0] for a win by player 1 or any PvP game, and [1] for an AI win. That
        // is why Victory comes first and Defeat second.
        audio.AudioUnitBattleSounds = new List<AudioSource> { Sound("ClashSound", a, 1), Sound("BattleBeginsSound", a, 1), Sound("BattleResultSound", a, 1) };
        audio.AudioResultUnitsSpecial = new List<AudioSource> { Sound("SpyKillsMarshalSound", a, 2), Sound("BombDefusedSound", a, 2), Sound("FlagSound", a, 2), Sound("BombExplodesSound", a, 2) };
        audio.AudioResultFinal = new List<AudioSource> { Sound("VictorySound", a, 4), Sound("DefeatSound", a, 4) };
        audio.AudioUnitSelected = new List<AudioSource> { Sound("UnitSelectedSound", a, 1), Sound("MinerLine", a, 1), Sound("SpyLine", a, 1), Sound("MarshalLine", a, 1) };
        audio.StartBattleSound = Sound("StartBattleSound", a, 2);
        audio.OpponentSelectedAudio = Sound("OpponentSelectedSound", a, 1);
        // TimerRandomAmbientAudio is set to 8 as given.
        audio.TimerRandomAmbientAudio = 8;
    }

    // ---- a game ----

    private static readonly (UnitRankInnumbers rank, int count)[] Army =
    {
        (UnitRankInnumbers.MARSHAL, 1), (UnitRankInnumbers.GENERAL, 1), (UnitRankInnumbers.COLONEL, 2),
        (UnitRankInnumbers.MAJOR, 3), (UnitRankInnumbers.CAPTAIN, 4), (UnitRankInnumbers.LIEUTENANT, 4),
        (UnitRankInnumbers.SERGEANT, 4), (UnitRankInnumbers.MINER, 5), (UnitRankInnumbers.SCOUT, 8),
        (UnitRankInnumbers.SPY, 1), (UnitRankInnumbers.BOMB, 6), (UnitRankInnumbers.FLAG, 1),
    };

    /// <summary>
    /// Keeps the enum name's first character and lowercases the rest, so MARSHAL becomes "Marshal".
    /// The card art names such as "Red Marshal" use this title.
    /// </summary>
    private static string Title(UnitRankInnumbers rank) => rank.ToString()[0] + rank.ToString().Substring(1).ToLowerInvariant();

    /// <summary>A card as a prefab: placeholder art named after what it shows, its rank and its attacked mark.</summary>
    private static GameObject CardPrefab(TurnState owner, UnitRankInnumbers rank)
    {
        // The side owned by TurnState.Player is red. Every other owner, including the second side
        // of a PvP game, is blue.
        string side = owner == TurnState.Player ? "Red" : "Blue";
        // Host.Prefab turns the new object into a prefab. The "Card" tag is on the prefab itself.
        GameObject card = Host.Prefab(Make("Card"));
        card.tag = "Card";
        Image image = card.AddComponent<Image>();
        // A new card shows its own side's back until a script switches its sprite.
        image.sprite = new Sprite(side + " back");
        CardV2 c = card.AddComponent<CardV2>();
        c.UnitRank = rank;
        c.UnitNameBasedOnRank = Title(rank);
        c.PlayerOwner = owner;
        c.cardState = CardState.InDeck;
        // Bombs and the flag cannot attack. Every other rank can.
        c.CanAttack = rank != UnitRankInnumbers.BOMB && rank != UnitRankInnumbers.FLAG;
        // Scout, spy and flag are the three ranks with a special. They match the three tips
        // GameHandlerV2.ShowSpecialTip can show.
        Set(c, "_hasSpecialAbility", rank == UnitRankInnumbers.SCOUT || rank == UnitRankInnumbers.SPY || rank == UnitRankInnumbers.FLAG);
        c.ThisObjectRenderer = image;
        // Every card gets both sides' face and back sprites, whoever owns it.
        c.CardFaceUpPlayer1 = new Sprite("Red " + Title(rank));
        c.CardFaceDownPlayer1 = new Sprite("Red back");
        c.CardFaceUpPlayer2 = new Sprite("Blue " + Title(rank));
        c.CardFaceDownPlayer2 = new Sprite("Blue back");
        card.AddComponent<SwapObjects>();
        // The rank icon is a child Image, 40 above the card's center.
        GameObject number = Make("Rank", card.transform, 0, 40);
        number.AddComponent<Image>();
        UnitNubering icons = number.AddComponent<UnitNubering>();
        // ranks[0] is the "rank 1" sprite and goes to Nmbr1, up to ranks[9] for Nmbr10. The flag
        // and the bomb get their own sprites.
        Sprite[] ranks = Enumerable.Range(1, 10).Select(i => new Sprite("rank " + i)).ToArray();
        (icons.Nmbr1, icons.Nmbr2, icons.Nmbr3, icons.Nmbr4, icons.Nmbr5) = (ranks[0], ranks[1], ranks[2], ranks[3], ranks[4]);
        (icons.Nmbr6, icons.Nmbr7, icons.Nmbr8, icons.Nmbr9, icons.Nmbr10) = (ranks[5], ranks[6], ranks[7], ranks[8], ranks[9]);
        icons.Flag = new Sprite("rank F");
        icons.Bomb = new Sprite("rank B");
        // The attacked mark starts hidden and is kept as the card's Overlay.
        c.Overlay = Picture("Attacked", card.transform, "attacked mark", 0, 0, false);
        return card;
    }

    /// <summary>
    /// SelectMany calls CardPrefab once per Army entry, and Enumerable.Repeat repeats that one
    /// reference. Each side's list therefore holds 12 distinct prefabs in 40 entries:
    /// 1+1+2+3+4+4+4+5+8+1+6+1.
    /// </summary>
    private static List<GameObject> ArmyPrefabs(TurnState owner) =>
        Army.SelectMany(unit => Enumerable.Repeat(CardPrefab(owner, unit.rank), unit.count)).ToList();

    /// <summary>Slots in a row; each game slot holds its seen mark, shown when its card is revealed.</summary>
    private static List<Transform> Slots(string name, Transform parent, int count, float y, float spacing, List<GameObject> seenMarks = null)
    {
        // Builds count slots in order, so the list index is the slot number.
        return Repeat(count, i =>
        {
            // x = (i - (count-1)/2) * spacing centers the row on 0. Five slots with spacing 200
            // give -400, -200, 0, 200, 400. Four slots with spacing 220 give -330, -110, 110, 330.
            GameObject slot = Make(name + i, parent, (i - (count - 1) / 2f) * spacing, y);
            // A hidden seen mark is added only when a list is given. It sits 70 below its slot,
            // and the marks are added in slot order.
            seenMarks?.Add(Picture("Seen", slot.transform, "seen mark", 0, -70, false));
            return slot.transform;
        });
    }

    /// <summary>
    /// The parts of one side that Game still needs after BuildSide returns.
    /// </summary>
    private class Side
    {
        public PlayerV2 Player;
        public GameObject SetupPanel;
        public ButtonHandlerGame Done;
    }

    private static Side BuildSide(TurnState owner, TypeOfGame type, Transform canvas, Transform game, SetupHandler slider)
    {
        // The player side is numbered 1, and any other owner is numbered 2 in every object name.
        string n = owner == TurnState.Player ? "1" : "2";
        bool second = owner == TurnState.AI;
        // Only the second side of a PvE game is an AIV3. In PvP both sides are plain PlayerV2.
        PlayerV2 player = second && type == TypeOfGame.PvE ? Script<AIV3>("Player2") : Script<PlayerV2>("Player" + n);
        player.Owner = owner;
        DeckHandlerV2 deck = Script<DeckHandlerV2>("Player" + n + "Deck");
        HandHandlerV2 hand = Script<HandHandlerV2>("Player" + n + "Hand");
        FrontlineHandlerV2 frontline = Script<FrontlineHandlerV2>("Player" + n + "Frontline");
        player.Deck = deck;
        player.Hand = hand;
        player.Frontline = frontline;

        // The board in the game: the second side's board sits opposite, turned (SeenParentRotation).
        GameObject board = Make("Player" + n + "Board", game, 0, second ? 480 : -480);
        // SeenParentRotation on the board gets the owner. Both boards' frontlines sit at +330
        // inside the board, facing the middle.
        board.AddComponent<SeenParentRotation>().PlayerOwner = owner;
        var frontSeen = new List<GameObject>();
        var handSeen = new List<GameObject>();
        // The game has five frontline slots and three hand slots, each with a seen mark. The marks
        // go to the handlers as IsSeenSign, in slot order.
        frontline.GamePositions = Slots("Frontline", Make("Frontline", board.transform).transform, 5, 330, 200, frontSeen);
        hand.GamePositions = Slots("Hand", Make("Hand", board.transform).transform, 3, -70, 200, handSeen);
        Set(frontline, "IsSeenSign", frontSeen);
        Set(hand, "IsSeenSign", handSeen);
        // The deck and its counter sit at the board's corner. The counter's Count label starts
        // empty.
        deck.GamePosition = Make("Deck", board.transform, 430, -330);
        CardInDeckCounter counter = Make("DeckCounter", board.transform, 430, -430).AddComponent<CardInDeckCounter>();
        Set(counter, "Owner", owner);
        Label("Count", counter.transform, "");

        // The setup panel: slides away when its side is done.
        GameObject panel = Make("SetupPlayer" + n, canvas);
        // The second side's setup panel is turned 180 degrees, so it reads correctly from the far
        // end of the device.
        if (second) panel.transform.localRotation = Quaternion.Euler(0, 0, 180);
        // The setup background starts hidden, and StartGame hides it again for every side.
        player.DynamicBackgroundDuringSetup = Picture("SetupBackground", panel.transform, "setup background", 0, 0, false);
        Label("SetupTitle", panel.transform, "Put 5 cards on your frontline", 0, 400);
        frontline.SetupPositions = Slots("SetupFrontline", Make("Frontline", panel.transform).transform, 5, 200, 200);
        Transform setupHand = Make("Hand", panel.transform).transform;
        hand.SetupPositions = Slots("SetupHand", setupHand, 4, -150, 220).Concat(Slots("SetupHand", setupHand, 4, -380, 220)).ToList();
        for (int i = 0; i < 8; i++) hand.SetupPositions[i].name = "SetupHand" + i;
        deck.DeckHolder = Make("Deck", panel.transform, 430, -600);
        // Done starts not interactable. SetupButtonHandler on the same object is given the player
        // and owner, and its listener is added below, chosen by side.
        Button doneButton = Press("Done", panel.transform, "Done", null, 0, -800);
        doneButton.interactable = false;
        ButtonHandlerGame done = doneButton.gameObject.AddComponent<ButtonHandlerGame>();
        done.startingHand = player;
        // Side 1 uses SwitchSetupPlayer1 and side 2 uses SwitchSetupPlayer2, on a
        // ButtonHandlerGame that knows its player as startingHand.
        doneButton.onClick.AddListener(second ? done.SwitchSetupPlayer2 : done.SwitchSetupPlayer1);
        SetupButtonHandler enabler = doneButton.gameObject.AddComponent<SetupButtonHandler>();
        enabler.startingHand = player;
        Set(enabler, "Owner", owner);
        // Each panel goes to SetupHandler under its side's field, so the right panel slides away.
        Set(slider, second ? "SliderPartPlayer2" : "SliderPartPlayer1", panel);

        // During setup, the hand and frontline point at their setup slots, with one empty, free
        // entry per slot: 8 for the hand and 5 for the frontline. The lists must line up index for
        // index. GameHandlerV2.RemoveEmptyPositions later drops the hand's null entries.
        hand.Childs = hand.SetupPositions;
        hand.GameObjects = Repeat<GameObject>(8, i => null);
        hand.ChildsFree = Repeat(8, i => true);
        frontline.Childs = frontline.SetupPositions;
        frontline.GameObjects = Repeat<GameObject>(5, i => null);
        frontline.ChildsFree = Repeat(5, i => true);
        deck.player = player;
        // Each deck gets three reshuffles, its player and its own side's 40 prefab entries.
        deck.AmountOfReShuffle = 3;
        deck.Prefabs = ArmyPrefabs(owner);
        return new Side { Player = player, SetupPanel = panel, Done = done };
    }

    /// <summary>What each side sees at its edge of the screen: the second side's edge is turned.</summary>
    private static (GameObject yourTurn, PauseMenu pause, ShowLastAttack last) SideControls(PlayerV2 player, TurnState owner, Transform canvas, ButtonHandlerGame toMenu, GameObject pausePanel, GameObject lastAttackPanel)
    {
        string n = owner == TurnState.Player ? "1" : "2";
        GameObject edge = Make("Player" + n + "Controls", canvas);
        // The second side's controls are turned 180 degrees, like its setup panel.
        if (owner == TurnState.AI) edge.transform.localRotation = Quaternion.Euler(0, 0, 180);
        Transform e = edge.transform;
        // GameHandlerV2.SetCurrentActionTextTo writes into this label for the side on turn.
        player.CurrentAction = Label("Action" + n, e, "", 0, -680);
        // End turn has no listener here. GameHandlerV2.Start wires it to the player's
        // OnBattleDonePlayer.
        player.TurnCompleteButton = Press("EndTurn" + n, e, "End turn", null, 330, -880);
        // Each side has its own PauseMenu and ShowLastAttack, but both point at the same shared
        // panel and know their owner.
        PauseMenu pause = Script<PauseMenu>("PauseMenu" + n, e);
        Set(pause, "PauseScreenPanel", pausePanel);
        Set(pause, "owner", owner);
        Press("Pause" + n, e, "Pause", pause.RevealPauseScreen, 330, -780);
        ShowLastAttack last = Script<ShowLastAttack>("ShowLastAttack" + n, e);
        Set(last, "LastAttackPanel", lastAttackPanel);
        Set(last, "owner", owner);
        player.ShowLastMoveButton = Press("LastAttack" + n, e, "Last attack", last.RevealLastAttack, -330, -880).gameObject;
        player.ShowReturnButton = Press("Return" + n, e, "Main menu", toMenu.ToMainMenuconfirmNeeded, -330, -780).gameObject;
        GameObject yourTurn = Label("YourTurn" + n, e, owner == TurnState.Player ? "Player 1's turn" : "Player 2's turn", 0, -600).gameObject;
        // These show once the game is under way.
        foreach (GameObject later in new[] { player.ShowLastMoveButton, player.ShowReturnButton, yourTurn, player.TurnCompleteButton.gameObject })
            later.SetActive(false);
        // Game uses side 1's pause and last attack scripts for the shared panels' own close
        // buttons.
        return (yourTurn, pause, last);
    }

    private static GameObject Tip(string name, Transform parent, string text, UnityAction close, bool pointers)
    {
        // Tips start hidden.
        GameObject tip = Picture(name, parent, "tip", 0, 0, false);
        Label("Text", tip.transform, text, 0, 100);
        if (pointers)
        {
            GameObject arrows = Make("Pointers", tip.transform);
            // The five hidden arrows sit at x (i-2)*200, which gives -400 to 400. These are the
            // same x positions as the five frontline slots Slots builds with spacing 200.
            for (int i = 0; i < 5; i++) Picture("Pointer" + i, arrows.transform, "arrow to frontline slot " + (i + 1), (i - 2) * 200, -300, false);
        }
        // The Got it button calls the close method the caller passes for that tip.
        Press("Close", tip.transform, "Got it", close, 0, -100);
        return tip;
    }

    private static void Game(TypeOfGame type)
    {
        // This scene builds no AudioObjects; only the menu does.
        Basics();
        // The game's scripts are created before the canvas, each on its own root object.
        GameHandlerV2 handler = Script<GameHandlerV2>("GameHandler");
        TurnHandlerV2 turns = Script<TurnHandlerV2>("TurnHandler");
        OverlayHandlerNew overlay = Script<OverlayHandlerNew>("OverlayHandler");
        Script<ObjectTransitionList>("ObjectTransitionList");
        Script<InputHandler>("InputHandler");
        BattleHandlerV2 battle = Script<BattleHandlerV2>("BattleHandler");
        BattleResultHandler results = Script<BattleResultHandler>("BattleResultHandler");
        CardSpecialBehaviour special = Script<CardSpecialBehaviour>("CardSpecialBehaviour");
        ActionTekstHandler texts = Script<ActionTekstHandler>("ActionTekstHandler");
        CameraHandler cameraPlaces = Script<CameraHandler>("CameraHandler");
        SetupHandler slider = Script<SetupHandler>("SetupHandler");
        InGameTipHandler tips = Script<InGameTipHandler>("InGameTipHandler");
        ButtonHandlerGame toMenu = Script<ButtonHandlerGame>("ReturnToMenu");

        RectTransform canvas = Canvas("Board", true);
        // The board starts hidden. GameHandlerV2.StartGame shows it once both sides have set up.
        GameObject game = Make("Game", canvas, 0, 0, false);
        // Side 1 is built before side 2, so Player1's objects come first in the scene.
        Side one = BuildSide(TurnState.Player, type, canvas, game.transform, slider);
        Side two = BuildSide(TurnState.AI, type, canvas, game.transform, slider);

        // The two attack spots sit 60 below and above the middle of the arena, and
        // TurnTowardsActivePlayer is on the arena.
        GameObject arena = Make("BattleArea", game.transform);
        arena.AddComponent<TurnTowardsActivePlayer>();
        Set(battle, "AttackPositionPlayer1", Make("AttackPositionPlayer1", arena.transform, 0, -60));
        Set(battle, "AttackPositionPlayer2", Make("AttackPositionPlayer2", arena.transform, 0, 60));
        Set(battle, "Graveyard", Make("Graveyard", game.transform, -470, 0));
        // WaitTimeForBattleResult is set to 1, and the graveyard is at x -470 on the board.
        battle.WaitTimeForBattleResult = 1;

        // The last attack rows: a winner place, an arrow and five slots each.
        GameObject lastAttack = Picture("LastAttackPanel", canvas, "last attack panel", 0, 0, false);
        // One hidden-card prefab is shared by the result rows. Its face and back sprites are the
        // same, so turning it over still shows an unknown card.
        GameObject placeholder = Host.Prefab(Make("HiddenCard"));
        Image hidden = placeholder.AddComponent<Image>();
        CardV2 hiddenCard = placeholder.AddComponent<CardV2>();
        hiddenCard.ThisObjectRenderer = hidden;
        hiddenCard.CardFaceUpPlayer1 = hiddenCard.CardFaceDownPlayer1 = new Sprite("Red unknown card");
        hiddenCard.CardFaceUpPlayer2 = hiddenCard.CardFaceDownPlayer2 = new Sprite("Blue unknown card");
        hiddenCard.Overlay = Picture("Attacked", placeholder.transform, "attacked mark", 0, 0, false);
        // The ResultCard on the same object gets the image and both sides' backs.
        ResultCard back = placeholder.AddComponent<ResultCard>();
        Set(back, "thisImage", hidden);
        Set(back, "RedBack", new Sprite("Red back"));
        Set(back, "BlueBack", new Sprite("Blue back"));
        Set(results, "dummyGameobject", placeholder);
        // Five rows at y = 700 - row*220, which gives 480, 260, 40, -180, -400. Field names are
        // built from the row number, such as "WinnerPos1" to "WinnerPos5".
        for (int row = 1; row <= 5; row++)
        {
            GameObject line = Make("Row" + row, lastAttack.transform, 0, 700 - row * 220);
            Set(results, "WinnerPos" + row, Make("Winner", line.transform, -420, 0));
            // Each row's arrow starts hidden. Its ActionShower holds three sprites in order:
            // attack, look and retreat.
            GameObject arrow = Make("Arrow", line.transform, -300, 0, false);
            ActionShower shower = arrow.AddComponent<ActionShower>();
            Set(shower, "AllActionSprites", new List<GameObject> { Picture("Attack", arrow.transform, "attacked"), Picture("Look", arrow.transform, "looked at"), Picture("Retreat", arrow.transform, "retreated") });
            Set(results, "ActionArrow" + row, arrow);
            // Slot x = -180 + i*150, which gives -180, -30, 120, 270, 420.
            List<GameObject> slots = Repeat(5, i => Make("Slot" + i, line.transform, -180 + i * 150, 0));
            // Attack, scout and spy share the first one, two and three of the same slot objects.
            // The flag gets five slots of its own at the same places.
            Set(results, "result" + row + "PosAttack", slots.Take(1).ToList());
            Set(results, "result" + row + "PosScout", slots.Take(2).ToList());
            Set(results, "result" + row + "PosSpy", slots.Take(3).ToList());
            Set(results, "result" + row + "PosFlag", Repeat(5, i => Make("FlagSlot" + i, line.transform, -180 + i * 150, 0)));
        }
        // One false entry per row, five in all.
        results.ResultsAdded = Repeat(5, i => false);

        GameObject pausePanel = Picture("PauseScreen", canvas, "pause panel", 0, 0, false);
        Label("Paused", pausePanel.transform, "Paused", 0, 200);
        GameObject confirm = Picture("ConfirmReturn", canvas, "confirmation panel", 0, 0, false);
        Label("Question", confirm.transform, "Leave this game for the main menu?", 0, 150);
        // Yes loads the scene registered as "MainMenu". No calls CloseScreen.
        Press("Yes", confirm.transform, "Yes", () => toMenu.ToMainMenu("MainMenu"), -200, 0);
        Press("No", confirm.transform, "No", toMenu.CloseScreen, 200, 0);
        // ButtonHandlerGame gets the confirm panel in both its fields.
        Set(toMenu, "_confirmationScreen", confirm);
        Set(toMenu, "_assosiatedScreen", confirm);
        var controls1 = SideControls(one.Player, TurnState.Player, canvas, toMenu, pausePanel, lastAttack);
        var controls2 = SideControls(two.Player, TurnState.AI, canvas, toMenu, pausePanel, lastAttack);
        // The shared pause and last attack panels close through side 1's scripts, whichever side
        // opened them.
        Press("Resume", pausePanel.transform, "Resume", controls1.pause.ClosePauseScreen, 0, 0);
        Press("Leave", pausePanel.transform, "Main menu", toMenu.ToMainMenuconfirmNeeded, 0, -150);
        Press("CloseLastAttack", lastAttack.transform, "Close", controls1.last.CloseLastAttack, 0, -800);
        // Each side's "your turn" label goes to the text handler as that side's only item.
        Set(texts, "Player1Items", new List<GameObject> { controls1.yourTurn });
        Set(texts, "Player2Items", new List<GameObject> { controls2.yourTurn });

        // The choice menu starts hidden and is given to CardSpecialBehaviour as ChoiceMenu.
        GameObject choice = Make("ChoiceMenu", canvas, 0, 0, false);
        ChoiceMenu menu = choice.AddComponent<ChoiceMenu>();
        // Special and Attack have no listeners here and are stored on ChoiceMenu as Buttons.
        menu.Special = Press("Special", choice.transform, "SPECIAL", null, -120, 0);
        menu.Normal = Press("Normal", choice.transform, "ATTACK", null, 120, 0);
        menu.SpecialBtnImage = menu.Special.GetComponent<Image>();
        // GetChild(0) is the "Label" child that Press created, so this finds the button's caption.
        menu.SpecialBtnText = menu.Special.transform.GetChild(0).GetComponent<Text>();
        special.ChoiceMenu = choice;
        // CardSpecialBehaviour gets both sides' Done handlers and a 1.5 wait before an end action.
        special.doneButton1 = one.Done;
        special.doneButton2 = two.Done;
        special.SecondsToWaitBeforeEndActionTakesPlace = 1.5f;

        // The cover: two halves that close over the board between turns.
        GameObject cover = Make("Cover", canvas);
        // PermSetAsLastChild is on the cover, which is built after the board and panels.
        cover.AddComponent<PermSetAsLastChild>();
        // The closed spots at ±480 are the centers of the two boards. The open spots at ±2000 are
        // beyond the canvas height of 1920 in the reference layout.
        overlay.TopLocationClosed = Make("TopClosed", cover.transform, 0, 480).transform;
        overlay.BottomLocationClosed = Make("BottomClosed", cover.transform, 0, -480).transform;
        overlay.TopLocationOpen = Make("TopOpen", cover.transform, 0, 2000).transform;
        overlay.BottomLocationOpen = Make("BottomOpen", cover.transform, 0, -2000).transform;
        // The halves start at their closed spots, so the cover begins closed.
        overlay.TopHalf = Picture("CoverTop", cover.transform, "cover", 0, 480).transform;
        overlay.BottomHalf = Picture("CoverBottom", cover.transform, "cover", 0, -480).transform;
        // The halves are tagged "SwitchTurnBlack" and the PvP overlay "SwitchTurnTransparent".
        overlay.TopHalf.gameObject.tag = overlay.BottomHalf.gameObject.tag = "SwitchTurnBlack";
        GameObject next = Picture("PvPOverlay", cover.transform, "next player overlay", 0, 0, false);
        next.tag = "SwitchTurnTransparent";
        Label("Text", next.transform, "Next player: tap to continue", 0, 100);
        ButtonHandlerGame tap = next.AddComponent<ButtonHandlerGame>();
        // Continue calls SwitchOnPvP on the ButtonHandlerGame of the overlay itself.
        Press("Continue", next.transform, "Continue", tap.SwitchOnPvP, 0, -100);
        overlay.PvPOverlay = next;

        // Tips share one layer on the canvas.
        GameObject tipLayer = Make("Tips", canvas);
        Set(tips, "IGTSetup", Tip("SetupTip", tipLayer.transform, "Tap hand cards to put 5 on your frontline.", tips.CloseIGTSetup, false));
        Set(tips, "IGTSetupDone", Tip("SetupDoneTip", tipLayer.transform, "Your frontline is full: tap Done.", tips.CloseIGTSetupDone, false));
        Set(tips, "IGTFrontline", Tip("FrontlineTip", tipLayer.transform, "Attack: tap your card, then an enemy card.", tips.CloseIGTFrontline, false));
        Set(tips, "IGTHand", Tip("HandTip", tipLayer.transform, "Fill the frontline from your hand.", tips.CloseIGTHand, false));
        // Only the scout, flag and spy tips get frontline arrows. GameHandlerV2 shows them with
        // the card's PositionInFrontline.
        Set(tips, "IGTScout", Tip("ScoutTip", tipLayer.transform, "Your scout can reveal two enemy cards.", tips.CloseIGTScout, true));
        Set(tips, "IGTFlag", Tip("FlagTip", tipLayer.transform, "Your flag can retreat: your side sets up again.", tips.CloseIGTFlag, true));
        Set(tips, "IGTSpy", Tip("SpyTip", tipLayer.transform, "Your spy can look at the enemy hand.", tips.CloseIGTSpy, true));

        // The result screen starts hidden. EndGame writes ResultText and shows it.
        GameObject result = Picture("ResultScreen", canvas, "result panel", 0, 0, false);
        handler.ResultText = Label("ResultText", result.transform, "", 0, 200);
        Press("BackToMenu", result.transform, "Main menu", () => toMenu.ToMainMenu("MainMenu"), 0, -100);

        // The handler receives both players, the turn handler, the game type, the board, both
        // setup panels and the result screen.
        handler.Player1 = one.Player;
        handler.Player2 = two.Player;
        handler.TurnHandler = turns;
        handler.TypeGame = type;
        handler.Game = game;
        handler.SetupPlayer1 = one.SetupPanel;
        handler.SetupPlayer2 = two.SetupPanel;
        handler.ResultScreen = result;
        Set(handler, "TipHandler", tips);
        // SetupHandler gets TransitionTime 30 and VelMultiplier 1.25. TurnHandler waits 0.5
        // between players.
        Set(slider, "TransitionTime", 30f);
        Set(slider, "VelMultiplier", 1.25f);
        Set(turns, "TimeBetweenSwitchingPlayers", 0.5f);
        // The neutral camera spot is where Basics placed the camera. The player spots move it 1
        // down or up, keeping z -10.
        Set(cameraPlaces, "NeutralPosition", new Vector3(0, 0, -10));
        Set(cameraPlaces, "Player1Position", new Vector3(0, -1, -10));
        Set(cameraPlaces, "Player2Position", new Vector3(0, 1, -10));
        // Debug tools are built last here too, as in the menu.
        DebugTools();
    }
}

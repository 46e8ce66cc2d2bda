// The engine's part: builds the game's scene in code, as a scene file would hold it. No scene file
// ships; art is blank and text meshes start empty (LanguageControllerScript fills them).
using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the whole object tree in its constructor and exposes the pieces that callers reach
/// through public fields and the three description dictionaries. The constructor order matters:
/// statics are reset first, then the scene is created, then Build runs. Load is a separate later
/// step that starts the scene and its music.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Find and Wire both walk scene.gameObjects, so they only see objects that belong to this
    /// scene.
    /// </summary>
    public readonly Scene scene;

    public GameObject menuScreens, introScreen, roundView, alphaScreen, hand, menuHand;
    public GameObject soundButton, musicButton, hintsPanel, askPanel, creditPanel;
    public tk2dTextMesh hintCount, starCount, timer;
    public GameObject levelList;
    /// <summary>
    /// Both slot arrays are filled in BuildRoundView, and the same arrays are handed to both
    /// LevelControllerScript and ButtonMovingScript in Wire.
    /// </summary>
    public GameObject[] firstRow = new GameObject[9];
    public GameObject[] secondRow = new GameObject[9];
    /// <summary>
    /// Index 0..11 holds the stones Letter1..Letter12. Wire passes this array to ButtonMovingScript
    /// as is, and to LevelControllerScript as the stones' GameObjects.
    /// </summary>
    public ButtonControllerScript[] stones = new ButtonControllerScript[12];
    /// <summary>
    /// Set in Wire. It is public so callers can reach the level controller after construction.
    /// </summary>
    public LevelControllerScript levels;

    /// <summary>Panels that an Animator brings in and out, with the triggers that bring them in.</summary>
    public readonly Dictionary<GameObject, string[]> animatedPanels = new Dictionary<GameObject, string[]>();
    /// <summary>Parts of a panel shown only after one trigger.</summary>
    public readonly Dictionary<GameObject, string> shownOnlyAfter = new Dictionary<GameObject, string>();
    /// <summary>Buttons seen only with one look; the others are blank.</summary>
    public readonly Dictionary<GameObject, int> shownWithLook = new Dictionary<GameObject, int>();
    /// <summary>Panels that cover the screen, frontmost first: while one is up, a tap reaches only its buttons.</summary>
    public GameObject[] coveringPanels;

    /// <summary>
    /// These fields carry objects from one build step to the next. menu is made in BuildMenu, and
    /// the other two are made in Wire.
    /// </summary>
    private GameObject menu, gameControllerObject, uiObject;
    private GameControllerScript game;

    /// <summary>
    /// Statics are reset before anything is built. A second GameScene in the same process then
    /// starts from the declared values, not from what an earlier one left behind.
    /// </summary>
    public GameScene()
    {
        // This must come first, so that components added during Build see fresh static state.
        ResetStatics();
        scene = new Scene();
        Build();
    }

    /// <summary>The game's static fields as declared, taken before the first run changes them.</summary>
    private static readonly Dictionary<FieldInfo, object> declared = new Dictionary<FieldInfo, object>();

    /// <summary>
    /// A new program starts with the game's static fields as declared; a test may start several.
    /// </summary>
    private static void ResetStatics()
    {
        // Only the first call takes the snapshot. Every later call restores from it, so the
        // declared values are the ones seen when the first GameScene was built. The restore below
        // copies arrays with Array.Clone and lists through their type's constructor. Both copies
        // are shallow: the containers are new but hold the same items.
        if (declared.Count == 0)
        {
            // Every type in the game's assembly is scanned, except those whose names begin with
            // "<" and open generic definitions. Only static fields a run can assign are kept;
            // constants and readonly fields are skipped. DeclaredOnly makes each field be read
            // once, from the type that declares it.
            foreach (Type type in typeof(GameControllerScript).Assembly.GetTypes())
                if (!type.Name.StartsWith("<") && !type.IsGenericTypeDefinition)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!field.IsLiteral && !field.IsInitOnly)
                            declared[field] = field.GetValue(null);
        }
        // Lists and arrays are copied, so that a run cannot change the declared ones.
        foreach (KeyValuePair<FieldInfo, object> field in declared)
            field.Key.SetValue(null, field.Value is Array array ? array.Clone()
                : field.Value is System.Collections.IList ? Activator.CreateInstance(field.Key.FieldType, field.Value) : field.Value);
        // These two static collections are emptied directly rather than through the snapshot, so
        // sounds played and notifications scheduled by an earlier GameScene don't show up in this
        // one.
        AudioSource.played.Clear();
        NotificationManager.scheduled.Clear();
    }

    /// <summary>
    /// Builds the camera and audio, then the four builders, then Wire. Wire must come last: it
    /// looks up meshes that the builders put in texts, fills button targets by walking every object
    /// made so far, and links controllers to objects from all the builders.
    /// </summary>
    private void Build()
    {
        // The camera sits 10 units behind the origin on z. Everything else is built at z 0 except
        // the stones' start places.
        Node("Main Camera", null, 0, 0, -10).AddComponent<Camera>();

        // Audio: the one-shot source, the heartbeat source and the music.
        GameObject audio = Node("Audio", null);
        // The Audio node's own source is the one-shot source. The heartbeat source is a child and
        // goes into source2.
        audio.AddComponent<AudioSource>();
        AudioControllerScript sounds = audio.AddComponent<AudioControllerScript>();
        sounds.source2 = Node("Heart", audio).AddComponent<AudioSource>();
        // Reflection gives every public AudioClip field a clip named after the field, and every
        // public AudioClip[] field three such clips. No sound the controller names is left null.
        foreach (FieldInfo field in typeof(AudioControllerScript).GetFields())
        {
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(sounds, new AudioClip(field.Name));
            else if (field.FieldType == typeof(AudioClip[]))
                field.SetValue(sounds, new[] { new AudioClip(field.Name), new AudioClip(field.Name), new AudioClip(field.Name) });
        }
        // Music gets its own root node. Load plays it right after the scene loads.
        music = Node("Music", null).AddComponent<AudioSource>();
        music.clip = new AudioClip("music");

        BuildMenu();
        BuildTopBar();
        BuildRoundView();
        BuildPanels();
        Wire();
    }

    /// <summary>
    /// Declared here but assigned in Build; it stays private and is only used by Load and by
    /// game.mainMusic.
    /// </summary>
    private AudioSource music;

    // ---------------------------------------------------------------- menu

    private MainMenuControlScript mainMenu;
    /// <summary>
    /// The six language buttons, in the order given by the languages array in BuildMenu; Wire
    /// passes the array to LanguageControllerScript unchanged.
    /// </summary>
    private GameObject[] languageButtons;
    private GameObject dailyButton, dailyIcon, dailyBadge;
    private tk2dTextMesh dailyLabel;
    /// <summary>
    /// Text meshes keyed by node name. Wire looks up every localized label here, and the indexer
    /// throws if a name is missing, so renaming a Text node means changing Wire too.
    /// </summary>
    private readonly Dictionary<string, tk2dTextMesh> texts = new Dictionary<string, tk2dTextMesh>();

    /// <summary>
    /// Builds the five menu screens, the tab bar and the intro, then hands all of them to
    /// MainMenuControlScript at the end.
    /// </summary>
    private void BuildMenu()
    {
        menu = Node("Menu", null);
        menuScreens = Node("MenuScreens", menu);
        mainMenu = menuScreens.AddComponent<MainMenuControlScript>();

        // Screens are placed at x = 9.7 * (i - 2). That gives -19.4, -9.7, 0, 9.7 and 19.4, so
        // Levels, at index 2, sits at the origin.
        string[] screenNames = { "Settings", "Instructions", "Levels", "Daily", "Exit" };
        GameObject[] screens = new GameObject[5];
        for (int i = 0; i < 5; i++)
            screens[i] = Node(screenNames[i], menuScreens, 9.7f * (i - 2), 0);
        // Only the Daily screen gets an Animator; the other four screens have none.
        screens[3].AddComponent<Animator>();

        // Settings: sound, music and the six languages.
        Text("SoundLabel", screens[0], 0, 5.5f);
        // The target is null here. Wire later chooses the UI or the game controller depending on
        // whether UIController has a public method with this click name.
        soundButton = Button("SoundButton", screens[0], 0, 4.2f, null, "SoundsButton");
        Text("MusicLabel", screens[0], 0, 2.5f);
        musicButton = Button("MusicButton", screens[0], 0, 1.2f, null, "MusicButton");
        // In the order LanguageControllerScript highlights them by: English, German, Portuguese,
        // Spanish, French, Italian.
        string[] languages = { "English", "German", "Portuguese", "Spanish", "French", "Italian" };
        // Three buttons per row. The column i % 3 gives x -2.5, 0 or 2.5, and the row i / 3 gives
        // y -2 or -4.5. For example, French (i = 4) lands at (0, -4.5).
        languageButtons = new GameObject[6];
        for (int i = 0; i < 6; i++)
            languageButtons[i] = Button(languages[i], screens[0], -2.5f + 2.5f * (i % 3), -2f - 2.5f * (i / 3), null, "ChangeLanguage");

        Text("InstructionsTitle", screens[1], 0, 6.5f);
        Text("InstructionsText", screens[1], 0, 2f);
        Text("InstructionsVersion", screens[1], 0, -6f);

        // Levels: three buttons in the scene, GenerateLevelButtonsScript spawns the rest.
        Text("LevelsTitle", screens[2], 0, 7.2f);
        Text("UnlockLevel", screens[2], 0, 6.5f);
        Text("UnlocksAt", screens[2], 0, 5.8f);
        // LevelList is handed to both the generator and LevelControllerScript as the parent that
        // holds all level buttons.
        levelList = Node("LevelList", screens[2], 0, 4f);
        GameObject second = null;
        for (int i = 1; i <= 3; i++)
        {
            // The buttons are named "1", "2" and "3" and sit at x -2.2, 0 and 2.2. Each gets a
            // Label text, but only the first Label is kept in texts.
            GameObject button = Button(i.ToString(), levelList, -2.2f + 2.2f * (i - 1), 0, null, "LevelButton");
            Text("Label", button, 0, 0);
            if (i == 2)
                second = button;
        }
        // It is told 64 levels with 3 already present. 64 matches the length of the unlockCosts
        // array that Wire gives LevelControllerScript.
        GenerateLevelButtonsScript generator = levelList.AddComponent<GenerateLevelButtonsScript>();
        generator.numberOfLevels = 64;
        generator.alreadySpawnedButtons = 3;
        // The middle button, "2", serves as the template for the buttons the generator adds.
        generator.prefabButton = second;
        levelList.AddComponent<LevelSelectionScrollingScript>();
        menuHand = Sprite("MenuHand", screens[2], -2.9f, 3.3f);
        menuHand.AddComponent<Animator>();

        // Daily: the button with its label, shown once the intro has ended.
        Text("DailyTitle", screens[3], 0, 6.5f);
        // The Daily content is kept in its own node so it can be hidden as a whole here and shown
        // later as one of mainMenu.gameScreens.
        GameObject dailyContent = Node("DailyContent", screens[3]);
        dailyIcon = Sliced("DailyIcon", dailyContent, 0, 3f);
        dailyIcon.AddComponent<Animator>();
        Sprite("DailyShine", dailyIcon, 0, 0);
        // Built without the Bg child. The button carries its own sliced sprite instead, and it
        // also sends separate press and release messages besides its click.
        dailyButton = Button("DailyButton", dailyContent, 0, 0, null, "DailyButton", false);
        dailyButton.GetComponent<tk2dUIItem>().SendMessageOnDownMethodName = "DailyButtonDown";
        dailyButton.GetComponent<tk2dUIItem>().SendMessageOnUpMethodName = "DailyButtonUp";
        dailyButton.AddComponent<tk2dSlicedSprite>();
        dailyButton.AddComponent<Animator>();
        Sprite("DailyGlow", dailyButton, 0, 0);
        // This one mesh, with room for 40 characters, becomes mainMenu.timerMesh, game.timerMesh
        // and language.getHints in Wire.
        dailyLabel = Text("DailyLabel", dailyButton, 0, -1.2f, 40);
        Text("DailyUse", dailyContent, 0, -2.5f);
        // Child order matters here. DailyIcon, DailyButton and DailyUse come first, so
        // StarParticles is dailyContent's child 3, which mainMenu.particleStars fetches by index.
        // DailyParticles, child 4, is found by name in Wire.
        Node("StarParticles", dailyContent).AddComponent<ParticleSystem>();
        Node("DailyParticles", dailyContent).AddComponent<ParticleSystem>();
        dailyContent.SetActive(false);

        // Exit: the question, whose yes quits and whose no goes back to the levels.
        Text("ExitTitle", screens[4], 0, 5f);
        Text("ReallyExit", screens[4], 0, 3.5f);
        Text("YesExitLabel", Button("YesExit", screens[4], -1.5f, 1f, null, "ExitGame"), 0, 0);
        // This is the only content button with an explicit target: menuScreens, which holds
        // MainMenuControlScript. Wire leaves such buttons alone.
        Text("NoExitLabel", Button("NoExit", screens[4], 1.5f, 1f, menuScreens, "ToThird"), 0, 0);

        // An inactive text mesh that becomes mainMenu.count.
        GameObject debugCount = Node("DebugCount", menuScreens);
        debugCount.AddComponent<tk2dTextMesh>();
        debugCount.SetActive(false);
        GameObject particle = Node("MenuParticles", menuScreens);

        // The tab bar: each tab scales, its icon slides and shows its on or off look.
        GameObject bar = Node("MenuBar", menu, 0, -8.6f);
        string[] tabs = { "SettingsTab", "InstructionsTab", "LevelsTab", "DailyTab", "ExitTab" };
        string[] targets = { "ToFirst", "ToSecond", "ToThird", "ToFourth", "ToFifth" };
        GameObject[] tabButtons = new GameObject[5];
        GameObject[] tabIcons = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Tabs sit at x = -3.9 + 1.95 * i, so from -3.9 to 3.9. Each sends ToFirst..ToFifth
            // straight to menuScreens.
            tabButtons[i] = Button(tabs[i], bar, -3.9f + 1.95f * i, 0, menuScreens, targets[i], false);
            tabButtons[i].AddComponent<Animator>();
            // The icon is named after the tab, such as SettingsTab to SettingsIcon. Its Off child
            // comes before its On child.
            tabIcons[i] = Sprite(tabs[i].Replace("Tab", "Icon"), tabButtons[i], 0, 0);
            tabIcons[i].AddComponent<Animator>();
            Sprite("Off", tabIcons[i], 0, 0);
            Sprite("On", tabIcons[i], 0, 0);
        }
        // The badge sits on the Daily tab (index 3), up and to the right of it, and becomes
        // game.dailyVykricnik.
        dailyBadge = Sprite("DailyBadge", tabButtons[3], 0.5f, 0.5f);
        dailyBadge.AddComponent<Animator>();

        introScreen = Sprite("IntroScreen", menu, 0, 0);
        Sprite("IntroLogo", introScreen, 0, 2f).AddComponent<Animator>();
        GameObject introAlpha = Sprite("IntroAlpha", menu, 0, 0);
        introAlpha.SetActive(false);

        // Holds four entries: the intro, Instructions, Levels and the Daily content. The Settings
        // and Exit screens are not among them.
        mainMenu.gameScreens = new[] { introScreen, screens[1], screens[2], dailyContent };
        mainMenu.bottomButtonsGraphics = tabIcons;
        mainMenu.screens = screens;
        mainMenu.particle = particle;
        mainMenu.bottomButtons = tabButtons;
        mainMenu.dailyGraphics = dailyIcon;
        mainMenu.timerMesh = dailyLabel;
        // Index 3 of dailyContent is StarParticles, which depends on the order its children were
        // created in.
        mainMenu.particleStars = dailyContent.transform.GetChild(3).GetComponent<ParticleSystem>();
        mainMenu.count = debugCount.GetComponent<tk2dTextMesh>();
        mainMenu.handMenu = menuHand;
        mainMenu.introParticles = Node("IntroParticles", menu).AddComponent<ParticleSystem>();
        mainMenu.introAlphaScreen = introAlpha;
    }

    /// <summary>
    /// Shows the hint and star counts. Each count mesh holds up to 6 characters.
    /// </summary>
    private void BuildTopBar()
    {
        GameObject top = Node("TopBar", null, 0, 8.6f);
        // Wire finds HintIcon and StarIcon by name across the whole scene. Find returns the first
        // match, so these names must stay unique.
        Sprite("HintIcon", top, -3.8f, 0).AddComponent<AlphaColorController>().alpha = 1f;
        hintCount = Text("HintCount", top, -3f, 0, 6);
        Sprite("StarIcon", top, 3f, 0);
        starCount = Text("StarCount", top, 3.8f, 0, 6);
    }

    // ---------------------------------------------------------------- round view

    private GameObject hintsButton, letters, bottomTable, dailyBar, magentExit, yellowExit;
    private ItemsFromBarController[] rewards = new ItemsFromBarController[6];
    private GameObject timerBg;

    /// <summary>
    /// Builds the in-round view: header, slots, stones, bottom table and rewards. It ends inactive.
    /// </summary>
    private void BuildRoundView()
    {
        roundView = Node("RoundView", null);
        Sprite("Photo", roundView, 0, 3.4f).AddComponent<AlphaColorController>().alpha = 1f;
        Text("LevelLabel", roundView, 0, 7.3f);
        // The timer text sits on its background at (3.6, 7.3). Both go to the game controller
        // separately.
        timerBg = Sliced("TimerBg", roundView, 3.6f, 7.3f);
        timer = Text("Timer", roundView, 3.6f, 7.3f, 6);
        Button("PauseButton", roundView, -4.3f, 7.3f, null, "Pause");
        // The two exit buttons share one position and one click, AskQuit. LevelControllerScript
        // gets them as magentExit and yellowExit.
        magentExit = Button("ExitButton", roundView, -3f, 7.3f, null, "AskQuit");
        yellowExit = Button("DailyExit", roundView, -3f, 7.3f, null, "AskQuit");
        hintsButton = Button("HintsButton", roundView, -4.2f, 1.2f, null, "OpenHints");
        Text("CreditLabel", Button("CreditButton", roundView, 4.2f, 1.2f, null, "ShowCredit"), 0, -0.6f);

        // Two rows of nine slots: "1".."9" and "10".."18".
        GameObject slots = Node("Slots", roundView);
        for (int i = 0; i < 9; i++)
        {
            // Slots are placed at x = -4 + i, from -4 to 4. The first row is at y -0.4 and the
            // second at -1.6. Each slot has no Bg child and carries its own sliced sprite.
            firstRow[i] = Button((i + 1).ToString(), slots, -4f + i, -0.4f, null, "RemoveLastStone", false);
            firstRow[i].AddComponent<tk2dSlicedSprite>();
            secondRow[i] = Button((i + 10).ToString(), slots, -4f + i, -1.6f, null, "RemoveLastStoneSecondRow", false);
            secondRow[i].AddComponent<tk2dSlicedSprite>();
        }

        // The 12 stones, then their tray places where ButtonMovingScript.Start lays them out.
        letters = Node("Letters", roundView, 1.4f, -4.4f);
        for (int i = 0; i < 12; i++)
        {
            GameObject stone = Button("Letter" + (i + 1), letters, 0, 0, null, "SetGameObject", false);
            Sliced("Stone", stone, 0, 0);
            // The letter mesh holds 2 characters. Only the first stone's "Letter" ends up in
            // texts.
            Text("Letter", stone, 0, 0, 2);
            stones[i] = stone.AddComponent<ButtonControllerScript>();
        }
        for (int i = 0; i < 12; i++)
            stones[i].starterPosition = Node("Start" + (i + 1), letters, -4.9f + 1.4f * (i % 6), i < 6 ? 0.9f : -0.7f, -0.5f).transform;

        // The bottom table: five lights for the daily rounds, the reward items and the daily bar.
        bottomTable = Node("BottomTable", roundView, 0, -7.3f);
        Sliced("TableBg", bottomTable, 0, 0);
        // Five lights at x -3, -1.5, 0, 1.5 and 3. Their alpha is 0, so they start invisible.
        for (int i = 1; i <= 5; i++)
            Sliced("Light" + i, bottomTable, -3f + 1.5f * (i - 1), 0.9f).GetComponent<tk2dSlicedSprite>().color = new Color(1, 1, 1, 0);
        dailyBar = Node("DailyBar", roundView, 0, -7.3f);
        dailyBar.AddComponent<Animator>();
        Sliced("DailyBarLeft", dailyBar, -2.5f, 0).AddComponent<AlphaSlicedSpriteController>().alpha = 1f;
        Sliced("DailyBarRight", dailyBar, 2.5f, 0);
        // DailyBarLeft and DailyBarRight are children 0 and 1. Wire passes them by these indices
        // as yellowBottomBar, so both start hidden.
        dailyBar.transform.GetChild(0).gameObject.SetActive(false);
        dailyBar.transform.GetChild(1).gameObject.SetActive(false);

        GameObject items = Node("Rewards", roundView, 0, -7.3f);
        string[] names = { "RewardHint1", "RewardHint2", "RewardHint3", "RewardHint4", "RewardHint5", "RewardStar" };
        for (int i = 0; i < 6; i++)
        {
            // Homes are placed at x = -3.75 + 1.5 * i, from -3.75 to 3.75 at y -0.9. The item is
            // made in the same parent at its home's coordinates, so it starts on its home.
            GameObject home = Node(names[i] + "Home", items, -3.75f + 1.5f * i, -0.9f);
            GameObject item = Sprite(names[i], items, home.transform.localPosition.x, -0.9f);
            ItemsFromBarController reward = item.AddComponent<ItemsFromBarController>();
            reward.starterPosition = home.transform;
            reward.sprite = item.GetComponent<tk2dSprite>();
            reward.text = Text("Text", item, 0, 0.5f, 4);
            reward.text2 = Text("StarText", item, 0, 0.5f, 4);
            // Both particle fields point to the same system.
            reward.particleHint = reward.particleStar = Node("Particles", item).AddComponent<ParticleSystem>();
            // Only the last item, RewardStar, counts as a star, and only it gets the extra
            // Animator and rotation below.
            reward.isStar = i == 5;
            // Every reward starts inactive.
            item.SetActive(false);
            rewards[i] = reward;
        }
        rewards[5].gameObject.AddComponent<Animator>();
        rewards[5].gameObject.AddComponent<BottomStarRotation>();

        // Placed at y -9, below the round's other content.
        hand = Sprite("Hand", roundView, 4.8f, -9f);
        hand.AddComponent<Animator>();
        roundView.SetActive(false);
    }

    // ---------------------------------------------------------------- panels

    private GameObject correctPanel, wrongPanel, completedPanel, tutorialPanel, welcomePanel, pausePanel, restartButton, continueButton;
    private GameObject[] hintButtons = new GameObject[3];

    /// <summary>
    /// Builds the overlay panels and the prefabs, and records in the three dictionaries how the
    /// animated panels show their parts.
    /// </summary>
    private void BuildPanels()
    {
        GameObject panels = Node("Panels", null);

        hintsPanel = Node("HintsPanel", panels, 0, 3.2f);
        Text("HintsTitle", hintsPanel, 0, 2.4f);
        for (int i = 0; i < 3; i++)
        {
            string[] methods = { "AddOneLetter", "RemoveWrongLetter", "SolveAll" };
            // The three hint buttons sit at x -3, 0 and 3 and send AddOneLetter, RemoveWrongLetter
            // and SolveAll in that order. Each has a Use label, but only the first Use is kept in
            // texts.
            hintButtons[i] = Button("Hint" + (i + 1), hintsPanel, -3f + 3f * i, 0.6f, null, methods[i]);
            Text("Use", hintButtons[i], 0, 0);
            // Each description sits under its button and holds up to 30 characters.
            Text("Hint" + (i + 1) + "Text", hintsPanel, -3f + 3f * i, -0.6f, 30);
        }
        Button("CloseHints", hintsPanel, 4.2f, 2.4f, null, "CloseHints");

        correctPanel = Node("CorrectPanel", panels, 0, 3.2f);
        correctPanel.AddComponent<Animator>();
        Text("RewardCount", correctPanel, 1f, 0.2f, 4);
        GameObject correctGroup = Node("CorrectGroup", correctPanel);
        Text("CorrectTitle", correctGroup, 0, 1.6f);
        Text("NextLabel", Button("NextButton", correctGroup, 0, -1.6f, null, "NextRound"), 0, 0);
        GameObject rewardGroup = Node("RewardGroup", correctPanel);
        Text("RewardLabel", rewardGroup, -1f, 0.2f);
        GameObject rewardSpot = Node("RewardSpot", rewardGroup, 2f, 0.2f);
        Node("CorrectParticles", correctPanel).AddComponent<ParticleSystem>();
        Sprite("Shine", correctPanel, 0, 0);
        // The time-out title shares CorrectTitle's spot, and the restart and continue buttons
        // share NextButton's spot. All three are recorded as shown only after EndIn.
        shownOnlyAfter[Text("TimeOutTitle", correctPanel, 0, 1.6f).gameObject] = "EndIn";
        // After a time-out the game shows one button: restart, or in the daily continue, which
        // stays active for the game to give it its look (sprite 11). The time-out clip starts
        // with neither.
        restartButton = Button("RestartButton", correctPanel, 0, -1.6f, null, "TimeOutButton");
        Text("RestartLabel", restartButton, 0, 0);
        shownOnlyAfter[restartButton] = "EndIn";
        continueButton = Button("ContinueButton", correctPanel, 0, -1.6f, null, "TimeOutButton");
        shownOnlyAfter[continueButton] = "EndIn";
        shownWithLook[continueButton] = 11;
        // The action stored for EndIn hides restart and sets continue's Bg to sprite 0. After it,
        // the game still has to show restart or give continue its sprite 11.
        correctPanel.GetComponent<Animator>().clips["EndIn"] = () =>
        {
            restartButton.SetActive(false);
            continueButton.GetComponentInChildren<tk2dSlicedSprite>().SetSprite(0);
        };
        animatedPanels[correctPanel] = new[] { "In", "EndIn" };

        // The wrong-answer panel sits higher, at y 5.6, and has just a title and an In trigger.
        wrongPanel = Node("WrongPanel", panels, 0, 5.6f);
        wrongPanel.AddComponent<Animator>();
        Text("WrongTitle", wrongPanel, 0, 0);
        animatedPanels[wrongPanel] = new[] { "In" };

        completedPanel = Node("CompletedPanel", panels, 0, 3f);
        completedPanel.AddComponent<Animator>();
        Text("CompletedCount", completedPanel, 1f, 0.4f, 4);
        // Starts hidden and carries ContinueButtonEnabler.
        GameObject completedContinue = Button("CompletedContinue", completedPanel, 0, -2.4f, null, "CompletedContinue");
        completedContinue.AddComponent<ContinueButtonEnabler>();
        completedContinue.SetActive(false);
        Sprite("Ribbon", completedPanel, 0, 2.6f);
        Node("CompletedParticles", completedPanel).AddComponent<ParticleSystem>();
        Text("WellDoneTitle", completedPanel, 0, 1.8f);
        // The only text given a starting value in this builder.
        Text("TimeBonusCount", completedPanel, 1f, -0.8f, 4).text = "0";
        Text("RewardWellDone", completedPanel, -1f, 0.4f);
        Text("TimeBonusLabel", completedPanel, -1f, -0.8f);
        Node("StarSpot", completedPanel, 2.2f, 0.4f);
        Node("HintSpot", completedPanel, 2.2f, 0.4f);
        Sprite("Tick", completedPanel, 0, 2.6f).AddComponent<Animator>();
        // Child 10 of the completed panel is Tick: eleven children come before TimeBonusHints.
        // Adding or reordering earlier children moves this component to another node.
        completedPanel.transform.GetChild(10).gameObject.AddComponent<FajkaBoolHolderScript>();
        Text("TimeBonusHints", completedPanel, 2.2f, -0.8f, 4);
        Node("TimeBonusSpot", completedPanel, 2.2f, -0.8f);
        animatedPanels[completedPanel] = new[] { "In", "InPassed", "InReward" };

        tutorialPanel = Node("TutorialPanel", panels, 0, 4.5f);
        tutorialPanel.AddComponent<Animator>();
        Text("TutorialTitle", tutorialPanel, 0, 1f);
        Text("TutorialText", tutorialPanel, 0, 0);
        // Has an alpha controller set to 1.
        Text("TapToContinue", tutorialPanel, 0, -1.2f).gameObject.AddComponent<AlphaTextComtroller>().alpha = 1f;
        animatedPanels[tutorialPanel] = new[] { "In" };

        welcomePanel = Node("WelcomePanel", panels, 0, 0);
        welcomePanel.AddComponent<Animator>();
        Text("WelcomeTitle", welcomePanel, 0, 2f);
        Text("WelcomeQuestion", welcomePanel, 0, 1f);
        Text("WelcomeYesLabel", Button("WelcomeYes", welcomePanel, -1.5f, -0.5f, null, "TutorialYes"), 0, 0);
        Text("WelcomeNoLabel", Button("WelcomeNo", welcomePanel, 1.5f, -0.5f, null, "TutorialNo"), 0, 0);
        animatedPanels[welcomePanel] = new[] { "In" };

        pausePanel = Node("PausePanel", panels, 0, 0);
        pausePanel.AddComponent<Animator>();
        Text("PauseTitle", pausePanel, 0, 4f);
        Text("ResumeLabel", Button("Resume", pausePanel, 0, 2.4f, null, "Resume"), 0, 0);
        // Carries RestartMenuDisabler and sends AskRestart.
        GameObject pauseRestart = Button("PauseRestart", pausePanel, 0, 1f, null, "AskRestart");
        pauseRestart.AddComponent<RestartMenuDisabler>();
        Text("PauseRestartLabel", pauseRestart, 0, 0);
        Text("PauseMenuLabel", Button("PauseMenu", pausePanel, 0, -0.4f, null, "AskQuit"), 0, 0);
        // Wire finds these two copies by name under the pause panel and hands them to the game
        // controller.
        Button("PauseSound", pausePanel, -1.2f, -2f, null, "SoundsButton");
        Button("PauseMusic", pausePanel, 1.2f, -2f, null, "MusicButton");
        animatedPanels[pausePanel] = new[] { "In" };

        // The quit and restart titles and texts overlap at the same spots. Wire gives UIController
        // all four objects to switch between. The panel has no Animator, so it isn't in
        // animatedPanels, and it starts inactive.
        askPanel = Node("AskPanel", panels, 0, 0);
        Text("QuitTitle", askPanel, 0, 2f);
        Text("QuitText", askPanel, 0, 1f);
        Text("RestartTitle", askPanel, 0, 2f);
        Text("RestartText", askPanel, 0, 1f);
        Text("YesLabel", Button("Yes", askPanel, -1.5f, -0.6f, null, "AskYes"), 0, 0);
        Text("NoLabel", Button("No", askPanel, 1.5f, -0.6f, null, "AskNo"), 0, 0);
        askPanel.SetActive(false);
        // askPanel comes before pausePanel, so while both are up, a tap reaches only askPanel's
        // buttons.
        coveringPanels = new[] { askPanel, pausePanel };

        // The whole credit panel is one button, so a tap on it sends HideCredit. Its text holds up
        // to 120 characters and goes to LicenseSetter.
        creditPanel = Button("CreditPanel", panels, 0, 3.2f, null, "HideCredit");
        creditPanel.AddComponent<LicenseSetter>().textMesh = Text("CreditText", creditPanel, 0, 0, 120);
        creditPanel.SetActive(false);

        alphaScreen = Sprite("AlphaScreen", panels, 0, 0);
        alphaScreen.AddComponent<AlphaSpriteController>();
        alphaScreen.SetActive(false);

        // Prefabs: not in the scene, copied by PullingController and LevelControllerScript.
        GameObject prefabs = Node("Prefabs", null);
        prefabs.SetActive(false);
        // Has the same Stone and Letter layout as a round's stones, but with
        // InstantiatedLetterScript and no UI item or collider. PullingController and
        // ButtonMovingScript both get it in Wire.
        GameObject letterCopy = Node("LetterCopy", prefabs);
        letterCopy.AddComponent<InstantiatedLetterScript>();
        Sliced("Stone", letterCopy, 0, 0);
        Text("Letter", letterCopy, 0, 0, 2);
        hintFly = Sprite("HintFly", prefabs, 0, 0);
        hintFly.AddComponent<HintMovingScript>();
        this.letterCopy = letterCopy;
    }

    private GameObject hintFly, letterCopy;

    // ---------------------------------------------------------------- the game's controllers

    private void Wire()
    {
        // Five game controllers share this one object, so any button whose click goes to the game
        // controller reaches all of them.
        gameControllerObject = Node("GameController", null);
        LanguageControllerScript language = gameControllerObject.AddComponent<LanguageControllerScript>();
        levels = gameControllerObject.AddComponent<LevelControllerScript>();
        game = gameControllerObject.AddComponent<GameControllerScript>();
        ButtonMovingScript moving = gameControllerObject.AddComponent<ButtonMovingScript>();
        gameControllerObject.AddComponent<NotificationSender>();
        Node("LetterPool", null).AddComponent<PullingController>().letterPrefab = letterCopy;
        uiObject = Node("UI", null);
        UIController ui = uiObject.AddComponent<UIController>();

        // Buttons without a target send to the game controller, or to the UI for the panels.
        foreach (GameObject o in scene.gameObjects)
        {
            tk2dUIItem item = o.GetComponent<tk2dUIItem>();
            if (item != null && item.sendMessageTarget == null)
                item.sendMessageTarget = typeof(UIController).GetMethod(item.SendMessageOnClickMethodName) != null ? uiObject : gameControllerObject;
        }

        language.languageButtons = languageButtons;
        language.instructions = texts["InstructionsTitle"];
        language.instructionsText = texts["InstructionsText"];
        language.instructionsVersion = texts["InstructionsVersion"];
        language.daily = texts["DailyTitle"];
        language.exitCelebrity = texts["ExitTitle"];
        language.reallyExit = texts["ReallyExit"];
        language.yesExit = texts["YesExitLabel"];
        language.noExit = texts["NoExitLabel"];
        language.unlocksAt = texts["UnlocksAt"];
        language.getHints = dailyLabel;
        language.welcome = texts["WelcomeTitle"];
        language.doYouWantTutorial = texts["WelcomeQuestion"];
        language.iWantTutorial = texts["WelcomeYesLabel"];
        language.iDontWantTutorial = texts["WelcomeNoLabel"];
        language.tapToContinue = texts["TapToContinue"];
        language.fillInTheRightPlace = texts["TutorialTitle"];
        language.fillInTheRightTextInside = texts["TutorialText"];
        language.levels = texts["LevelsTitle"];
        language.next = texts["NextLabel"];
        language.continueMesh = texts["ResumeLabel"];
        language.restart = texts["PauseRestartLabel"];
        language.menu = texts["PauseMenuLabel"];
        language.sound = texts["SoundLabel"];
        language.music = texts["MusicLabel"];
        // The hint buttons' Use meshes are reached through GetComponentInChildren because texts
        // holds only the first Use. Each button's only other child, Bg, has no text mesh.
        language.use = new[] { hintButtons[0].GetComponentInChildren<tk2dTextMesh>(), hintButtons[1].GetComponentInChildren<tk2dTextMesh>(),
            hintButtons[2].GetComponentInChildren<tk2dTextMesh>(), texts["DailyUse"] };
        language.license = texts["CreditLabel"];
        language.reward = texts["RewardLabel"];
        language.timeBonus = texts["TimeBonusLabel"];
        language.correctAnswer = texts["CorrectTitle"];
        language.wrongAnswer = texts["WrongTitle"];
        language.pause = texts["PauseTitle"];
        language.Hints = texts["HintsTitle"];
        language.Hints1 = texts["Hint1Text"];
        language.Hints2 = texts["Hint2Text"];
        language.Hints3 = texts["Hint3Text"];
        language.Yes = texts["YesLabel"];
        language.No = texts["NoLabel"];
        language.QuitToMenu = texts["QuitTitle"];
        language.QuitToMenuTextInside = texts["QuitText"];
        language.TimeOut = texts["TimeOutTitle"];
        language.rewardWellDOne = texts["RewardWellDone"];
        language.wellDOne = texts["WellDoneTitle"];
        language.restartTimeOut = texts["RestartLabel"];
        language.unlockLevel = texts["UnlockLevel"];
        language.restartAsk = texts["RestartTitle"];
        language.restartAreYouSure = texts["RestartText"];

        levels.letterButtons = Array.ConvertAll(stones, s => s.gameObject);
        levels.lettersPlacesFirstRow = firstRow;
        levels.lettersPlacesSecondRow = secondRow;
        levels.letters = letters;
        levels.bottomTable = bottomTable;
        levels.roundView = roundView;
        levels.yellowExit = yellowExit;
        levels.magentExit = magentExit;
        // Relies on DailyBarLeft and DailyBarRight being the daily bar's first two children.
        levels.yellowBottomBar = new[] { dailyBar.transform.GetChild(0).gameObject, dailyBar.transform.GetChild(1).gameObject };
        levels.hintsPanel = hintsPanel;
        levels.pausePanel = pausePanel;
        levels.hintIconPrefab = hintFly;
        levels.roundSeconds = 90;
        levels.menu = menu;
        levels.alphaScreen = alphaScreen;
        levels.levelButtons = levelList.transform;
        // Level i costs 2 * i: the first level costs 0, the tenth 18 and the last, i = 63, costs
        // 126.
        levels.unlockCosts = new int[64];
        for (int i = 0; i < 64; i++)
            levels.unlockCosts[i] = 2 * i;

        game.music = musicButton;
        game.sounds = soundButton;
        // Find's root limits the search to the pause panel's subtree.
        game.musicInPauseMenu = Find(pausePanel, "PauseMusic");
        game.soundsInPauseMenu = Find(pausePanel, "PauseSound");
        game.timerObject = timer.gameObject;
        game.hintMesh = hintCount;
        game.timerMesh = dailyLabel;
        game.dailyGraphics = dailyButton;
        game.dailyVykricnik = dailyBadge;
        game.mainMenuScript = mainMenu;
        game.starsMesh = starCount;
        // The Daily button's parent is dailyContent, so DailyParticles is found in the Daily
        // screen.
        game.dailyParticles = Find(dailyButton.transform.parent.gameObject, "DailyParticles").GetComponent<ParticleSystem>();
        game.timerBg = timerBg;
        game.hand = hand;
        game.tutorialScreen = tutorialPanel;
        game.wrongAnswer = wrongPanel;
        game.correctAnswer = correctPanel;
        game.completed = completedPanel;
        game.hintPos = hintsButton.transform;
        game.firstHintPos = hintButtons[0].transform;
        game.secondHintPos = hintButtons[1].transform;
        game.thirdHintPos = hintButtons[2].transform;
        game.hint1 = rewards[0];
        game.hint2 = rewards[1];
        game.hint3 = rewards[2];
        game.hint4 = rewards[3];
        game.hint5 = rewards[4];
        game.star = rewards[5];
        // The first four rewards fly to the correct panel's RewardSpot. The fifth flies to
        // HintSpot and the star to StarSpot, both on the completed panel.
        for (int i = 0; i < 4; i++)
            rewards[i].targetPosition = Find(correctPanel, "RewardSpot").transform;
        rewards[4].targetPosition = Find(completedPanel, "HintSpot").transform;
        rewards[5].targetPosition = Find(completedPanel, "StarSpot").transform;
        // With a null root, Find returns the first match in the whole scene.
        game.hintTarget = Find(null, "HintIcon").transform;
        game.starTarget = Find(null, "StarIcon").transform;
        game.levelText = texts["LevelLabel"];
        game.mainMusic = music;
        game.hintTimeRewardPos = Find(completedPanel, "TimeBonusSpot").transform;
        game.hintTimeReward = texts["TimeBonusHints"];
        game.restartButton = restartButton;
        game.continueButton = continueButton;

        moving.firstRow = firstRow;
        moving.secondRow = secondRow;
        moving.letters = stones;
        moving.levelController = levels;
        moving.LetterPrefab = letterCopy;

        mainMenu.welcomeScreenAnimator = welcomePanel.GetComponent<Animator>();
        // The hints panel is hidden only after its controller is attached.
        HintButtonsController hints = hintsPanel.AddComponent<HintButtonsController>();
        hints.hint1Button = hintButtons[0];
        hints.hint2Button = hintButtons[1];
        hints.hint3Button = hintButtons[2];
        hints.levelController = levels;
        hintsPanel.SetActive(false);
        HandControllerScript handController = hand.AddComponent<HandControllerScript>();
        handController.nextLevelButton = Find(correctPanel, "NextButton").transform;

        // UIController gets the four overlapping ask-panel objects, so it can show either the quit
        // pair or the restart pair.
        ui.mainMenu = mainMenu;
        ui.levelController = levels;
        ui.creditPanel = creditPanel;
        ui.askPanel = askPanel;
        ui.quitTitle = texts["QuitTitle"].gameObject;
        ui.quitText = texts["QuitText"].gameObject;
        ui.restartTitle = texts["RestartTitle"].gameObject;
        ui.restartText = texts["RestartText"].gameObject;
    }

    /// <summary>Loads the scene; its music plays on awake.</summary>
    public void Load()
    {
        // The scene loads before the music is started.
        scene.Load();
        music.Play();
    }

    // ---------------------------------------------------------------- helpers

    private GameObject Node(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject node = new GameObject(name);
        if (parent != null)
            node.transform.parent = parent.transform;
        node.transform.localPosition = new Vector3(x, y, z);
        return node;
    }

    private GameObject Sprite(string name, GameObject parent, float x, float y)
    {
        GameObject sprite = Node(name, parent, x, y);
        sprite.AddComponent<tk2dSprite>();
        return sprite;
    }

    private GameObject Sliced(string name, GameObject parent, float x, float y)
    {
        GameObject sprite = Node(name, parent, x, y);
        sprite.AddComponent<tk2dSlicedSprite>();
        return sprite;
    }

    /// <summary>
    /// Registers the mesh under its node name only if that name isn't taken yet. When names repeat,
    /// such as Letter, Use or Label, texts keeps the first one made.
    /// </summary>
    private tk2dTextMesh Text(string name, GameObject parent, float x, float y, int maxChars = 16)
    {
        tk2dTextMesh text = Node(name, parent, x, y).AddComponent<tk2dTextMesh>();
        text.maxChars = maxChars;
        if (!texts.ContainsKey(name))
            texts[name] = text;
        return text;
    }

    /// <summary>A button: collider, UI item and, unless told otherwise, a sliced sprite child.</summary>
    private GameObject Button(string name, GameObject parent, float x, float y, GameObject target, string click, bool background = true)
    {
        GameObject button = Node(name, parent, x, y);
        button.AddComponent<BoxCollider>();
        tk2dUIItem item = button.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = click;
        if (background)
            Sliced("Bg", button, 0, 0);
        return button;
    }

    /// <summary>
    /// Returns the first object with the given name, in scene.gameObjects order, that is the root
    /// or lies under it, or null if none does.
    /// </summary>
    public GameObject Find(GameObject root, string name)
    {
        foreach (GameObject o in scene.gameObjects)
            if (o.name == name && (root == null || IsUnder(o, root)))
                return o;
        return null;
    }

    /// <summary>
    /// Walks up from o itself, so an object counts as under itself.
    /// </summary>
    public static bool IsUnder(GameObject o, GameObject root)
    {
        for (Transform t = o.transform; t != null; t = t.parent)
            if (t.gameObject == root)
                return true;
        return false;
    }
}

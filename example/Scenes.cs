// Builds the game's scenes as the Unity editor would have saved them: the objects, their scripts and
// the fields Unity sets before Awake. The art is missing, so every sprite is blank.
using System;
using System.IO;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Builds scenes in code by creating GameObjects and filling in the fields of the game's scripts,
/// using the helpers Obj, Camera, Sprite, Text and Button. Register gives Engine one builder per
/// scene name, and Engine calls that builder when the scene is built. Every screen is a root object
/// with a Camera, and its controls are children of that object; Host.Show and Host.Cell depend on
/// this layout. Only the loading and table cameras start active. Level and word data come from JSON
/// files that Data reads from a Data folder next to the program. LoadTestIds and TableDifficulty
/// are read when a scene is built, so setting them before a load changes that load.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Copied into the Manager by BuildGame.
    /// </summary>
    public const string InMenuAdZone = "menu-video";
    public const string InGameAdZone = "game-video";

    /// <summary>
    /// 33 letters. Each one is a sprite name in Collection and also the sprite of one editor key,
    /// so a sprite's name gives the letter it shows.
    /// </summary>
    public static readonly string[] Letters = { "ئ", "ا", "ب", "پ", "ت", "ث", "ج", "چ", "ح", "خ", "د", "ذ", "ر", "ز", "ژ", "س", "ش", "ص", "ض", "ط", "ظ", "ع", "غ", "ف", "ق", "ک", "گ", "ل", "م", "ن", "و", "ه", "ی" };

    /// <summary>
    /// 55 names in all: the 33 letters, 10 named sprites, and Back, UpBanner and DownBanner for
    /// each of episodes 1 to 4.
    /// </summary>
    private static readonly string[] SpriteNames = Letters.Concat(new[]
    {
        "Blank", "VideoIcon", "VideoIconTransparent", "LockedLevel", "UnlockedLevel", "CompletedLevel",
        "TableCheckButton", "PopupOkButton", "WordEditor", "WordEditorSelected"
    }).Concat(Enumerable.Range(1, 4).SelectMany(i => new[] { "Episode" + i + "Back", "Episode" + i + "UpBanner", "Episode" + i + "DownBanner" })).ToArray();

    /// <summary>
    /// One collection shared by every sprite that Sprite makes. Its definitions carry only names.
    /// </summary>
    private static readonly tk2dSpriteCollectionData Collection = new tk2dSpriteCollectionData
    {
        spriteDefinitions = SpriteNames.Select(n => new tk2dSpriteDefinition { name = n }).ToArray()
    };

    /// <summary>
    /// The LoadTest lambda reads this field each time the scene is built, not when Register runs.
    /// </summary>
    public static int[] LoadTestIds = new int[0];
    /// <summary>
    /// Copied into the Table when its scene is built.
    /// </summary>
    public static int TableDifficulty = 1;

    public static void Register()
    {
        Engine.RegisterScene("Loading", BuildLoading);
        Engine.RegisterScene("Scene", BuildGame);
        Engine.RegisterScene("LoadTest", () => Obj("LoadTest", null).AddComponent<LoadTest>().Ids = LoadTestIds);
        Engine.RegisterScene("Table", BuildTable);
    }

    public static T Data<T>(string file)
    {
        // The path is based on the program's base directory, not the working directory. A missing
        // file throws, and LitJson maps the JSON text into T.
        return JsonMapper.ToObject<T>(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", file)));
    }

    private static void BuildLoading()
    {
        var camera = Camera("LoadingCamera", true);
        // The loading text starts at "0".
        Obj("SceneLoader", null).AddComponent<SceneLoader>().LoadingText = Text("LoadingText", camera, "0");
    }

    private static void BuildGame()
    {
        // The Manager sits on a root object with no Camera, so Host.Show does not list it.
        var managerObject = Obj("Manager", null);
        var manager = managerObject.AddComponent<Manager>();
        manager.GoogleA = managerObject.AddComponent<GoogleAnalyticsV4>();
        manager.LvlDatas = Data<LevelDataUpdater>("Levels.json");
        manager.InMenuAdZone = InMenuAdZone;
        manager.InGameAdZone = InGameAdZone;
        manager.PatchNames = new[] { "com.chelpus.lackypatch", "com.dimonvideo.luckypatcher", "com.android.vending.billing.InAppBillingService.LUCK" };
        manager.b = Encoding.ASCII.GetBytes("StandInSaveKey16");
        manager.prjNumber = "000000000000";
        manager.oneSignalAppId = "stand-in-app-id";

        var soundObject = Obj("SoundManager", null);
        // Only the music clip is given a length, 60 seconds.
        var music = new AudioClip { name = "Music", length = 60 };
        // 14 clips in this order: ButtonClick, CorrectAnswer, EndLevel, Click1 to Click10, then
        // Music last.
        soundObject.AddComponent<SoundManager>().Sounds = new[] { "ButtonClick", "CorrectAnswer", "EndLevel" }
            .Concat(Enumerable.Range(1, 10).Select(i => "Click" + i)).Select(n => new AudioClip { name = n }).Concat(new[] { music }).ToArray();
        // Five audio sources. Only the first gets a clip; it plays the music in a loop from the
        // moment the scene is built, and the other four start with no clip.
        for (int i = 0; i < 5; i++)
        {
            var source = soundObject.AddComponent<AudioSource>();
            if (i == 0)
            {
                source.clip = music;
                source.loop = true;
                source.Play();
            }
        }

        // Every camera is built here and handed to the Manager. BuildLevels reads manager.MaxLevel
        // as it stands right after AddComponent.
        manager.MenuCamera = BuildMenu(manager);
        manager.LevelsCamera = BuildLevels(manager);
        manager.GameCamera = BuildGameCamera();
        manager.ShopCamera = BuildShop();
        manager.AboutCamera = BuildAbout(manager);
        manager.EditorCamera = BuildEditor();
        manager.UpdateCamera = Camera("UpdateCamera");
        Button("UpdateBtn", manager.UpdateCamera, manager, "UpdateGame");
        // LogicalToVisual turns the right-to-left text into display order before it goes into the
        // text mesh.
        Text("UpdateText", manager.UpdateCamera, NBidi.NBidi.LogicalToVisual("نسخه جدید بازی را نصب کنید"));
    }

    private static Transform BuildMenu(Manager manager)
    {
        var camera = Camera("MenuCamera");
        var menu = camera.gameObject.AddComponent<MenuCam>();
        // For example, StartBtn sends StartPressed to MenuCam.
        foreach (var name in new[] { "Start", "Shop", "Like", "Sound", "About" })
        {
            Button(name + "Btn", camera, menu, name + "Pressed");
        }
        // The Manager keeps the sprite of the video button, which starts on the transparent icon.
        manager.VideoBtn = Button("VideoBtn", camera, menu, "VideoBtnPressed", "VideoIconTransparent").GetComponent<tk2dBaseSprite>();
        menu.MusicMute = Sprite("MusicMute", camera, false).transform;
        menu.SoundMute = Sprite("SoundMute", camera, false).transform;
        menu.RateStar = Button("RateStar", camera, menu, "StarPressed", active: false).transform;
        menu.RateStar.gameObject.AddComponent<Star>();
        // All three popups start inactive. Each has a shadow and two buttons that send to MenuCam.
        menu.PopUp = PopUp("PopUp", camera, menu, "RateBtn", "RatePressed", "RateCloseBtn", "ClosePopUpPressed");
        menu.VideoPopUp = PopUp("VideoPopUp", camera, menu, "WatchBtn", "VideoPressed", "VideoCloseBtn", "ClosePopUpPressed");
        menu.JoorinoPopUp = PopUp("JoorinoPopUp", camera, menu, "InstallBtn", "InstallJangoolak", "JoorinoCloseBtn", "CloseJoorinoPressed");
        // With a null target, Pressed goes to the angel object itself, and the Angel component
        // added below receives it.
        menu.JoorinoAngel = Button("JoorinoAngel", camera, null, "Pressed", active: false).transform;
        menu.JoorinoAngel.localPosition = new Vector3(2, -4);
        var angel = menu.JoorinoAngel.gameObject.AddComponent<Angel>();
        angel.Text = Text("AngelText", menu.JoorinoAngel, NBidi.NBidi.LogicalToVisual("جنگولک را نصب کن و 1000 آبنبات بگیر")).transform;
        angel.PopUp = menu.JoorinoPopUp.gameObject;
        return camera;
    }

    private static Transform BuildLevels(Manager manager)
    {
        var camera = Camera("LevelsCamera");
        var levels = camera.gameObject.AddComponent<LevelsCam>();
        levels.LevelsParent = Obj("LevelsParent", camera).transform;
        levels.BacksParent = Obj("BacksParent", camera).transform;
        levels.CenterPos = Obj("CenterPos", camera).transform;
        // One slot per level up to MaxLevel; a MaxLevel of 0 leaves the map empty.
        levels.levelSet = new Transform[manager.MaxLevel];
        for (int i = 0; i < levels.levelSet.Length; i++)
        {
            // Level i+1 sits at y = i × 1.6, so Level3 is at 3.2. Host.Show reverses this spacing
            // to find the current level.
            var level = levels.levelSet[i] = Obj("Level" + (i + 1), levels.LevelsParent).transform;
            level.localPosition = new Vector3(0, i * 1.6f);
            // Every level button starts with the LockedLevel sprite. The button sends Pressed to
            // itself, where LevelBtn handles it.
            var button = Button("LevelBtn", level, null, "Pressed", "LockedLevel");
            button.gameObject.AddComponent<LevelBtn>().Cam = levels;
            // Text adds only a tk2dTextMesh, so here the number also gets a Renderer.
            Text("Number", button.transform, (i + 1).ToString()).gameObject.AddComponent<Renderer>();
        }
        Button("EditorBtn", camera, manager, "GoToEditor");
        Button("LocalLevelBtn", camera, manager, "GoToLocalLevel");
        return camera;
    }

    private static Transform BuildGameCamera()
    {
        var camera = Camera("GameCamera");
        var loader = camera.gameObject.AddComponent<LevelLoader>();
        var player = camera.gameObject.AddComponent<Player>();
        loader.wordbank = Data<WordBank>("WordBank.json");
        player.BackGround = Sprite("BackGround", camera);
        player.UpBanner = Sprite("UpBanner", camera);
        player.DownBanner = Sprite("DownBanner", camera);
        player.DownBannerUpBack = Sprite("DownBannerUpBack", camera);
        player.PuzzleTable = Obj("PuzzleTable", camera).transform;
        player.NodeHolder = Obj("NodeHolder", player.PuzzleTable).transform;
        // An 81-cell grid of text meshes named "x,y" under NodeHolder. Each cell has a Node and a
        // BoxCollider, which Host.Cell requires, and Host.Show places letters by these names.
        for (int x = 0; x < 9; x++)
        {
            for (int y = 0; y < 9; y++)
            {
                var node = Text(x + "," + y, player.NodeHolder);
                node.gameObject.AddComponent<Node>();
                node.gameObject.AddComponent<BoxCollider>();
                // Each cell has a child named Node holding the Back, Stroke and Letter sprites, in
                // that order.
                var inner = Obj("Node", node.transform).transform;
                Sprite("Back", inner);
                Sprite("Stroke", inner);
                Sprite("Letter", inner);
            }
        }
        player.LevelNumTxt = Text("LevelNumTxt", camera);
        player.WordCounter = Sprite("WordCounter", camera);
        player.WordCounterText = Text("WordCounterText", player.WordCounter.transform);
        player.CoinTxt = Text("CoinTxt", camera);
        player.CoinPerHelpTxt = Text("CoinPerHelpTxt", camera);
        // The word-help button sends ShowWordHelp to the Player and also carries a WordHelpButton,
        // which the Player keeps.
        var wordHelp = Button("WordHelpBtn", camera, player, "ShowWordHelp");
        player.WordHelpBtn = wordHelp.gameObject.AddComponent<WordHelpButton>();
        player.WordHelpTxt = Text("WordHelpTxt", wordHelp.transform);
        player.ThemeHelpBtn = Button("ThemeHelpBtn", camera, player, "ShowThemeHelp").transform;
        player.ThemeHelpTxt = Text("ThemeHelpTxt", camera);
        Button("CoinBtn", camera, player, "OpenShop");
        Button("PauseBtn", camera, player, "PauseBtnPressed");

        // Starts inactive, like every popup here.
        var popUp = Obj("PopUp", camera, false).AddComponent<InGamePopUp>();
        popUp.Shadow = Shadow(popUp.transform);
        popUp.Text = Text("PopUpText", popUp.transform);
        popUp.NextLevel = Button("NextLevel", popUp.transform, player, "PopUpNextPressed").transform;
        popUp.BackToLevels = Button("BackToLevels", popUp.transform, player, "PopUpBackPressed").transform;
        popUp.CloseBtn = Button("CloseBtn", popUp.transform, player, "ClosePopUp").transform;
        player.PopUp = popUp;
        player.PopUpLable = Text("PopUpLable", popUp.transform);
        player.PopUpCandy = Sprite("PopUpCandy", popUp.transform);
        player.PopUpCandyTxt = Text("PopUpCandyTxt", player.PopUpCandy.transform);
        // PopUp returns the popup's Transform, so GetComponent picks up the RatePopUp that PopUp
        // added.
        player.HintPopUp = PopUp("HintPopUp", camera, player, "HintVideoBtn", "HintVideo", "HintCandyBtn", "HintCandy").GetComponent<RatePopUp>();
        player.CoinPerHelpTxt2 = Text("CoinPerHelpTxt2", player.HintPopUp.transform);
        player.TelegramPopUp = PopUp("TelegramPopUp", camera, player, "JoinBtn", "TelegramJoinPressed", "TelegramCloseBtn", "TelegramClosePressed").GetComponent<RatePopUp>();
        player.VideoPopUp = PopUp("VideoPopUp", camera, player, "VideoShowBtn", "VideoShowPressed", "VideoSkipBtn", "VideoClosePressed").GetComponent<RatePopUp>();

        var tutorial = Obj("TutorialPopUp", camera, false).AddComponent<TutorialPopUp>();
        tutorial.MyPlayer = player;
        tutorial.Shadow = Shadow(tutorial.transform).transform;
        tutorial.Text = Text("TutorialText", tutorial.transform);
        tutorial.Anim = Obj("Anim", tutorial.transform, false).transform;
        tutorial.NextBtn = Button("NextBtn", tutorial.transform, tutorial, "NextPressed").transform;
        tutorial.OkBtn = Button("OkBtn", tutorial.transform, tutorial, "OkPressed").transform;
        Button("CancelBtn", tutorial.transform, tutorial, "CancelPressed");
        // The page texts are stored as written. Unlike the editor steps, they do not pass through
        // LogicalToVisual.
        tutorial.PageTexts = new[] { "کلمه های جدول را پیدا کن", "*", "انگشتت را روی حروف کلمه بکش" };
        player.TutorialPopUp = tutorial.transform;

        var loading = Obj("LoadingPage", camera, false).AddComponent<LoadingPage>();
        loading.MyPlayer = player;
        loading.Progress = Obj("Progress", loading.transform).transform;
        loading.Text = Text("LoadingText", loading.transform);
        loader.MyLoading = loading;

        // Four colour sets, one per episode, that differ only by i = 0..3. PressedNodeBack's blue
        // and FoundNodeBack's red are both 0.2 × i, so episode 2 has FoundNodeBack (0.2, 0.8,
        // 0.3). Host.Show compares a node's last back colour with this value to mark found
        // letters.
        player.EpisodeColour = Enumerable.Range(0, 4).Select(i => new EpisodeColours
        {
            NodeBack = Color.white,
            NodeStroke = new Color(0.5f, 0.5f, 0.5f),
            PressedNodeBack = new Color(1, 0.9f, 0.2f * i),
            PressedNodeStroke = new Color(1, 0.6f, 0),
            FoundNodeBack = new Color(0.2f * i, 0.8f, 0.3f),
            FoundNodeStroke = new Color(0, 0.5f, 0),
            Font = Color.black
        }).ToArray();
        return camera;
    }

    private static Transform BuildShop()
    {
        var camera = Camera("ShopCamera");
        var shop = camera.gameObject.AddComponent<ShopCam>();
        shop.CandyCountTxt = Text("CandyCountTxt", camera);
        shop.Shadow = Shadow(camera);
        for (int i = 1; i <= 4; i++)
        {
            // Item1 to Item4 each send Pressed to themselves, where a ShopItem that knows the shop
            // handles it.
            Button("Item" + i, camera, null, "Pressed").gameObject.AddComponent<ShopItem>().MyCam = shop;
        }
        Button("ShopCloseBtn", camera, shop, "ClosePressed");
        return camera;
    }

    private static Transform BuildAbout(Manager manager)
    {
        var camera = Camera("AboutCamera");
        var about = camera.gameObject.AddComponent<AboutCam>();
        about.Shadow = Shadow(camera);
        foreach (var name in new[] { "TG", "Joorino", "NexNum", "BH" })
        {
            // For example, TGBtn sends TGPressed to AboutCam. The close button below sends to the
            // Manager instead.
            Button(name + "Btn", camera, about, name + "Pressed");
        }
        Button("AboutCloseBtn", camera, manager, "CloseAbout");
        return camera;
    }

    private static Transform BuildEditor()
    {
        var camera = Camera("EditorCamera");
        var editor = camera.gameObject.AddComponent<EditorCam>();
        editor.LetterSprite = Sprite("LetterSprite", camera, false);
        // i = -1 gives Title, and 0..7 give Word0..Word7, so there are nine fields. Math.Max puts
        // the title at word number 0, the same as Word0, so IsTitle is what tells them apart.
        for (int i = -1; i < 8; i++)
        {
            var button = Button(i < 0 ? "Title" : "Word" + i, camera, null, "Pressed", "WordEditor");
            var field = button.gameObject.AddComponent<WordEditor>();
            field.MyCam = editor;
            field.IsTitle = i < 0;
            field.WordNumber = Math.Max(i, 0);
            field.Back = button.GetComponent<tk2dBaseSprite>();
            field.Text = Text("Text", button.transform);
            // Each field has nine letter cells that start inactive, and Host.Show prints only the
            // active ones.
            field.Letters = Enumerable.Range(1, 9).Select(n => Sprite("Cell" + n, button.transform, false)).ToArray();
        }
        var keyboard = Obj("KeyBoard", camera).AddComponent<KeyBoardBase>();
        keyboard.transform.localPosition = new Vector3(0, -1.45f);
        foreach (var letter in Letters)
        {
            // A key's sprite is its letter, and LetterSprite points at that sprite.
            var key = Button("Key_" + letter, keyboard.transform, null, "Pressed", letter).gameObject.AddComponent<KeyBoardKey>();
            key.MyCam = editor;
            key.LetterSprite = key.GetComponent<tk2dBaseSprite>();
        }
        // Delete and Space send their messages to themselves, where a KeyBoardKey receives them.
        Button("DeleteKey", keyboard.transform, null, "DeletePressed").gameObject.AddComponent<KeyBoardKey>().MyCam = editor;
        var space = Button("SpaceKey", keyboard.transform, null, "SpacePressed");
        space.gameObject.AddComponent<KeyBoardKey>().MyCam = editor;
        keyboard.Space = space.gameObject;
        var check = Button("CheckBtn", camera, editor, "CheckButtonPressed");
        editor.CheckBtn = check.GetComponent<tk2dBaseSprite>();
        editor.CheckText = Text("CheckText", check.transform);
        editor.KeyBoard = keyboard;
        editor.Tutorial = Obj("Tutorial", camera, false);
        editor.Steps = new[] { "عنوان جدول را بنویس", "کلمه ها را بنویس", "جدول را بررسی و ثبت کن" }
            .Select((text, i) => Text("Step" + (i + 1), editor.Tutorial.transform, NBidi.NBidi.LogicalToVisual(text), false).gameObject).ToArray();
        Button("NextStepBtn", editor.Tutorial.transform, editor, "NextStepPressed");
        return camera;
    }

    private static void BuildTable()
    {
        // Active from the start, unlike the game's cameras.
        var camera = Camera("TableCamera", true);
        var table = camera.gameObject.AddComponent<Table>();
        table.TableDifficulty = TableDifficulty;
        // Uses the first entry's words, so a WordBank with an empty Dic throws here.
        table.Words = Data<WordBank>("WordBank.json").Dic[0].Words;
        table.PuzzleTable = Obj("PuzzleTable", camera).transform;
        table.NodeHolder = Obj("NodeHolder", table.PuzzleTable).transform;
        // A 100-cell grid with cells 0.72 apart: cell 0,0 is at (-3.6, 3.24) and cell 9,9 at
        // (2.88, -3.24). Each collider is 0.72 square, the same as the spacing, so the cells tile
        // the grid.
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 10; y++)
            {
                var node = Text(x + "," + y, table.NodeHolder);
                node.transform.localPosition = new Vector3(x * 0.72f - 3.6f, 3.24f - y * 0.72f);
                node.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.72f, 0.72f);
                Sprite("Back", node.transform);
            }
        }
        // One inactive answer label per word, numbered from 1.
        table.Answers = table.Words.Select((w, i) => Text("Answer" + (i + 1), camera, (i + 1).ToString(), false).transform).ToArray();
    }

    private static GameObject Obj(string name, Transform parent, bool active = true)
    {
        var obj = new GameObject(name);
        // The parent is set before SetActive, so an object created inactive stays inactive even
        // under an active parent.
        obj.transform.parent = parent;
        obj.SetActive(active);
        return obj;
    }

    private static Transform Camera(string name, bool active = false)
    {
        // Cameras are root objects and start inactive unless active is passed.
        var camera = Obj(name, null, active);
        camera.AddComponent<Camera>();
        return camera.transform;
    }

    private static tk2dBaseSprite Sprite(string name, Transform parent, bool active = true, string sprite = "Blank")
    {
        var result = Obj(name, parent, active).AddComponent<tk2dSprite>();
        result.Collection = Collection;
        // Every sprite starts on "Blank" unless another name is passed.
        result.SetSprite(sprite);
        return result;
    }

    private static tk2dTextMesh Text(string name, Transform parent, string text = "", bool active = true)
    {
        var result = Obj(name, parent, active).AddComponent<tk2dTextMesh>();
        result.text = text;
        return result;
    }

    /// <summary>
    /// A sprite with a tk2d button that sends message to target, or to itself when target is null.
    /// </summary>
    private static tk2dButton Button(string name, Transform parent, Component target, string message, string sprite = "Blank", bool active = true)
    {
        var button = Sprite(name, parent, active, sprite).gameObject.AddComponent<tk2dButton>();
        // With a null target, the button sends its message to its own object.
        button.targetObject = target == null ? button.gameObject : target.gameObject;
        button.messageName = message;
        return button;
    }

    private static tk2dBaseSprite Shadow(Transform parent)
    {
        var shadow = Sprite("Shadow", parent);
        // The shadow gets a Renderer, which Sprite does not add.
        shadow.gameObject.AddComponent<Renderer>();
        return shadow;
    }

    private static Transform PopUp(string name, Transform parent, Component target, string button1, string message1, string button2, string message2)
    {
        // The popup starts inactive and carries a RatePopUp, a shadow and two buttons that send to
        // target.
        var popUp = Obj(name, parent, false).AddComponent<RatePopUp>();
        popUp.Shadow = Shadow(popUp.transform).transform;
        Button(button1, popUp.transform, target, message1);
        Button(button2, popUp.transform, target, message2);
        return popUp.transform;
    }
}

/*
 * End-to-end tests that start the game on a save folder, drive it with typed commands (tap, drag,
 * wait, key, swipe, focus, install, send) and assert on the returned log, the text of the visible
 * scene, the candy count or live objects. `Game.Player(n)` seeds a player who has completed n
 * levels and returns the save folder. Passing that folder back to `Game.Start` restarts on the
 * same save. `JobTests` follows the menu, map, level, shop and platform jobs, and `JoinTests`
 * covers the puzzle editor, generated tables and the banner. Many assertions count on 20 starting
 * candies and 20 per newly finished level.
 */
using System.Linq;
using Soomla.Store;
using TapsellSDK;
using TapsellSDK.Editor;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, through the scene as the example builds it and the commands a player types.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Displayed Persian text is compared in visual order, so expected strings go through the
    /// `NBidi` logical-to-visual conversion before matching.
    /// </summary>
    private static string Visual(string text)
    {
        return NBidi.NBidi.LogicalToVisual(text);
    }

    [Fact]
    public void LoadingShowsProgressThenMenuAndCandiesLast()
    {
        // A fresh folder makes this the first run, so the first-install bonus of 20 candies
        // applies.
        var folder = Game.NewSaveFolder();
        Game.Start(folder, seconds: 0);
        // Each frame advances the loading text, from 0 on the first frame to 25 on the second.
        Engine.Frame();
        Assert.Contains("LoadingText: 0", Game.Show());
        Engine.Frame();
        Assert.Contains("LoadingText: 25", Game.Show());
        Game.Do("wait 1");
        Assert.StartsWith("[MenuCamera]", Game.Show());
        Assert.Equal(20, Game.Candies);
        // The video reward takes the count from 20 to 21 before the restart.
        Game.Do("tap VideoBtn", "tap WatchBtn");

        // Restarting on the same folder keeps the 21 candies and writes no FirstInstall entry, so
        // first-install setup runs once per save.
        Game.Start(folder);
        Assert.Equal(21, Game.Candies);
        Assert.DoesNotContain("FirstInstall", Game.Log.ToString());
    }

    [Fact]
    public void SoundButtonCyclesMusicAndSounds()
    {
        Game.Start();
        var music = Game.Get<AudioSource>("SoundManager");
        // The button steps through four states: music off, then sounds off with music playing
        // again, then both off, then everything on with no toast.
        Assert.Contains("Toast: قطع موسیقی\n", Game.Do("tap SoundBtn"));
        Assert.False(music.isPlaying);
        Assert.Contains("Toast: قطع صدا\n", Game.Do("tap SoundBtn"));
        Assert.True(music.isPlaying);
        Assert.Contains("Toast: قطع موسیقی و صدا", Game.Do("tap SoundBtn"));
        Assert.DoesNotContain("Toast", Game.Do("tap SoundBtn"));
        Assert.True(music.isPlaying);
        // After the fourth tap neither mute icon is active.
        Assert.False(Game.Get<Transform>("MusicMute").gameObject.activeSelf || Game.Get<Transform>("SoundMute").gameObject.activeSelf);
    }

    [Fact]
    public void ShareSendsTheNextLevelToTelegram()
    {
        // Four completed levels, so the shared text names level 5.
        Game.Player(4);
        // Until the messenger package is installed, starting the share intent fails and the
        // exception shows in the log.
        Assert.Contains("ActivityNotFoundException", Game.Do("tap LikeBtn"));
        var log = Game.Do("install org.telegram.messenger", "tap LikeBtn");
        Assert.Contains("startActivity Intent { act=android.intent.action.SEND typ=text/plain pkg=org.telegram.messenger", log);
        Assert.Contains("مرحله 5.", log);
    }

    [Fact]
    public void AboutOpensEachLinkAndCloses()
    {
        Game.Start();
        // Each link opens the store page of its listed package. The close button then leaves the
        // about screen.
        Assert.Contains("[AboutCamera]", Game.Screen("tap AboutBtn"));
        Assert.Contains("OpenURL bazaar://details?id=com.quaralin.tgmw.cb", Game.Do("tap TGBtn"));
        Assert.Contains("OpenURL bazaar://details?id=com.quaralin.joorino", Game.Do("tap JoorinoBtn"));
        Assert.Contains("OpenURL bazaar://details?id=com.quaralin.nexnum", Game.Do("tap NexNumBtn"));
        Assert.Contains("OpenURL bazaar://details?id=com.quaralin.bageheyvanat.cb", Game.Do("tap BHBtn"));
        Assert.DoesNotContain("[AboutCamera]", Game.Screen("tap AboutCloseBtn"));
    }

    [Fact]
    public void RateStarAfterTenLevelsUntilRated()
    {
        // Ten completed levels are enough for the rate star to appear on the menu.
        Game.Player(10);
        Assert.Contains("RateStar", Game.Show());
        Assert.Contains("RateBtn", Game.Screen("tap RateStar"));
        Assert.Contains("Bazaar: rate com.quaralin.abnabat.cb", Game.Do("tap RateBtn"));
        // Once rated, the star is gone when the menu is shown again.
        Assert.DoesNotContain("RateStar", Game.Screen("tap StartBtn", "key Escape"));
    }

    [Fact]
    public void MenuVideoGivesACandy()
    {
        Game.Start();
        var log = Game.Do("tap VideoBtn", "tap WatchBtn");
        Assert.Contains("Ad shown", log);
        Assert.Contains("Toast: 1 تا آبنبات اضافه شد.", log);
        Assert.Equal(21, Game.Candies);
    }

    [Fact]
    public void PromoGivesCandiesOnceForTheInstall()
    {
        // The offer is checked at 20 completed levels, with the usual 20 candies.
        Game.Player(20);
        Assert.Contains("InstallBtn", Game.Screen("tap JoorinoAngel"));
        Assert.Contains("OpenURL bazaar://details?id=com.gallavan.jangoolak", Game.Do("tap InstallBtn"));
        // Regaining focus before the package is installed pays nothing.
        Assert.DoesNotContain("1000", Game.Do("focus"));
        Assert.Contains("Toast: با نصب جنگولک، 1000 آبنبات اضافه شد.", Game.Do("install com.gallavan.jangoolak", "focus"));
        // A later focus pays nothing again, so the total stays 20 + 1000 = 1020 and the offer
        // leaves the menu.
        Assert.DoesNotContain("1000", Game.Do("focus"));
        Assert.Equal(1020, Game.Candies);
        Assert.DoesNotContain("JoorinoAngel", Game.Screen("tap StartBtn", "key Escape"));
    }

    [Fact]
    public void InstallFoundAtStartIsOnlyRecorded()
    {
        // A package already present at start is recorded without a reward, and the offer is not
        // shown.
        Game.Start(Game.Player(20), installed: "com.gallavan.jangoolak");
        Assert.Equal(20, Game.Candies);
        Assert.DoesNotContain("JoorinoAngel", Game.Show());
    }

    [Fact]
    public void LevelMapMarksProgressAndOpensOnlyUnlockedLevels()
    {
        // Three completed levels: levels 1 to 3 are marked completed, level 4 unlocked, and the
        // map opens at level 4.
        Game.Player(3);
        var show = Game.Screen("tap StartBtn", "wait 2");
        Assert.Contains("map at level 4; marked: Level1=CompletedLevel Level2=CompletedLevel Level3=CompletedLevel Level4=UnlockedLevel\n", show);
        Assert.Contains("map at level 1;", Game.Screen("swipe 600"));
        // A large swipe the other way still ends at level 4.
        Assert.Contains("map at level 4;", Game.Screen("swipe -2000"));
        // Level 6 is locked, so tapping it keeps the map on screen.
        Assert.StartsWith("[LevelsCamera]", Game.Screen("tap Level6"));
        Assert.StartsWith("[MenuCamera]", Game.Screen("key Escape"));
        Assert.Contains("[GameCamera]", Game.Screen("tap StartBtn", "tap Level4"));
    }

    [Fact]
    public void PlayingTheNextLevelFindsWordsAndUnlocksTheNext()
    {
        var folder = Game.Player(1);
        // With no in-game ad available, no ad interrupts the flow between levels.
        Tapsell.SetAdAvailable(Scenes.InGameAdZone, false);
        var loading = Game.Screen("tap StartBtn", "tap Level2");
        Assert.Contains(Visual("(3 کلمه)"), loading);
        Game.Do("wait 1");
        // A word that differs from its reverse is picked, so dragging from its second cell to its
        // first is a real wrong selection.
        var word = Game.Words.First(w => new string(w.Reverse().ToArray()) != w);
        var cells = Game.Cells(word).Split(' ');
        Game.Do("drag " + cells[1] + " " + cells[0]);
        Assert.Equal(3, Game.Words.Count);
        // The single bracket is the camera header. A found word adds one mark per letter, which
        // gives 1 + length.
        Assert.Equal(1, Game.Show().Count(c => c == '['));
        Game.Do("drag " + Game.Cells(word));
        Assert.Equal(2, Game.Words.Count);
        Assert.Equal(1 + word.Length, Game.Show().Count(c => c == '['));
        Game.Solve();
        Assert.Contains("PopUpCandyTxt: +20", Game.Show());
        Game.Do("tap NextLevel", "wait 3");
        // Level 2 was new, so it paid 20: 20 + 20 = 40.
        Assert.Equal(40, Game.Candies);
        Assert.Contains("Level3=UnlockedLevel", Game.Show());

        Game.Start(folder);
        // After the restart the save reports two completed levels.
        Assert.Equal(2, Manager.Instance.ShowLastCompletedLevel());
        Game.Do("tap StartBtn", "tap Level1", "wait 1", "tap CancelBtn");
        Game.Solve();
        Assert.Contains("PopUpText: " + Visual("آفرین!"), Game.Screen());
        Game.Do("tap NextLevel");
        // Replaying the earlier level 1 shows praise but pays nothing, so the count stays 40.
        Assert.Equal(40, Game.Candies);
    }

    [Fact]
    public void WordHintCostsCandiesOrOffersAVideo()
    {
        Game.Player(1);
        Game.Do("tap StartBtn", "tap Level2", "wait 1");
        // The word hint offers a candy option. Paying takes 10 candies (20 to 10) and shows the
        // first word.
        Assert.Contains("HintCandyBtn", Game.Screen("tap WordHelpBtn"));
        Game.Do("tap HintCandyBtn");
        Assert.Equal(10, Game.Candies);
        Assert.Contains("WordHelpTxt: " + Visual(Game.Words[0]), Game.Show());

        // With no video available, opening the hint again spends the last 10 candies directly, 10
        // to 0.
        Tapsell.SetAdAvailable(Scenes.InGameAdZone, false);
        Game.Do("key Escape", "tap BackToLevels", "tap Level2", "wait 1", "tap WordHelpBtn");
        Assert.Equal(0, Game.Candies);
        Assert.Contains("WordHelpTxt: " + Visual(Game.Words[0]), Game.Show());
        Game.Do("drag " + Game.Cells(Game.Words[0]));
        // With zero candies and no video, the hint refuses with a toast and opens the shop.
        Assert.Contains("Toast: آبنبات کافی ندارید!", Game.Do("tap WordHelpBtn"));
        Assert.Contains("[ShopCamera]", Game.Show());
    }

    [Fact]
    public void PauseResumesOrLeavesToTheMap()
    {
        Game.Player(1);
        Game.Do("tap StartBtn", "tap Level2", "wait 1");
        // Escape opens the pause panel. Its close button resumes play, and a found word leaves
        // two.
        Assert.Contains("CloseBtn", Game.Screen("key Escape"));
        Game.Do("tap CloseBtn", "drag " + Game.Cells(Game.Words[0]));
        Assert.Equal(2, Game.Words.Count);
        Assert.Contains("BackToLevels", Game.Screen("tap PauseBtn"));
        Assert.StartsWith("[LevelsCamera]", Game.Screen("tap BackToLevels"));
    }

    [Fact]
    public void TutorialPagesThenPlay()
    {
        Game.Start();
        // A fresh player's level 1 opens the tutorial first.
        var show = Game.Screen("tap StartBtn", "tap Level1", "wait 1");
        Assert.Contains("TutorialText: " + Visual("کلمه های جدول را پیدا کن"), show);
        Game.Do("tap NextBtn");
        // The second tutorial page activates the animation, and the third offers OK, which ends
        // the tutorial and lets play continue.
        Assert.True(Game.Get<Transform>("Anim").gameObject.activeSelf);
        Assert.Contains("OkBtn", Game.Screen("tap NextBtn"));
        Game.Do("tap OkBtn", "drag " + Game.Cells(Game.Words[0]));
        Assert.Equal(2, Game.Words.Count);
        Assert.DoesNotContain("TutorialText", Game.Show());
    }

    [Fact]
    public void TelegramAndVideoPopUpsAfterALevel()
    {
        Game.Player(16);
        Game.Do("tap StartBtn", "tap Level17", "wait 1");
        Game.Solve();
        // The seed is one for which `Game.Seed`'s check holds, so the next random draw picks the
        // Telegram pop-up.
        Random.InitState(Game.Seed(r => r <= 1));
        Assert.Contains("JoinBtn", Game.Screen("tap NextLevel"));
        // Level 17 paid 20 (20 to 40), and joining adds 500 more, to 540.
        Assert.Equal(40, Game.Candies);
        Assert.Contains("OpenURL https://telegram.me/joinchat/", Game.Do("tap JoinBtn"));
        Assert.Equal(540, Game.Candies);

        Game.Do("wait 2", "tap Level18", "wait 1");
        Game.Solve();
        // Level 18 pays 20 (to 560) and offers the video pop-up. Watching pays 20 more (to 580)
        // and returns to the map.
        Assert.Contains("VideoSkipBtn", Game.Screen("tap NextLevel"));
        Assert.Equal(560, Game.Candies);
        Assert.StartsWith("[LevelsCamera]", Game.Screen("tap VideoShowBtn"));
        Assert.Equal(580, Game.Candies);
    }

    [Fact]
    public void ShopPurchasesAreCancelledUnlessPaid()
    {
        Game.Start();
        // An unpaid purchase is reported as not done, and the count stays 20.
        Assert.Contains("Toast: خرید انجام نشد.", Game.Do("tap ShopBtn", "tap Item1"));
        Assert.Equal(20, Game.Candies);
        // The next purchase is paid, so item 2 adds 2200: 20 + 2200 = 2220.
        StoreInventory.PayNextPurchase();
        Assert.Contains("Toast: 2200 تا آبنبات اضافه شد.", Game.Do("tap Item2"));
        Assert.Equal(2220, Game.Candies);
        // With this package installed, the shop refuses before any purchase starts.
        var log = Game.Do("install com.dimonvideo.luckypatcher", "tap Item3");
        Assert.Contains("Toast: برای خرید، برنامه هک را پاک کنید!", log);
        Assert.DoesNotContain("Purchase started", log);
        Assert.DoesNotContain("[ShopCamera]", Game.Screen("tap ShopCloseBtn"));
    }

    [Fact]
    public void ReOpenGameOpensTheLevelOrTheMap()
    {
        Game.Start();
        // Sending `ReOpenGame` with 5 loads that level directly, while 95 leads to the level map.
        Assert.Contains(Visual("(3 کلمه)"), Game.Screen("send Manager ReOpenGame 5"));
        Assert.StartsWith("[LevelsCamera]", Game.Screen("send Manager ReOpenGame 95"));
    }

    [Fact]
    public void AndroidIntentsStartActivities()
    {
        Game.Start();
        // Each helper starts an activity whose intent is written to the log.
        UnityAndroid.Intent.Action_View("/sdcard/a.png", "image");
        // Without a target package, the send intent is wrapped in a chooser. With one, it goes
        // straight to that package.
        UnityAndroid.Intent.Action_Send("/sdcard/a.png", "image", "Title");
        Engine.InstalledPackages.Add("org.telegram.messenger");
        UnityAndroid.Intent.Action_Send("/sdcard/a.png", "image", "org.telegram.messenger", "Title");
        UnityAndroid.Intent.Action_Application_Settings("com.quaralin.abnabat.cb");
        var log = Game.Log.ToString();
        Assert.Contains("startActivity Intent { act=android.intent.action.VIEW dat=file:///sdcard/a.png typ=image/* }", log);
        Assert.Contains("act=android.intent.action.CHOOSER extras={android.intent.extra.INTENT=Intent { act=android.intent.action.SEND typ=image/* extras={android.intent.extra.TITLE=Title, android.intent.extra.STREAM=file:///sdcard/a.png} }", log);
        Assert.Contains("pkg=org.telegram.messenger extras={android.intent.extra.TITLE=Title", log);
        Assert.Contains("startActivity Intent { act=android.settings.APPLICATION_DETAILS_SETTINGS dat=package:com.quaralin.abnabat.cb }", log);
    }

    [Fact]
    public void TapsellSettingsKeepTheLatestVersion()
    {
        // The latest version is null until it is set, and then it reads back unchanged.
        Assert.Equal("3.0.30", TapsellSettings.getPluginVersion());
        Assert.Null(TapsellSettings.getLatestPluginVersion());
        TapsellSettings.setLatestPluginVersion("3.1.0");
        Assert.Equal("3.1.0", TapsellSettings.getLatestPluginVersion());
    }
}

/// <summary>
/// Jobs around the puzzle editor, generated tables and the banner, played through the same command
/// interface.
/// </summary>
public class JoinTests
{
    /// <summary>
    /// Taps the field to focus it, then taps one key per letter. A space goes to SpaceKey and any
    /// other letter to its `Key_` button.
    /// </summary>
    private static void Type(string field, string word)
    {
        Game.Do("tap " + field);
        foreach (var letter in word)
        {
            Engine.Find(letter == ' ' ? "SpaceKey" : "Key_" + letter).GetComponent<tk2dButton>().Tap();
        }
    }

    [Fact]
    public void EditorChecksThenSavesThePuzzleLocally()
    {
        Game.Start();
        var show = Game.Screen("tap StartBtn", "tap EditorBtn");
        // The editor opens on step 1. Two taps on next reach step 3, and a third tap hides the
        // next button.
        Assert.Contains("Step1: " + NBidi.NBidi.LogicalToVisual("عنوان جدول را بنویس"), show);
        Assert.Contains("Step3", Game.Screen("tap NextStepBtn", "tap NextStepBtn"));
        Assert.DoesNotContain("NextStepBtn", Game.Screen("tap NextStepBtn"));
        // Check refuses an empty title first, then a list with no words.
        Assert.Contains("Toast: موضوع جدول را بنویسید!", Game.Do("tap CheckBtn"));
        Type("Title", "میوه تازه");
        Assert.Contains("Toast: حداقل یک کلمه باید نوشته شود!", Game.Do("tap CheckBtn"));
        // The extra last letter is typed so that DeleteKey can remove it, which leaves the first
        // word saved without it.
        Type("Word0", "سیبب");
        Game.Do("tap DeleteKey");
        Type("Word1", "انار");
        Assert.Contains("Word1: انار\n", Game.Show());
        // While a word field is being typed, the space key is not offered.
        Assert.DoesNotContain("SpaceKey", Game.Show());
        Game.Do("tap Word1");
        // Word2 is tapped twice with two frames between, and afterwards the keyboard rests at y =
        // -1.45.
        var word2 = Engine.Find("Word2").GetComponent<tk2dButton>();
        word2.Tap();
        Engine.Frame();
        Engine.Frame();
        word2.Tap();
        Game.Do("wait 1");
        Assert.Equal(-1.45f, Game.Get<KeyBoardBase>("KeyBoard").transform.localPosition.y);
        // The first check confirms the table and relabels the button, and the second saves it and
        // returns to the map.
        Assert.Contains("CheckText: " + NBidi.NBidi.LogicalToVisual("ثبت جدول"), Game.Screen("tap CheckBtn"));
        Game.Do("tap CheckBtn");
        Assert.StartsWith("[LevelsCamera]", Game.Show());
        // Reading the save back with the same key finds the title and both words as typed.
        var saved = new Stats { Key = System.Text.Encoding.ASCII.GetBytes("StandInSaveKey16") };
        Assert.True(saved.LoadFromDisk());
        Assert.Equal("میوه تازه", saved.MyGlobal.LocalLevelTitle);
        Assert.Equal(new[] { "سیب", "انار" }, saved.MyGlobal.LocalLevelWords);
    }

    [Fact]
    public void EditorRefusesWordsThatCannotFit()
    {
        Game.Start();
        Game.Do("tap StartBtn", "tap EditorBtn");
        Type("Title", "حروف");
        for (int i = 0; i < 8; i++)
        {
            // Eight nine-letter words are cut from `Scenes.Letters` at offsets 0, 3, 6 and so on,
            // so neighbouring words share letters.
            Type("Word" + i, string.Concat(Scenes.Letters.Skip(i * 3).Take(9)));
        }
        // A fixed seed makes the failed placement, and so the refusal toast, repeat on every run.
        Random.InitState(1);
        Assert.Contains("Toast: کلمات انتخاب شده برای ساخت جدول مناسب نیستند!", Game.Do("tap CheckBtn"));
    }

    [Fact]
    public void TheSavedPuzzleIsPlayed()
    {
        var folder = Game.NewSaveFolder();
        Game.Start(folder);
        // With no saved puzzle, the local-level button keeps the map on screen.
        Assert.StartsWith("[LevelsCamera]", Game.Screen("tap StartBtn", "tap LocalLevelBtn"));
        Manager.Instance.SaveLocalLevel("میوه", new[] { "سیب", "انار", "گیلاس" });
        // After saving and restarting on the same folder, the local level plays exactly those
        // words in order.
        Game.Start(folder);
        Game.Do("tap StartBtn", "tap LocalLevelBtn", "wait 1");
        Assert.Equal(new[] { "سیب", "انار", "گیلاس" }, Game.Words);
        Game.Solve();
        Assert.Contains("PopUpText: " + NBidi.NBidi.LogicalToVisual("آفرین!"), Game.Show());
    }

    [Fact]
    public void TableMakesAGridOfItsWordsForItsDifficulty()
    {
        // Difficulty 1 must place every word along one axis, where the paired entries of some
        // match are equal. Difficulty 9 must place every word where both pairs differ.
        foreach (var difficulty in new[] { 1, 9 })
        {
            Scenes.TableDifficulty = difficulty;
            Game.Start(scene: "Table");
            Game.Do("key Space");
            var words = Game.Get<Table>("TableCamera").Words;
            Assert.All(words, w => Assert.Contains(Game.Matches(w), m => difficulty == 1 ? m[0] == m[2] || m[1] == m[3] : m[0] != m[2] && m[1] != m[3]));
            Game.Do("drag " + Game.Cells(words[0]));
            // Finding the first word sets the answer count to 1 and marks each of its letters.
            Assert.Contains("Answer1: 1", Game.Show());
            Assert.Equal(1 + words[0].Length, Game.Show().Count(c => c == '['));
        }
    }

    [Fact]
    public void PaidPurchaseStopsTheBanner()
    {
        Game.Start();
        // Before any purchase, starting play shows the banner.
        Assert.Contains("Banner shown", Game.Do("tap StartBtn", "key Escape"));
        StoreInventory.PayNextPurchase();
        Game.Do("tap ShopBtn", "tap Item1", "tap ShopCloseBtn");
        // After a paid purchase, starting play no longer shows it.
        Assert.DoesNotContain("Banner shown", Game.Do("tap StartBtn"));
    }
}

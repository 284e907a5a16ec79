/*
 * Runs the whole game as one singleton, from start-up to the menu and on through each screen.
 * Start wires the rewarded-video listener, loads the saved stats with key b, and registers
 * first-install and play analytics and push notifications. It then checks the server for a forced
 * update and opens the menu. Each GoTo method switches screens by turning camera objects off and
 * one on. Coins, level progress, flags and the editor puzzle live in GameStats.MyGlobal. Both ad
 * zones go through CheckAd, and the videoForHint flag decides whether a finished video pays coins
 * or a hint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using TapsellSDK;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// Assigned partway through Start, so scripts reading Manager.Instance before this Start runs
    /// get null.
    /// </summary>
    public static Manager Instance;
    public Transform MenuCamera, LevelsCamera, GameCamera, ShopCamera, AboutCamera, EditorCamera, UpdateCamera;
    public int CoinsPerHelpCount = 10;
    public int CoinsPerLevelCount = 20;
    public int CoinsPerVideo = 1;
    /// <summary>
    /// Highest level number ReOpenGame will load; anything larger sends the player back to the
    /// level list.
    /// </summary>
    public int MaxLevel = 94;
    public tk2dBaseSprite VideoBtn;
    public GoogleAnalyticsV4 GoogleA;
    public LevelDataUpdater LvlDatas;
    /// <summary>
    /// Holds all persistent player state; almost every setter below follows a change with
    /// SaveToDisk, PurchaseDone being the exception.
    /// </summary>
    private Stats GameStats = new Stats();
    /// <summary>
    /// Keyed by each LevelHolder's name; GoToGame and ReOpenGame look up the strings they receive,
    /// so those must match these names exactly.
    /// </summary>
    Dictionary<string, LevelHolder> myLevels = new Dictionary<string, LevelHolder>();

    public string InMenuAdZone;
    public string InGameAdZone;

    public string [] PatchNames;
    /// <summary>
    /// Key handed to GameStats before LoadFromDisk; hidden from the inspector and set elsewhere.
    /// </summary>
    [HideInInspector]
    public byte[] b;
    public string prjNumber;
    public string oneSignalAppId;
    /// <summary>
    /// False when LoadFromDisk reported no saved data; OnApplicationFocus only grants the install
    /// reward when this is true.
    /// </summary>
    bool notFirstInstall;

    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        lastVideo = 1;

        Tapsell.initialize("YOUR_TAPSELL_APP_KEY");
        // A completed video goes to VideoCompeleted; a skipped one only shows a toast and grants
        // nothing.
        Tapsell.setRewardListener((result) =>
        {
            if (result.completed)
            {
                VideoCompeleted();
            }
            else
            {
                UnityAndroid.MakeToast("ویدیو کامل دیده نشد!", Toast.LENGTH_LONG);
            }
        });

        checkingVideo = false;
        CheckAd(InMenuAdZone, true);

        Instance = this;
        // Dictionary.Add throws on a repeated level name, which would abort the rest of Start.
        for (int i = 0; i < LvlDatas.Levels.Length; i++)
        {
            myLevels.Add(LvlDatas.Levels[i].name, LvlDatas.Levels[i]);
        }

        GameStats.Key = b;
        notFirstInstall = true;
        // A false result is treated as a first install: 20 starting coins are set and saved
        // straight away.
        notFirstInstall = GameStats.LoadFromDisk();

        if (!notFirstInstall)
        {
            SendGoogleAnalytic("Game.FirstInstall", "FirstInstall", "FirstInstall", 1);
            GameStats.MyGlobal.Coins = 20;
            GameStats.SaveToDisk();
        }
        // Gives the save a persistent identifier once; later launches keep the stored value.
        if (GameStats.MyGlobal.Guid == string.Empty)
        {
            GameStats.MyGlobal.Guid = System.Guid.NewGuid().ToString();
            GameStats.SaveToDisk();
        }

        SendGoogleAnalytic("Game.Played", "Played", "Played", 1);

        OneSignal.Init(oneSignalAppId, prjNumber);

        OneSignal.EnableInAppAlertNotification(true);

        unlockLevel = false;
        levelNumReduced = false;

        StartCoroutine(CheckVersion());

        // An install offer started in an earlier session and now completed is rewarded here;
        // AddCoins inside JangoolakInstalled also saves the cleared flag.
        if (GameStats.MyGlobal.InstallingJangoolak && UnityAndroid.Intent.IsAppInstalled("com.gallavan.jangoolak"))
        {
            GameStats.MyGlobal.IsJangoolakInstalled = true;
            GameStats.MyGlobal.InstallingJangoolak = false;
            JangoolakInstalled();
        }
        // The app was already present without going through the offer, so it is only recorded,
        // with no coin reward.
        if (!GameStats.MyGlobal.IsJangoolakInstalled && UnityAndroid.Intent.IsAppInstalled("com.gallavan.jangoolak"))
        {
            GameStats.MyGlobal.IsJangoolakInstalled = true;
            GameStats.SaveToDisk();
        }

        GoToMenu();

        // init the SOOMLA SDK
        SoomlaStore.Initialize(new MyAssets());
        // Kept in a field so the store event handler lives as long as this object.
        handler = new StoreEventHandler();
    }

    StoreEventHandler handler;

    /// <summary>
    /// Returning to the game after the install offer (focusStatus true) pays the reward if the app
    /// has appeared since.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            if (notFirstInstall && GameStats.MyGlobal.InstallingJangoolak && UnityAndroid.Intent.IsAppInstalled("com.gallavan.jangoolak"))
            {
                GameStats.MyGlobal.IsJangoolakInstalled = true;
                GameStats.MyGlobal.InstallingJangoolak = false;
                JangoolakInstalled();
            }
        }
    }

    /// <summary>
    /// Sets connected from the request result, then either forces the update screen or ensures a
    /// server account exists. Example: a response of "1.2" then "1" with app version "1.1" opens
    /// the update screen; the same response on version "1.2" goes on to the account step.
    /// </summary>
    IEnumerator CheckVersion()
    {
        WWW www = new WWW("http://services.abnabat.games.gallavan.example/settings/UpdateStatus.txt");
        yield return www;
        if (www.error != null)
        {
            Debug.Log("Error: " + www.error);
            connected = false;
        }
        else
        {
            connected = true;
            string[] splitter = new string[] { "\r\n", "\n" };
            string[] lines = www.text.Split(splitter, System.StringSplitOptions.None);
            // Only the first two lines of the response are read: line 0 is compared with the app
            // version and line 1 must be "1" to force the update screen; a one-line response
            // forces nothing.
            if (lines[0] != Application.version && lines.Length > 1 && lines[1] == "1")
            {
                GoToUpdate();
            }
            else
            {
                // An AccountNumber of 0 means no account was found for this device id, so one is
                // created and fetched again to store its number.
                UserAccount userAccount = new UserAccount();
                Info res = userAccount.GetByUserName("Abnabat", SystemInfo.deviceUniqueIdentifier, "Password");
                if (res.AccountNumber == 0)
                {
                    userAccount.Create("Abnabat", SystemInfo.deviceModel, SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceUniqueIdentifier, "Password");
                    Info newRes = userAccount.GetByUserName("Abnabat", SystemInfo.deviceUniqueIdentifier, "Password");
                    GameStats.MyGlobal.AccountNumber = newRes.AccountNumber;
                    GameStats.SaveToDisk();
                }
                else
                {
                    Debug.Log("UserFound");
                }
            }
        }
    }

    /// <summary>
    /// Only the four main cameras are switched; the shop and about overlays are left as they are.
    /// </summary>
    private void GoToUpdate()
    {
        MenuCamera.gameObject.SetActive(false);
        LevelsCamera.gameObject.SetActive(false);
        GameCamera.gameObject.SetActive(false);
        EditorCamera.gameObject.SetActive(false);

        UpdateCamera.gameObject.SetActive(true);
    }

    public void GoToEditor()
    {
        MenuCamera.gameObject.SetActive(false);
        LevelsCamera.gameObject.SetActive(false);
        GameCamera.gameObject.SetActive(false);

        EditorCamera.gameObject.SetActive(true);
    }

    public void GoToMenu()
    {
        CheckAd(InMenuAdZone, true);

        AdadPlugin.ShowHideBanner(false);

        MenuCamera.gameObject.SetActive(true);
        LevelsCamera.gameObject.SetActive(false);
        GameCamera.gameObject.SetActive(false);
        EditorCamera.gameObject.SetActive(false);
    }
    public void GoToLevels()
    {
        CheckAd(InMenuAdZone, true);

        // A banner is shown only to players with no recorded purchase.
        if (GameStats.MyGlobal.TotalPurchase <= 0)
        {
            AdadPlugin.CreateBannerView();
            AdadPlugin.ShowHideBanner(true);
            AdadPlugin.CreateBannerView();
        }

        // Resets the level list to its first entry and its initial upward move.
        LevelsCamera.GetComponent<LevelsCam>().FirstMoveUp = true;
        LevelsCamera.GetComponent<LevelsCam>().LevelToShow = 0;

        MenuCamera.gameObject.SetActive(false);
        LevelsCamera.gameObject.SetActive(true);
        GameCamera.gameObject.SetActive(false);
        EditorCamera.gameObject.SetActive(false);
    }
    /// <summary>
    /// Drives the unlock animation. Example: LastCompletedLevel 4, level 5 won, LevelCompleted
    /// raises it to 5 and sets unlockLevel. GoToLevels(5) lowers it back to 4 and marks Unlocking,
    /// and UnlockLevel then restores 5 and calls GoToLevels(6), where unlockLevel is already false.
    /// </summary>
    public void GoToLevels(int levelNum)
    {
        CheckAd(InMenuAdZone, true);

        if (unlockLevel && GameStats.MyGlobal.LastCompletedLevel == levelNum)
        {
            GameStats.MyGlobal.LastCompletedLevel--;
            levelNumReduced = true;
            unlockLevel = false;
            LevelsCamera.GetComponent<LevelsCam>().Unlocking = true;
        }
        LevelsCamera.GetComponent<LevelsCam>().LevelToShow = levelNum - 1;

        MenuCamera.gameObject.SetActive(false);
        LevelsCamera.gameObject.SetActive(true);
        GameCamera.gameObject.SetActive(false);
        EditorCamera.gameObject.SetActive(false);
    }
    /// <summary>
    /// Throws KeyNotFoundException if levelNum is not a level name. Reopens the game camera even if
    /// it was already active before loading.
    /// </summary>
    public void GoToGame(string levelNum)
    {
        MenuCamera.gameObject.SetActive(false);
        LevelsCamera.gameObject.SetActive(false);
        GameCamera.gameObject.SetActive(false);
        EditorCamera.gameObject.SetActive(false);

        GameCamera.gameObject.SetActive(true);
        GameCamera.GetComponent<LevelLoader>().Load(myLevels[levelNum]);

        // Clears any pending hint reward so a later video counts as a menu video.
        videoForHint = false;
    }

    public void GoToLocalLevel()
    {
        // Plays the puzzle saved by the editor, if there is one.
        if (GameStats.MyGlobal.LocalLevelCreated)
        {
            MenuCamera.gameObject.SetActive(false);
            LevelsCamera.gameObject.SetActive(false);
            GameCamera.gameObject.SetActive(false);
            EditorCamera.gameObject.SetActive(false);

            GameCamera.gameObject.SetActive(true);
            // The word count comes from the saved list itself, so title and words stay consistent
            // with what SaveLocalLevel stored.
            GameCamera.GetComponent<LevelLoader>().LoadOthers(GameStats.MyGlobal.LocalLevelWords.Count, GameStats.MyGlobal.LocalLevelTitle, GameStats.MyGlobal.LocalLevelWords.ToArray());

            videoForHint = false;
        }
    }

    public void ReOpenGame(string levelNum)
    {
        MenuCamera.gameObject.SetActive(false);
        LevelsCamera.gameObject.SetActive(false);
        GameCamera.gameObject.SetActive(false);
        EditorCamera.gameObject.SetActive(false);

        // Convert.ToInt32 throws on non-numeric names. Example with MaxLevel 94: "95" goes to the
        // level list instead of loading.
        if (System.Convert.ToInt32(levelNum) <= MaxLevel)
        {
            GameCamera.gameObject.SetActive(true);
            GameCamera.GetComponent<LevelLoader>().Load(myLevels[levelNum]);
        }
        else
        {
            GoToLevels();
        }
    }

    public void OpenShop()
    {
        ShopCamera.gameObject.SetActive(true);
    }
    public void CloseShop()
    {
        ShopCamera.GetComponent<ShopCam>().Close();
        // The player is told the shop closed only when a game is in progress behind it.
        if (GameCamera.gameObject.activeSelf)
        {
            GameCamera.GetComponent<Player>().ShopClosed();
        }
    }

    public void OpenAbout()
    {
        AboutCamera.gameObject.SetActive(true);
    }
    public void CloseAbout()
    {
        AboutCamera.GetComponent<AboutCam>().Close();
    }

    public void AddCoins(int coins)
    {
        // No range check; the new total is saved immediately.
        GameStats.MyGlobal.Coins += coins;
        GameStats.SaveToDisk();
    }
    public int ShowCoinsCount()
    {
        return GameStats.MyGlobal.Coins;
    }
    public void UseCoins(int coins)
    {
        // Subtracts with no lower bound and saves at once.
        GameStats.MyGlobal.Coins -= coins;
        GameStats.SaveToDisk();
    }
    public int ShowCoinsPerHelpCount()
    {
        return CoinsPerHelpCount;
    }
    public int ShowCoinsPerlevelCount()
    {
        return CoinsPerLevelCount;
    }
    public int ShowLastCompletedLevel()
    {
        return GameStats.MyGlobal.LastCompletedLevel;
    }
    public int ShowLevelsEpisode(int level)
    {
        // Groups levels in blocks of 20 cycling through episodes 1 to 4. Example: level 45 gives
        // 45/20 = 2, 2 % 4 = 2, episode 3; level 85 gives 4 % 4 = 0, episode 1.
        return ((level / 20) % 4) + 1;
    }
    public void LevelCompleted(int levelNumber)
    {
        // Only the next level in sequence advances progress. Example: with LastCompletedLevel 7,
        // finishing level 8 raises it to 8; replaying level 5 changes nothing.
        if (levelNumber == GameStats.MyGlobal.LastCompletedLevel + 1)
        {
            unlockLevel = true;
            GameStats.MyGlobal.LastCompletedLevel++;
            GameStats.SaveToDisk();
        }
    }

    public void UnlockLevel(int levelNum)
    {
        // Undoes the temporary decrement made by GoToLevels(int) before moving on to the next
        // level.
        if (levelNumReduced)
        {
            GameStats.MyGlobal.LastCompletedLevel++;
            levelNumReduced = false;
        }
        LevelsCamera.gameObject.SetActive(false);
        GoToLevels(levelNum + 1);
    }

    public void PurchaseDone()
    {
        // Not saved here; the new count reaches disk with the next SaveToDisk call.
        GameStats.MyGlobal.TotalPurchase++;
    }

    private bool unlockLevel;
    private bool levelNumReduced;

    /// <summary>
    /// Returns true and shows a toast on the first installed package listed in PatchNames; an empty
    /// list returns false.
    /// </summary>
    public bool SecCheck()
    {
        bool ret = false;
        for (int i = 0; i < PatchNames.Length; i++)
        {
            if (UnityAndroid.Intent.IsAppInstalled(PatchNames[i]))
            {
                ret = true;
                UnityAndroid.MakeToast("برای خرید، برنامه هک را پاک کنید!", Toast.LENGTH_LONG);
                break;
            }
        }
        return ret;
    }

    public bool IsConnected()
    {
        // False until CheckVersion finishes successfully, and false again after a failed request.
        return connected;
    }
    public int AccountNumber()
    {
        return GameStats.MyGlobal.AccountNumber;
    }

    public void Rated()
    {
        if (!GameStats.MyGlobal.Rated)
        {
            GameStats.MyGlobal.Rated = true;
            GameStats.SaveToDisk();
        }
    }
    public bool IsRated()
    {
        return GameStats.MyGlobal.Rated;
    }
    public void InstallingJangoolak()
    {
        GameStats.MyGlobal.InstallingJangoolak = true;
        GameStats.SaveToDisk();
    }
    public bool IsJangoolakInstalled()
    {
        // Stays false while an install offer is pending, even if the app is already present.
        return GameStats.MyGlobal.IsJangoolakInstalled && !GameStats.MyGlobal.InstallingJangoolak;
    }
    /// <summary>
    /// Grants 1000 coins, then records a push tag and an analytics event; callers clear
    /// InstallingJangoolak first so the reward is paid once.
    /// </summary>
    private void JangoolakInstalled()
    {
        AddCoins(1000);
        UnityAndroid.MakeToast("با نصب جنگولک، 1000 آبنبات اضافه شد.",Toast.LENGTH_SHORT);
        OneSignal.SendTag("JangoolakInstalled", "1");
        SendGoogleAnalytic("Jangoolak.Installed", "Jangoolak", "Jangoolak", 1);
    }

    public void SaveLocalLevel(string title, string[] words)
    {
        GameStats.MyGlobal.LocalLevelTitle = title;
        // Replaces any earlier local puzzle; the words are copied into a new list.
        GameStats.MyGlobal.LocalLevelWords = words.ToList();
        GameStats.MyGlobal.LocalLevelCreated = true;
        GameStats.SaveToDisk();
    }

    public void Joined()
    {
        if (!GameStats.MyGlobal.Joined)
        {
            GameStats.MyGlobal.Joined = true;
            GameStats.SaveToDisk();
        }
    }
    public bool IsJoined()
    {
        return GameStats.MyGlobal.Joined;
    }

    public void UpdateGame()
    {
        Application.OpenURL("bazaar://details?id=com.quaralin.abnabat.cb");
    }

    bool checkingVideo = false;
    int availableVideo = 1;
    /// <summary>
    /// Set by ShowVideoForHint and read by VideoCompeleted to choose between the coin reward and
    /// the hint reward.
    /// </summary>
    bool videoForHint = false;
    int lastVideo = 1;

    /// <summary>
    /// Written only by CheckVersion.
    /// </summary>
    bool connected = false;

    #region Ad
    /// <summary>
    /// Zones other than InMenuAdZone are treated as the in-game zone. The first callback stores the
    /// ad id and enables the matching video control. The next three mark the zone unavailable, and
    /// the last does the same and then requests the zone again.
    /// </summary>
    public void CheckAd(string zoneid, bool cache)
    {
        Tapsell.requestAd(zoneid, cache,
            result =>
            {
                if (zoneid == InMenuAdZone)
                {
                    inMenuAdId = result.adId;
                    inMenuAdAvailable = true;
                    VideoBtn.SetSprite("VideoIcon");
                    VideoBtn.GetComponent<tk2dButton>().enabled = true;
                }
                else
                {
                    inGameAdId = result.adId;
                    inGameAdAvailable = true;
                    GameCamera.GetComponent<Player>().HasVideo = true;
                }
            },
            zoneID =>
            {
                if (zoneid == InMenuAdZone)
                {
                    inMenuAdAvailable = false;
                    VideoBtn.SetSprite("VideoIconTransparent");
                    VideoBtn.GetComponent<tk2dButton>().enabled = false;
                }
                else
                {
                    inGameAdAvailable = false;
                    GameCamera.GetComponent<Player>().HasVideo = false;
                }
            },
            error =>
            {
                if (zoneid == InMenuAdZone)
                {
                    inMenuAdAvailable = false;
                    VideoBtn.SetSprite("VideoIconTransparent");
                    VideoBtn.GetComponent<tk2dButton>().enabled = false;
                }
                else
                {
                    inGameAdAvailable = false;
                    GameCamera.GetComponent<Player>().HasVideo = false;
                }
            },
            zoneID =>
            {
                if (zoneid == InMenuAdZone)
                {
                    inMenuAdAvailable = false;
                    VideoBtn.SetSprite("VideoIconTransparent");
                    VideoBtn.GetComponent<tk2dButton>().enabled = false;
                }
                else
                {
                    inGameAdAvailable = false;
                    GameCamera.GetComponent<Player>().HasVideo = false;
                }
            },
            result =>
            {
                if (zoneid == InMenuAdZone)
                {
                    inMenuAdAvailable = false;
                    VideoBtn.SetSprite("VideoIconTransparent");
                    VideoBtn.GetComponent<tk2dButton>().enabled = false;
                }
                else
                {
                    inGameAdAvailable = false;
                    GameCamera.GetComponent<Player>().HasVideo = false;
                }
                CheckAd(zoneid,cache);
            }
        );
    }

    bool inGameAdAvailable = false;
    bool inMenuAdAvailable = false;
    /// <summary>
    /// Ad ids stored by CheckAd and passed to Tapsell.showAd; each is overwritten by the next
    /// successful request.
    /// </summary>
    string inGameAdId;
    string inMenuAdId;

    public void ShowVideo()
    {
        UnityAndroid.MakeToast("نمایش ویدیو ...", Toast.LENGTH_SHORT);
        TapsellShowOptions showOptions = new TapsellShowOptions();
        showOptions.backDisabled = true;
        showOptions.immersiveMode = false;
        showOptions.rotationMode = TapsellShowOptions.ROTATION_LOCKED_PORTRAIT;
        showOptions.showDialog = true;
        // Uses the menu zone's ad; videoForHint stays as set, so completion pays coins unless a
        // hint video is pending.
        Tapsell.showAd(inMenuAdId, showOptions);
    }
    public void ShowVideoForHint()
    {
        // Must be set before showing, because the reward listener reads it when the video ends.
        videoForHint = true;

        TapsellShowOptions showOptions = new TapsellShowOptions();
        showOptions.backDisabled = true;
        showOptions.immersiveMode = false;
        showOptions.rotationMode = TapsellShowOptions.ROTATION_LOCKED_PORTRAIT;
        showOptions.showDialog = true;
        Tapsell.showAd(inGameAdId, showOptions);
    }
    /// <summary>
    /// Either branch requests a fresh ad for the zone just used, so the video control comes back
    /// once a new ad is ready.
    /// </summary>
    void VideoCompeleted()
    {
        if (!videoForHint)
        {
            AddCoins(CoinsPerVideo);
            UnityAndroid.MakeToast(CoinsPerVideo + " تا آبنبات اضافه شد.", Toast.LENGTH_LONG);
            VideoBtn.SetSprite("VideoIconTransparent");
            VideoBtn.GetComponent<tk2dButton>().enabled = false;
            // The game's video option is also turned off, even though this reward came from the
            // menu zone.
            GameCamera.GetComponent<Player>().HasVideo = false;

            SendGoogleAnalytic("Video.Watched", "Video", "Video", 1);

            CheckAd(InMenuAdZone, true);
        }
        else
        {
            videoForHint = false;

            GameCamera.GetComponent<Player>().VideoFinished();
            CheckAd(InGameAdZone, true);
        }
    }
    #endregion

    #region Google Analytics
    public void SendGoogleAnalytic(string eventCategory, string eventAction, string eventLabel, long value)
    {
        // Forwards the event unchanged to the GoogleAnalyticsV4 component.
        GoogleA.LogEvent(eventCategory, eventAction, eventLabel, value);
    }
    #endregion
}

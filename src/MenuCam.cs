/*
 * Runs the main menu: on enable it reveals the rating star once the player has passed level 10 and
 * the install offer after level 20. Each button handler plays the click sound, then opens a popup,
 * changes a setting or calls Manager.Instance. The install handler records the pending install
 * before leaving the game, so Manager can pay the reward when focus returns.
 */
using UnityEngine;
using LitJson;

public class MenuCam : MonoBehaviour
{
    public Transform MusicMute;
    public Transform SoundMute;
    public Transform RateStar;
    public Transform JoorinoAngel;
    public Transform PopUp;
    public Transform VideoPopUp;
    public Transform JoorinoPopUp;

    void OnEnable()
    {
        if (!Manager.Instance.IsRated() && Manager.Instance.ShowLastCompletedLevel() >= 10)
        {
            RateStar.gameObject.SetActive(true);
        }
        if (!Manager.Instance.IsJangoolakInstalled() && Manager.Instance.ShowLastCompletedLevel() >= 20)
        {
            JoorinoAngel.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Only the star is hidden; JoorinoAngel stays active once shown.
    /// </summary>
    void OnDisable()
    {
        RateStar.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The back key quits the application from the menu.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SoundManager.Instance.PlaySound("ButtonClick");
            Application.Quit();
        }
    }

    void StartPressed()
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        Manager.Instance.GoToLevels();
    }
    void ShopPressed()
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        Manager.Instance.OpenShop();
    }
    void LikePressed()
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        // Shares the next level to reach, one more than the last completed, targeting the Telegram
        // app's package.
        UnityAndroid.Intent.Action_Send_Text("سلام\nمن دارم آبنبات بازی می کنم. یه بازی فکری باحاله. الان رسیدم به مرحله " + (Manager.Instance.ShowLastCompletedLevel() + 1) + ". اگه فکر می کنی می تونی به من برسی این لینک دریافته:\n\nhttp://goo.gl/HuvpQA", "org.telegram.messenger");
    }
    void SoundPressed()
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        // SettingPressed returns the new state: 1 mutes music, 2 mutes sound, 3 both, 0 neither;
        // any other value leaves the icons unchanged.
        switch (SoundManager.Instance.SettingPressed())
        {
            case 0:
                MusicMute.gameObject.SetActive(false);
                SoundMute.gameObject.SetActive(false);
                break;
            case 1:
                MusicMute.gameObject.SetActive(true);
                SoundMute.gameObject.SetActive(false);
                UnityAndroid.MakeToast("قطع موسیقی", Toast.LENGTH_SHORT);
                break;
            case 2:
                MusicMute.gameObject.SetActive(false);
                SoundMute.gameObject.SetActive(true);
                UnityAndroid.MakeToast("قطع صدا", Toast.LENGTH_SHORT);
                break;
            case 3:
                MusicMute.gameObject.SetActive(true);
                SoundMute.gameObject.SetActive(true);
                UnityAndroid.MakeToast("قطع موسیقی و صدا", Toast.LENGTH_SHORT);
                break;
        }
    }
    void AboutPressed()
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        Manager.Instance.OpenAbout();
    }

    void StarPressed()
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        PopUp.gameObject.SetActive(true);
    }

    void ClosePopUpPressed()
    {
        // Closes whichever popup is open; both carry a RatePopUp component.
        if (PopUp.gameObject.activeSelf)
        {
            PopUp.GetComponent<RatePopUp>().Close();
        }
        if (VideoPopUp.gameObject.activeSelf)
        {
            VideoPopUp.GetComponent<RatePopUp>().Close();
        }
    }
    void RatePressed()
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        PopUp.gameObject.SetActive(false);
        BazaarUtility.RateAppInBazaar("com.quaralin.abnabat.cb");
        // The star stays visible until the menu is next enabled, when IsRated hides it.
        Manager.Instance.Rated();
    }

    void VideoBtnPressed()
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        VideoPopUp.gameObject.SetActive(true);
    }
    void VideoPressed()
    {
        SoundManager.Instance.PlaySound("ButtonClick");
        VideoPopUp.GetComponent<RatePopUp>().Close();
        Manager.Instance.ShowVideo();
    }

    void CloseJoorinoPressed()
    {
        JoorinoPopUp.GetComponent<RatePopUp>().Close();
    }
    void InstallJangoolak()
    {
        // The pending flag is saved before the store opens, so Manager.OnApplicationFocus can
        // reward the install on return.
        Manager.Instance.InstallingJangoolak();
        JoorinoPopUp.GetComponent<RatePopUp>().Close();
        Application.OpenURL("bazaar://details?id=com.gallavan.jangoolak");
    }
}

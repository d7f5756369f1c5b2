/*
 * Runs the main menu: it switches panels by button name, handles the back key, keeps both volume
 * sliders in player prefs and starts a level. Picking an unlocked level stores its number in the
 * static levelnum and shows the loading panel; Update then loads the gameplay scene once that
 * panel has been open for more than 2.5 seconds. Start opens the level panel directly when the
 * "Next" pref is 1, then clears the pref so later menu visits start on the main canvas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Mainn : MonoBehaviour
{
    public GameObject MainCanvas;
    public GameObject level_panel;
    public GameObject quite;
    public GameObject SettingsPanel;

    public GameObject loading;

    /// <summary>
    /// Static, so it survives the scene load; the gameplay manager reads it as a 1-based level and
    /// treats values below 1 as the first level.
    /// </summary>
    public static int levelnum;

    public Slider sound, music;
    public AudioSource soundads, musicads;

    float delayLoading = 2.5f;
    /// <summary>
    /// Grows only while the loading panel is active and starts at zero each time the scene loads.
    /// </summary>
    float timeElapsed;

    private static Mainn instance;
    public static Mainn Instance
    {
        get
        {
            return instance;
        }
    }

    // for message sharing.....
    string subject = "WORD-O-MAZE";
    string body = "GAME LINK HERE + DESCRIPTION";
    void Start()
    {
        AdsManager.Instance.HideAdmobBannerAtBottomRight();
        AdsManager.Instance.HideAdmobBannerAtBottomLeft();

        Time.timeScale = 1;
        // Assigned here rather than in Awake, so Instance is null until this Start has run.
        instance = this;

        if (PlayerPrefs.GetInt("Next") == 1)   // Go to level panel...!
        {
            MainCanvas.SetActive(false);
            level_panel.SetActive(true);
            PlayerPrefs.SetInt("Next", 0);
        }

        // On first run level 1 is unlocked, so LevelsUnlocked buttons and Levelbtn have a baseline
        // to compare against.
        if (PlayerPrefs.HasKey("LevelUnlocked") == false)
        {
            PlayerPrefs.SetInt("LevelUnlocked", 1);
        }

        print(PlayerPrefs.GetInt("LevelUnlocked"));

        // The listeners are added before DefaultSetting, so setting the slider values there can
        // fire them and write the same values straight back to the prefs.
        sound.onValueChanged.AddListener(delegate { ValueChangeCheckSoundAds(); });
        music.onValueChanged.AddListener(delegate { ValueChangeCheckMusicAds(); });

        DefaultSetting();
    }

    void Update()
    {
        // On Android the back button arrives as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackPress();
        }

        if (loading.activeSelf)
        {
            timeElapsed += Time.deltaTime;
            if (timeElapsed > delayLoading)
            {
                SceneManager.LoadScene("GamePlay");
            }
        }
    }

    void DefaultSetting()
    {
        // Only the first run writes defaults; every start sets the sliders and sources from the
        // saved prefs.
        if (PlayerPrefs.HasKey("Music") == false)
        {
            PlayerPrefs.SetFloat("Music", 1f);
        }
        music.value = PlayerPrefs.GetFloat("Music");
        musicads.volume = music.value;

        if (PlayerPrefs.HasKey("Sound") == false)
        {
            PlayerPrefs.SetFloat("Sound", 1f);
        }
        sound.value = PlayerPrefs.GetFloat("Sound");
        soundads.volume = sound.value;
    }

    /// <summary>
    /// The names must match exactly, including case; an unknown name does nothing.
    /// </summary>
    public void MenuFunction(string btn_name)
    {
        if (btn_name == "Play")
        {
            MainCanvas.SetActive(false);
            level_panel.SetActive(true);
        }
        else if (btn_name == "Quit")
        {
            quite.SetActive(true);
        }
        else if (btn_name == "Setting")
        {
            SettingsPanel.SetActive(true);
        }
        else if (btn_name == "rate")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.jalsalio.frontline.furry.counter.terrorist.shooter");
        }
        else if (btn_name == "Share")
        {
            // Builds an Android plain-text send intent with the subject and body, then starts it
            // from the current Unity activity; this only works on Android.
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
        else if (btn_name == "more")
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
        }
        else if (btn_name == "Yes")
        {
            Application.Quit();
        }
        else if (btn_name == "Back")
        {
            BackPress();
        }
    }

    public void Quit()
    {
        quite.SetActive(true);
    }

    /// <summary>
    /// Checks in order: level panel open, then settings closed (main canvas or quit dialog), then
    /// settings open; with Removeads at 0 the main-canvas and settings cases do nothing.
    /// </summary>
    void BackPress()
    {
        if (level_panel.activeSelf)
        {
            level_panel.SetActive(false);
            MainCanvas.SetActive(true);

            if (PlayerPrefs.GetInt("Removeads") == 0)
            {
                AdsManager.Instance.ShowStartAppInterstitial();
            }
        }
        else if (SettingsPanel.activeSelf == false)
        {
            if (MainCanvas.activeSelf && quite.activeSelf == false)
            {
                if (PlayerPrefs.GetInt("Removeads") == 0)
                {
                }
                else
                {
                    Quit();
                }
            }
            else if (quite.activeSelf == true)
            {
                quite.SetActive(false);
            }
        }
        else if (SettingsPanel.activeSelf == true)
        {
            if (PlayerPrefs.GetInt("Removeads") == 0)
            {
                return;
            }
            else
            {
                SettingBack();
            }
        }
    }

    public void SettingBack()
    {
        SettingsPanel.SetActive(false);
    }

    /// <summary>
    /// Level numbers are 1-based; with LevelUnlocked at 3, pressing 4 does nothing, while 3 or
    /// lower sets levelnum and starts the timed load.
    /// </summary>
    public void Levelbtn(int level_num)
    {
        if (PlayerPrefs.GetInt("LevelUnlocked") >= level_num)
        {
            levelnum = level_num;
            level_panel.SetActive(false);
            loading.SetActive(true);

            if (PlayerPrefs.GetInt("Removeads") == 0)
            {
                AdsManager.Instance.ShowAppLovinInterstitial();
            }
        }
    }

    /// <summary>
    /// Each slider move saves its value at once, so the gameplay manager reads the latest "Music"
    /// value in its Start.
    /// </summary>
    private void ValueChangeCheckSoundAds()
    {
        soundads.volume = sound.value;
        PlayerPrefs.SetFloat("Sound", soundads.volume);
    }

    private void ValueChangeCheckMusicAds()
    {
        musicads.volume = music.value;
        PlayerPrefs.SetFloat("Music", musicads.volume);
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public Vector3[] PlayerPos;
    public GameObject[] levels;
    public GameObject Player;
    public Text Enemucount;
    /// <summary>
    /// Indexed by Mainn.levelnum - 1, so levels 1 to 10 map to slots 0 to 9; a level above 10
    /// throws.
    /// </summary>
    int[] totalevelEnmy = new int[10];
    public static int kilenemycount;
    public GameObject PausePanel, FailedPanel, CompletePanel, HUD, loading;
    public static bool isfailed = false;
    /// <summary>
    /// Reset to -1 in Start so the first Update always writes the counter text, since kills start
    /// at 0.
    /// </summary>
    static int oldcount = -1;   // if count dif, we are updating counter    
    public AudioSource musicads;

    static GameManager instance; //Apply singleton design pattern

    public static GameManager Instance
    {
        get
        {
            return instance;
        }
    }


    void Start()
    {
        AdsManager.Instance.HideAdmobBannerAtTopLeft();
        AdsManager.Instance.HideAdmobBannerAtTopRight();

        Time.timeScale = 1;
        instance = this;

        // music const setup
        musicads.volume = PlayerPrefs.GetFloat("Music");

        //  setuping single init variables at game start...
        isfailed = false;
        // Static, so it must be reset here or kills from a previous scene would carry over.
        kilenemycount = 0;
        oldcount = -1;

        // setup level numbers thing
        totalevelEnmy[0] = 5;
        totalevelEnmy[1] = 7;
        totalevelEnmy[2] = 4;
        totalevelEnmy[3] = 6;
        totalevelEnmy[4] = 6;
        totalevelEnmy[5] = 8;
        totalevelEnmy[6] = 8;
        totalevelEnmy[7] = 10;
        totalevelEnmy[8] = 9;
        totalevelEnmy[9] = 8;

        // Rest all good, so weh can try thinking to load the level objects...
        if (Mainn.levelnum >= 1)
        {
            levels[Mainn.levelnum - 1].SetActive(true);
            Player.transform.localPosition = PlayerPos[Mainn.levelnum - 1];
            Player.GetComponent<Rigidbody>().isKinematic = false;
        }
        else
        {
            levels[0].SetActive(true);
        }
    }

    void Update()
    {
        // Only rewrites the counter and checks for a win when the kill count moved since the last
        // refresh.
        if (kilenemycount != oldcount)   // Something changed..so just update third time..or just update...at runtime...!! ELSE NOTHING is the BEST...!!!
        {
            if (Mainn.levelnum >= 1)
            {
                Enemucount.text = kilenemycount + "/" + totalevelEnmy[Mainn.levelnum - 1];
                oldcount = kilenemycount;
            }

            // Guarded by levelnum >= 1 like the counter above, so level 0 has no win. The
            // activeSelf check keeps WinGame from running again once the panel is open.
            if (Mainn.levelnum >= 1 && totalevelEnmy[Mainn.levelnum - 1] == kilenemycount && !CompletePanel.activeSelf)
            {
                WinGame();
            }
        }
        // FAILED IS HANDLED FROM OTHER CUSTOM SCRIPTS BY CALLING ONS NEED......


        // After failed..lets make thing quite so lets level this job in update function...

        if (isfailed == true)   // Ok thenn activate the panels sir...
        {
            OriginalFailed();
        }
    }

    public void OriginalPause()
    {
        FPSPlayer.instance.crosshairEnabled = false;
        PausePanel.SetActive(true);
        HUD.SetActive(false);
        // A time scale of 0 freezes physics and scaled-time updates until Resume sets it back to
        // 1.
        Time.timeScale = 0;
    }

    public void GamePlay(string btn_name)
    {
        if (btn_name == "Pause")
        {
            // With ads not removed this branch does nothing, so the pause only opens once
            // Removeads is nonzero.
            if (PlayerPrefs.GetInt("Removeads") == 0)
            {
            }
            else
            {
                OriginalPause();
            }
        }
        else if (btn_name == "Menu")
        {
            loading.SetActive(true);
            SceneManager.LoadScene("MainMenu");
        }
        else if (btn_name == "Resume")
        {
            FPSPlayer.instance.crosshairEnabled = true;
            PausePanel.SetActive(false);
            HUD.SetActive(true);
            Time.timeScale = 1;
        }
        else if (btn_name == "Next")
        {
            // Read and cleared by Mainn.Start so the menu opens straight on the level panel.
            PlayerPrefs.SetInt("Next", 1);
            loading.SetActive(true);
            SceneManager.LoadScene("MainMenu");
        }
        else if (btn_name == "Restart")
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    public void OriginalWin()
    {
        if (Mainn.levelnum >= 1)
        {
            // Unlocks only when the current level is the newest unlocked one; replaying older
            // levels leaves progress as it is.
            if (Mainn.levelnum == PlayerPrefs.GetInt("LevelUnlocked"))
            {
                PlayerPrefs.SetInt("LevelUnlocked", PlayerPrefs.GetInt("LevelUnlocked") + 1);
            }
            CompletePanel.SetActive(true);
            HUD.SetActive(false);
        }
    }

    public void WinGame()
    {
        Debug.Log("win");
        // With ads not removed only banners are shown here; OriginalWin does not run, so neither
        // the unlock nor the complete panel happens.
        if (PlayerPrefs.GetInt("Removeads") == 0)
        {
            AdsManager.Instance.ShowAdmobBannerAtBottomLeft();
            AdsManager.Instance.ShowAdmobBannerAtTopLeft();
            AdsManager.Instance.ShowAdmobBannerAtTopRight();
        }
        else
        {
            Debug.Log("win");
            OriginalWin();
        }
    }

    public void OriginalFailed()
    {
        // The activeSelf guard makes repeat calls from Update harmless after the first.
        if (Mainn.levelnum >= 1 && !FailedPanel.activeSelf)
        {
            FailedPanel.SetActive(true);
            HUD.SetActive(false);
            Time.timeScale = 0;
            AdsManager.Instance.ShowAdmobBannerAtBottomLeft();
            AdsManager.Instance.ShowAdmobBannerAtTopLeft();
            AdsManager.Instance.ShowAdmobBannerAtTopRight();
        }
    }

    public void FailedGame()
    {
        if (PlayerPrefs.GetInt("Removeads") == 0)
        {
        }
        else
        {
            OriginalFailed();
        }
    }

    public void resume()
    {
        PausePanel.SetActive(false);
        Time.timeScale = 1;
    }

    public void Lees()
    {
        Time.timeScale = 1;
    }
}

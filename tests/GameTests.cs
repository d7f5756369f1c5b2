/*
 * xUnit tests drive the game only through Program's commands and then check scene objects, saved
 * prefs and printed lines. Each test's constructor clears the prefs, captures the console and
 * boots into MainMenu. Run feeds commands and fails on any unknown one, Play taps a level button
 * and waits for GamePlay, and Printed looks for a whole output line. Several theories run twice
 * with the "Removeads" pref at 0 and 1, asserting how menus, pausing, failing and winning differ
 * between the two.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a fresh run: empty prefs, the start's boot into MainMenu, its output kept.
public class GameTests
{
    /// <summary>
    /// Collects all console output from boot onward, including the "Ads:" lines that Printed
    /// searches for.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Prefs are cleared and the console is redirected before Boot, so the menu's first frame
        // sees no saved values and its output is captured.
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
        Program.Boot();
    }

    /// <summary>
    /// The command doubles as the assert message, so a mistyped command fails the test by name
    /// instead of doing nothing.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Program.Command(command), command);
        }
    }

    // Taps the level's button and waits until GamePlay has loaded.
    static GameManager Play(int level)
    {
        // Two one-second waits are needed: the load test shows the scene is still MainMenu after
        // the first wait and GamePlay after the second.
        Run("Levelbtn " + level, "", "");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        return GameManager.Instance;
    }

    bool Printed(string line)
    {
        // Matches whole lines only, which is why a partial line is checked with Assert.Contains
        // instead.
        return Array.IndexOf(output.ToString().Split('\n'), line) >= 0;
    }

    [Fact]
    public void MainMenuOpensWithSavedDefaults()
    {
        Assert.True(Printed("Ads: HideAdmobBannerAtBottomLeft") && Printed("Ads: HideAdmobBannerAtBottomRight"));
        Assert.True(Printed("1"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelUnlocked"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("Music"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("Sound"));
        Assert.Equal(1f, Mainn.Instance.music.value);
        Assert.Equal(1f, Mainn.Instance.sound.value);
    }

    [Fact]
    public void NextOpensTheMenuOnTheLevelPanel()
    {
        Play(1);
        Run("GamePlay Next");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Mainn.Instance.level_panel.activeSelf);
        Assert.False(Mainn.Instance.MainCanvas.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Next"));
    }

    [Fact]
    public void MenuButtonsOpenAndClosePanels()
    {
        Mainn menu = Mainn.Instance;
        Run("MenuFunction Play");
        Assert.True(menu.level_panel.activeSelf && !menu.MainCanvas.activeSelf);
        Run("MenuFunction Back", "MenuFunction Setting");
        Assert.True(menu.MainCanvas.activeSelf && menu.SettingsPanel.activeSelf);
        Run("SettingBack", "MenuFunction Quit");
        Assert.True(!menu.SettingsPanel.activeSelf && menu.quite.activeSelf);
        Run("MenuFunction Back", "Quit");
        // The quit panel stays open after "Quit"; only "MenuFunction Back" or Escape closes it.
        Assert.True(menu.quite.activeSelf);
        Run("MenuFunction rate", "MenuFunction more", "MenuFunction Yes");
        Assert.True(Printed("OpenURL https://play.google.com/store/apps/developer?id=Sample+Studio"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", output.ToString());
        Assert.True(Printed("Application.Quit"));
    }

    [Fact]
    public void ShareStartsTheAndroidSendIntent()
    {
        Run("MenuFunction Share");
        Assert.True(Printed("Android: android.content.Intent.setAction(android.content.Intent.ACTION_SEND)"));
        Assert.True(Printed("Android: android.content.Intent.putExtra(android.content.Intent.EXTRA_SUBJECT, WORD-O-MAZE)"));
        Assert.True(Printed("Android: android.content.Intent.putExtra(android.content.Intent.EXTRA_TEXT, GAME LINK HERE + DESCRIPTION)"));
        Assert.True(Printed("Android: com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)"));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void LevelButtonLoadsTheLevelAfterTheDelay(bool paid)
    {
        PlayerPrefs.SetInt("Removeads", paid ? 1 : 0);
        Run("MenuFunction Play", "Levelbtn 1");
        Assert.True(!Mainn.Instance.level_panel.activeSelf && Mainn.Instance.loading.activeSelf);
        // An interstitial is printed only when "Removeads" is 0.
        Assert.Equal(!paid, Printed("Ads: ShowAppLovinInterstitial"));
        Run("");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Run("");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.True(GameManager.Instance.levels[0].activeSelf);
    }

    [Fact]
    public void LockedLevelIsIgnored()
    {
        // Level 2 is locked with fresh prefs, so its button neither opens loading nor changes the
        // scene across three seconds.
        Run("MenuFunction Play", "Levelbtn 2", "", "", "");
        Assert.True(Mainn.Instance.level_panel.activeSelf && !Mainn.Instance.loading.activeSelf);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void BackAndEscapeCloseTheTopLayer(bool paid)
    {
        PlayerPrefs.SetInt("Removeads", paid ? 1 : 0);
        Mainn menu = Mainn.Instance;
        Run("MenuFunction Play", "Escape");
        Assert.True(menu.MainCanvas.activeSelf && !menu.level_panel.activeSelf);
        Assert.Equal(!paid, Printed("Ads: ShowStartAppInterstitial"));
        Run("Escape");
        // The test expects Escape on the main canvas to open the quit panel only when "Removeads"
        // is 1.
        Assert.Equal(paid, menu.quite.activeSelf);
        Run("Quit", "Escape");
        Assert.False(menu.quite.activeSelf);
        Run("MenuFunction Setting", "Escape");
        // Escape closes the settings panel only when "Removeads" is 1.
        Assert.Equal(!paid, menu.SettingsPanel.activeSelf);
    }

    [Fact]
    public void SlidersSetVolumesAndSaveThem()
    {
        Run("sound 0.3", "music 0.4");
        Assert.Equal(0.3f, Mainn.Instance.soundads.volume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Sound"));
        Assert.Equal(0.4f, Mainn.Instance.musicads.volume);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("Music"));
    }

    [Fact]
    public void LocksShowAboveTheUnlockedLevel()
    {
        PlayerPrefs.SetInt("LevelUnlocked", 3);
        Program.Boot();
        for (int level = 1; level <= 10; level++)
        {
            // With LevelUnlocked 3, locks 4 to 10 show and locks 1 to 3 stay hidden.
            Assert.Equal(level > 3, Program.Find("lock" + level).activeSelf);
        }
    }

    [Fact]
    public void LevelStartsAtItsPositionWithStateReset()
    {
        PlayerPrefs.SetInt("LevelUnlocked", 2);
        Run("music 0.4");
        // The statics are set to leftover values before the level loads, so the asserts below show
        // that a level start resets them.
        GameManager.kilenemycount = 3;
        GameManager.isfailed = true;
        GameManager game = Play(2);
        Assert.True(game.levels[1].activeSelf && !game.levels[0].activeSelf);
        Assert.Equal(game.PlayerPos[1], game.Player.transform.localPosition);
        Assert.False(game.Player.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0.4f, game.musicads.volume);
        Assert.Equal(0, GameManager.kilenemycount);
        Assert.False(game.FailedPanel.activeSelf);
        Assert.True(Printed("Ads: HideAdmobBannerAtTopLeft") && Printed("Ads: HideAdmobBannerAtTopRight"));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void KillsCountUpToTheWin(bool paid)
    {
        PlayerPrefs.SetInt("Removeads", paid ? 1 : 0);
        GameManager game = Play(1);
        Run("kill", "kill", "kill", "kill");
        // Level 1 needs five kills, so four kills read "4/5" and no win yet.
        Assert.Equal("4/5", game.Enemucount.text);
        Assert.False(Printed("win"));
        Run("kill");
        Assert.Equal("5/5", game.Enemucount.text);
        Assert.Equal(!paid, Printed("Ads: ShowAdmobBannerAtBottomLeft"));
        // The test expects the win to unlock level 2 and show CompletePanel only when "Removeads"
        // is 1, while the HUD stays only when it is 0.
        Assert.Equal(paid ? 2 : 1, PlayerPrefs.GetInt("LevelUnlocked"));
        Assert.Equal(paid, game.CompletePanel.activeSelf);
        Assert.Equal(!paid, game.HUD.activeSelf);
    }

    [Fact]
    public void ReplayingAnOlderLevelKeepsProgress()
    {
        PlayerPrefs.SetInt("Removeads", 1);
        PlayerPrefs.SetInt("LevelUnlocked", 3);
        GameManager game = Play(1);
        Run("kill", "kill", "kill", "kill", "kill");
        Assert.True(game.CompletePanel.activeSelf);
        // Winning level 1 with level 3 already unlocked leaves LevelUnlocked at 3, so progress is
        // never lowered.
        Assert.Equal(3, PlayerPrefs.GetInt("LevelUnlocked"));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void FailingShowsTheFailedPanel(bool paid)
    {
        PlayerPrefs.SetInt("Removeads", paid ? 1 : 0);
        GameManager game = Play(1);
        Run("FailedGame");
        // The FailedGame button shows the panel only when "Removeads" is 1, while the failed flag
        // shows it and stops time in both cases.
        Assert.Equal(paid, game.FailedPanel.activeSelf);
        Run("fail");
        Assert.True(game.FailedPanel.activeSelf && !game.HUD.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Printed("Ads: ShowAdmobBannerAtTopRight"));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void PauseAndResume(bool paid)
    {
        PlayerPrefs.SetInt("Removeads", paid ? 1 : 0);
        GameManager game = Play(1);
        Run("GamePlay Pause");
        Assert.Equal(paid, game.PausePanel.activeSelf);
        Assert.Equal(!paid, FPSPlayer.instance.crosshairEnabled);
        // Pausing hides the crosshair and stops time only when "Removeads" is 1, and Resume
        // restores both either way.
        Assert.Equal(paid ? 0f : 1f, Time.timeScale);
        Run("GamePlay Resume");
        Assert.True(FPSPlayer.instance.crosshairEnabled && !game.PausePanel.activeSelf && game.HUD.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void InGameButtonsLeaveOrRestartTheLevel()
    {
        PlayerPrefs.SetInt("LevelUnlocked", 2);
        GameManager game = Play(2);
        // The paused state is set by hand here, so the lowercase "resume" button is tested on its
        // own.
        game.PausePanel.SetActive(true);
        Time.timeScale = 0;
        Run("resume");
        Assert.True(!game.PausePanel.activeSelf && Time.timeScale == 1f);
        Time.timeScale = 0;
        Run("Lees", "kill", "GamePlay Restart");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotSame(game, GameManager.Instance);
        Assert.True(GameManager.Instance.levels[1].activeSelf);
        // Restart builds a new GameManager on the same level, and level 2's counter starts at
        // "0/7".
        Assert.Equal("0/7", GameManager.Instance.Enemucount.text);
        Run("GamePlay Menu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Mainn.Instance.MainCanvas.activeSelf);
    }

    [Fact]
    public void HealthBarFollowsThePlayer()
    {
        Play(1);
        Run("health 40");
        Assert.Equal(40f, Program.Find("HealthBar").GetComponent<Slider>().value);
    }

    [Fact]
    public void ListenerVolumeIsHeldAtHalf()
    {
        AudioListener.volume = 1f;
        Run("");
        // Within one second, the listener volume is pulled back to 0.5 from 1.
        Assert.Equal(0.5f, AudioListener.volume);
    }

    // A play that ended with no kills still writes the next level's counter.
    [Fact]
    public void RestartAfterNoKillsWritesTheCounter()
    {
        Play(1);
        Run("fail", "GamePlay Restart");
        Assert.Equal("0/5", GameManager.Instance.Enemucount.text);
    }

    [Fact]
    public void MenuSlidersShowTheSavedVolumes()
    {
        Run("music 0.3");
        Play(1);
        Run("GamePlay Menu");
        // After returning to the menu, its slider and music source read the saved 0.3, not the
        // default 1.
        Assert.Equal(0.3f, Mainn.Instance.music.value);
        Assert.Equal(0.3f, Mainn.Instance.musicads.volume);
    }
}

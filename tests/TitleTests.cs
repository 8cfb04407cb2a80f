/*
 * Drives the title scene through pressed keys. Keys waits 0.3 s after each press to outlast the
 * menus' input cooldown. Menus are reached by counted arrow presses: OpenOptions is Return, three
 * Downs and Return, and OpenControls adds five more Downs and Return. Shown returns null for
 * disabled or fully transparent text, so assertions test what is visible as well as what it says.
 * Tests cover the logo and leaderboard cycle, the demo board, menu moves and sounds, quitting,
 * options, rebinding saved to PlayerPrefs, and the start of hardcore and endless mode.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Steam;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
    static void StartTitle(string prefsFile = null)
    {
        Harness.Start("Title", prefsFile: prefsFile);
        // Half a second of frames before any input is given.
        Harness.Run(0.5f);
    }

    /// <summary>Presses each key in turn, waiting out the menus' input cooldown after each.</summary>
    static void Keys(params string[] keys)
    {
        foreach (string key in keys) Harness.Press(key, 0.3f);
    }

    static void OpenOptions() => Keys("Return", "DownArrow", "DownArrow", "DownArrow", "Return");

    static void OpenControls()
    {
        OpenOptions();
        Keys("DownArrow", "DownArrow", "DownArrow", "DownArrow", "DownArrow", "Return");
    }

    static Text Label(string name) => GameObject.Find(name).GetComponent<Text>();

    /// <summary>The text as the screen shows it, or null when it is not drawn.</summary>
    static string Shown(string name)
    {
        Text text = Label(name);
        return text.enabled && text.color.a > 0f ? text.text : null;
    }

    [Fact]
    public void TheLogoFadesInThenTheSteamBoardTakesItsTurnEveryElevenSeconds()
    {
        Harness.Start("Title");
        SteamLeaderboards.UploadScore(SteamLeaderboards.Regular, "ACE", 900);
        Title title = Object.FindObjectOfType<Title>();
        var board = Object.FindObjectOfType<SteamLeaderboardFrontEnd>();

        // At 2 s the logo and tag line are opaque and the board is hidden.
        Harness.Run(2f);
        Assert.Equal(1f, title.logo.color.a, 3);
        Assert.Equal(1f, title.tagLine.color.a, 3);
        Assert.Equal(0f, board.heading.color.a);
        // At 6.5 s the logo is gone and the Steam board shows the uploaded ACE 900. At 13 s the
        // board has faded and the logo is back.
        Harness.Run(4.5f);
        Assert.Equal(0f, title.logo.color.a, 3);
        Assert.Equal("ENDLESS MODE", board.heading.text);
        Assert.Equal(1f, board.heading.color.a, 3);
        Assert.Equal("1. ACE 900", board.entryTexts[0].text);
        Assert.Equal(1f, board.entryTexts[0].color.a, 3);
        Harness.Run(6.5f);
        Assert.Equal(0f, board.heading.color.a, 3);
        Assert.Equal(1f, title.logo.color.a, 3);
    }

    [Fact]
    public void TheDemoBoardTakesTheLastRunsScoreOnce()
    {
        Harness.Start("Title");
        PlayerPrefs.SetString(DemoLeaderboard.PrefsKey, "5000,ACE");
        PlayerPrefs.SetString("mostRecentScore", "4200");
        PlayerPrefs.SetString("mostRecentInitials", "YOU");
        // Demo build is set after the prefs, before the 6.5 s run that shows the board.
        ApplicationSettings.SetDemoBuild();
        try
        {
            Harness.Run(6.5f);
            var board = Object.FindObjectOfType<DemoLeaderboard>();
            // The last run's 4200 is merged in order below 5000, and mostRecentScore is emptied so
            // it is taken only once. The Steam board stays hidden.
            Assert.Equal(new[] { "1. ACE 5000", "2. YOU 4200" }, board.entryTexts.Take(2).Select(t => t.text));
            Assert.Equal(1f, board.entryTexts[1].color.a, 3);
            Assert.Equal(0f, Object.FindObjectOfType<SteamLeaderboardFrontEnd>().heading.color.a);
            Assert.Equal("", PlayerPrefs.GetString("mostRecentScore"));
            Assert.Equal("5000,ACE;4200,YOU", PlayerPrefs.GetString(DemoLeaderboard.PrefsKey));
        }
        finally
        {
            // Resets the private static flag by reflection, so later tests run as the regular
            // build.
            typeof(ApplicationSettings).GetField("demoBuild", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }
    }

    [Fact]
    public void PressStartOpensTheMenuOptionsAndBackThenTutorialFadesIntoTheTutorial()
    {
        StartTitle();
        if (!EngineHost.HasScene("Tutorial")) EngineHost.RegisterScene("Tutorial", () => { });
        var settings = Object.FindObjectOfType<ApplicationSettings>();
        // The main menu cursor is the object that GuppyPressStart enables.
        var main = (GuppyCursor)Object.FindObjectOfType<GuppyPressStart>().objectToEnable;
        Assert.Null(Shown("Tutorial"));

        Keys("Return");
        Assert.Equal("Tutorial", Shown("Tutorial"));
        // A 0.05 s wait catches the move sound while it plays; 0.25 s more makes up the 0.3 s
        // cooldown.
        Harness.Press("DownArrow", 0.05f);
        Assert.True(settings.guppyMove.isPlaying);
        Harness.Run(0.25f);
        // Opening Options hides the main menu and the Tutorial entry and shows Fullscreen.
        Keys("DownArrow", "DownArrow", "Return");
        Assert.False(main.gameObject.activeSelf);
        Assert.Null(Shown("Tutorial"));
        Assert.Equal("Fullscreen", Shown("Fullscreen"));

        Keys("UpArrow");
        // Back plays guppyBack and hides the options.
        Harness.Press("Return", 0.05f);
        Assert.True(settings.guppyBack.isPlaying);
        Assert.Null(Shown("Fullscreen"));
        Harness.Run(0.3f);
        Keys("UpArrow", "UpArrow", "UpArrow", "Return");
        // Choosing Tutorial fades out first: Title is still active at once, and Tutorial becomes
        // active after 1.2 s.
        Assert.Equal("Title", EngineHost.ActiveScene);
        Harness.Run(1.2f);
        Assert.Equal("Tutorial", EngineHost.ActiveScene);
    }

    [Fact]
    public void TheQuitOptionQuits()
    {
        StartTitle();
        // One Up from the first entry selects Quit.
        Keys("Return", "UpArrow", "Return");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void OptionsShowTheSavedSettingsAndChangeScreenHitboxStickAndMusicVolume()
    {
        Harness.Start("Title");
        // hitboxMode is set before the 0.5 s run, so the options show ON.
        PlayerPrefs.SetInt("hitboxMode", 1);
        Harness.Run(0.5f);
        var settings = Object.FindObjectOfType<ApplicationSettings>();
        OpenOptions();
        Assert.True(settings.fullscreen.GetComponent<Animator>().GetBool("isSelected"));
        Assert.Equal("ON", Shown("Hitbox value"));
        Assert.Equal("100", Shown("Music Volume value"));

        Harness.Press("Return", 0.05f);
        Assert.True(settings.guppySelect.isPlaying);
        // Selecting Fullscreen turns full screen off.
        Assert.False(Screen.fullScreen);
        Harness.Run(0.25f);
        Keys("DownArrow", "Return");
        // The next rows set 1280 x 720, turn the hitbox off and save 0, and save arcadeStickMode
        // as 1.
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        Assert.Equal("1280 x 720", Shown("Resolution value"));
        Keys("DownArrow", "Return");
        Assert.Equal("OFF", Shown("Hitbox value"));
        Assert.Equal(0, PlayerPrefs.GetInt("hitboxMode", -1));
        Keys("DownArrow", "Return");
        Assert.Equal(1, PlayerPrefs.GetInt("arcadeStickMode"));

        Keys("DownArrow");
        // Holding Left for ten 60 fps frames lowers the volume from 100 to 90; the mixer gets 20 *
        // log10(0.9), about -0.915 dB.
        Input.Press("LeftArrow");
        Harness.Run(10 / 60f);
        Input.Release("LeftArrow");
        Harness.Run(0.1f);
        Assert.Equal("90", Shown("Music Volume value"));
        Assert.Equal("90", PlayerPrefs.GetString("musicVolume"));
        Assert.True(GameObject.Find("Music Volume value").GetComponent<GuppyChild>().mixers[0].GetFloat("MusicVol", out float db));
        Assert.Equal(20f * Mathf.Log10(0.9f), db, 3);
    }

    [Fact]
    public void RebindingFireSavesTheNewKeyAndTheShipObeysIt()
    {
        string prefs = Path.GetTempFileName();
        StartTitle(prefs);
        OpenControls();
        Assert.Equal("Z", Shown("Fire value"));
        Keys("Return");
        // Underscores show that the row waits for a key; V then replaces Z, and the saved entry
        // holds "Fire\tV\tAction3".
        Assert.Equal("_____", Shown("Fire value"));
        Keys("V");
        Assert.Equal("V", Shown("Fire value"));
        Assert.Contains("Fire\tV\tAction3", PlayerPrefs.GetString("CromeBindings"));

        // A new scene on the same prefs file: the ship ignores Z and fires on V.
        TestScene.Load(() =>
        {
            Prefabs.MainCamera();
            Prefabs.Place(Prefabs.Ship, 0f, -1f);
        }, prefs);
        Input.Press("Z");
        Harness.Run(0.3f);
        Assert.Null(GameObject.Find("Laser(Clone)"));
        Input.Release("Z");
        Input.Press("V");
        Harness.Run(0.3f);
        Assert.NotNull(GameObject.Find("Laser(Clone)"));
    }

    [Fact]
    public void AKeyBoundElsewhereIsRejectedWithItsTooltipAndResetRestoresTheDefaults()
    {
        StartTitle();
        OpenControls();
        // X belongs to another action, so the tooltip appears and Fire keeps Z.
        Keys("Return", "X");
        Assert.Equal("'X' is already bound to another action.", Shown("Fire tooltip"));
        Assert.Equal("Z", Shown("Fire value"));
        Keys("Return", "V");
        Assert.Equal("V", Shown("Fire value"));

        Keys("UpArrow", "UpArrow");
        Assert.Equal("Reset all bindings", Shown("Reset all bindings"));
        Keys("Return");
        // Reads the text directly, whether or not it is drawn, after the reset puts Z back.
        Assert.Equal("Z", Label("Fire value").text);
        Assert.Contains("Fire\tZ\tAction3", PlayerPrefs.GetString("CromeBindings"));
    }

    [Fact]
    public void AnActionWithNoKeyTakesOneAndAPadButtonOnAKeyRowChangesNothing()
    {
        string prefs = Path.GetTempFileName();
        // The prefs give Fire only the pad's Action3, so the key row is empty.
        File.WriteAllText(prefs, "s\tCromeBindings\tFire\\tAction3\n");
        StartTitle(prefs);
        OpenControls();
        // A pad button pressed on the key row gives this tooltip and changes nothing; V is then
        // added after Action3.
        Keys("Return", "Options");
        Assert.Equal("Unable to set DeviceBindingSource as KeyBindingSource", Shown("Fire tooltip"));
        Keys("Return", "V");
        Assert.Equal("V", Shown("Fire value"));
        Assert.Contains("Fire\tAction3\tV\n", PlayerPrefs.GetString("CromeBindings"));
    }

    [Fact]
    public void HardcoreAndEndlessSetTheModeAndLoadFinalEndlessMode()
    {
        StartTitle();
        // An empty scene stands in when none is registered, so the load after the fade has a
        // target.
        if (!EngineHost.HasScene("Final Endless Mode")) EngineHost.RegisterScene("Final Endless Mode", () => { });
        // Two Downs select hardcore; the scene loads after a 1.2 s fade.
        Keys("Return", "DownArrow", "DownArrow", "Return");
        Assert.True(ApplicationSettings.GetHardcoreEndlessMode());
        Harness.Run(1.2f);
        Assert.Equal("Final Endless Mode", EngineHost.ActiveScene);

        StartTitle();
        // One Down selects normal endless mode, which sets hardcore back to false.
        Keys("Return", "DownArrow", "Return");
        Assert.False(ApplicationSettings.GetHardcoreEndlessMode());
        Harness.Run(1.2f);
        Assert.Equal("Final Endless Mode", EngineHost.ActiveScene);
    }
}

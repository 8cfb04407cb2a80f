// The title screen ("Title"): the Title object with its music and controls, the logo, tag line,
// version, twitter and "at" art, the black screen, the local and Steam leaderboards, and the Guppy
// menus (press start, the main menu, Options and Controls) with ApplicationSettings and its sounds.
using System;
using System.Text.RegularExpressions;
using InControl;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Option rows stack down from MenuTop by MenuStep, so a menu's third option (index 2) sits at
    /// y = -0.35 - 0.12 × 2 = -0.59.
    /// </summary>
    const float MenuTop = -0.35f, MenuStep = 0.12f;

    [Scene("Title")]
    static void Title()
    {
        Prefabs.MainCamera();

        // The settings object comes first because its Guppy sounds and mode calls are wired into
        // the prompt, the cursors and every option below.
        GameObject settingsObject = Make("ApplicationSettings");
        var settings = settingsObject.AddComponent<ApplicationSettings>();
        settings.guppySelect = Prefabs.Sound(settingsObject, "Guppy select", 0.2f);
        settings.guppyMove = Prefabs.Sound(settingsObject, "Guppy move", 0.1f);
        settings.guppyBack = Prefabs.Sound(settingsObject, "Guppy back", 0.2f);

        GameObject titleObject = Make("Title");
        Prefabs.Sound(titleObject, "Title music", 120f, true).playOnAwake = true;
        titleObject.AddComponent<CromeController>();
        var title = titleObject.AddComponent<Title>();

        // The backdrop fades in on start; once it is in, the title takes the last run's score.
        GameObject backdrop = Make("Background");
        var fade = backdrop.AddComponent<FadeInHandler>();
        fade.spriteRenderer = Prefabs.Sprite(backdrop);
        fade.fadeOnStart = true;
        fade.runAfterFadeIn.AddListener(title.GetAndResetMostRecentScore);

        Transform canvas = MakeUI("Canvas").transform;
        // The controller sits on the canvas that holds all of the menus, boards and labels.
        canvas.gameObject.AddComponent<GuppyMenuController>();
        title.logo = Picture("Logo", canvas, 0f, 0.6f);
        title.tagLine = Picture("TagLine", canvas, 0f, 0.35f);
        title.version = Label("Version", canvas, -2f, -1.2f, "v1.0");
        title.at = Picture("At", canvas, 1.5f, -1.2f);
        title.twitter = Label("Twitter", canvas, 1.9f, -1.2f, "twitter");
        title.demoLeaderboard = Board<DemoLeaderboard>("DemoLeaderboard", canvas, "HIGH SCORES");
        // The Steam board gets an empty heading; the local board is headed "HIGH SCORES".
        title.steamLeaderboardFrontEnd = Board<SteamLeaderboardFrontEnd>("SteamLeaderboard", canvas, "");

        // All three menus are made before any option, because options name other menus through
        // menuToEnable; each cursor starts inactive.
        GuppyCursor main = GuppyMenu("Main Menu", canvas, settings);
        GuppyCursor options = GuppyMenu("Options Menu", canvas, settings);
        GuppyCursor controls = GuppyMenu("Controls Menu", canvas, settings);

        Text pressStart = Label("Press Start", canvas, 0f, -0.5f, "PRESS START");
        // Pressing start enables the main menu's cursor and plays the select sound.
        var prompt = pressStart.gameObject.AddComponent<GuppyPressStart>();
        prompt.objectToEnable = main;
        prompt.onEnable.AddListener(settings.PlayGuppySelect);

        // Listeners run in the order given: the select sound first, then the three title
        // coroutines, each started by name.
        Option<GuppyOption>(main, "Tutorial", settings.PlayGuppySelect, () => title.StartCoroutine("FadeOutStartGame"),
            () => title.StartCoroutine("MusicFadeOut"), () => title.StartCoroutine("BlackScreenFadeIn"));
        // Endless and Hardcore differ only in which ApplicationSettings call picks the mode.
        EndlessOption(main, "Endless", settings.StartEndlessMode, settings, title);
        EndlessOption(main, "Hardcore", settings.StartHardcoreEndlessMode, settings, title);
        Option<GuppyOption>(main, "Options", settings.PlayGuppySelect).menuToEnable = options;
        // Quit adds GuppyQuit instead of GuppyOption and has only the select sound as a listener.
        Option<GuppyQuit>(main, "Quit", settings.PlayGuppySelect);

        GuppyChild fullscreen = Child(Option<GuppyOption>(options, "Fullscreen", settings.PlayGuppySelect), GuppyChildType.Toggle);
        fullscreen.checkBoxSelected.AddListener(settings.SetFullScreen);
        fullscreen.checkBoxUnselected.AddListener(settings.SetWindowed);
        settings.fullscreen = fullscreen;
        // Only the flag marks this selector as the resolution choice; no display values are set
        // for it.
        Child(Option<GuppyOption>(options, "Resolution", settings.PlayGuppySelect), GuppyChildType.Selector).isResolutionSelector = true;
        GuppyChild hitbox = Child(Option<GuppyOption>(options, "Hitbox", settings.PlayGuppySelect), GuppyChildType.Selector);
        // Hitbox shows OFF and ON, and its value is stored under the hitboxMode preference.
        hitbox.displayValues.AddRange(new[] { "OFF", "ON" });
        hitbox.playerPrefsName = "hitboxMode";
        settings.hitboxMode = hitbox;
        GuppyChild arcadeStick = Child(Option<GuppyOption>(options, "Arcade Stick", settings.PlayGuppySelect), GuppyChildType.Toggle);
        arcadeStick.playerPrefsName = "arcadeStickMode";
        // Both arcade stick handlers take the same preference name that the toggle stores its
        // state under.
        arcadeStick.checkBoxSelected.AddListener(() => settings.SetArcadeStickMode("arcadeStickMode"));
        arcadeStick.checkBoxUnselected.AddListener(() => settings.UnselectArcadeStickMode("arcadeStickMode"));
        settings.arcadeStickMode = arcadeStick;
        GuppyOption music = Option<GuppyOption>(options, "Music Volume", settings.PlayGuppySelect);
        // The option is flagged as a slider and its child is a Slider, which plays a two-second
        // music sample while focused and stops it when focus leaves.
        music.isSlider = true;
        GuppyChild volume = Child(music, GuppyChildType.Slider);
        volume.playerPrefsName = "musicVolume";
        volume.mixers.Add(new AudioMixer("Mixer"));
        volume.sound = Prefabs.Sound(volume.gameObject, "Music sample", 2f);
        volume.onFocus.AddListener(volume.PlaySound);
        volume.offFocus.AddListener(volume.StopPlayingSound);
        Option<GuppyOption>(options, "Controls", settings.PlayGuppySelect).menuToEnable = controls;
        Option<GuppyOption>(options, "Back", settings.PlayGuppyBack).menuToEnable = main;

        // One row an action for the keyboard, then one an action for the pad, scrolling six at a time.
        controls.scrollable = true;
        // With two rows per action plus Reset and Back, the controls list can run past six rows,
        // so the cursor scrolls.
        controls.visibleOptions = 6;
        foreach (var (type, suffix, what) in new[] { (BindingSourceType.KeyBindingSource, "", "key"), (BindingSourceType.DeviceBindingSource, " (pad)", "button") })
            foreach (PlayerAction action in new CromeActions().Actions)
            {
                // The regex puts a space before every capital letter that is not the first
                // character, so a name such as MoveLeft becomes "Move Left", or "Move Left (pad)"
                // in the second pass.
                string label = Regex.Replace(action.Name, "(?<=.)([A-Z])", " $1") + suffix;
                GuppyOption row = Option<GuppyOption>(controls, label, settings.PlayGuppySelect);
                row.isRebindableControl = true;
                row.bindingType = type;
                row.actionName = action.Name;
                Child(row, GuppyChildType.Selector);
                // The tooltip sits on the controls panel below the rows and starts disabled.
                row.tooltip = Label(label + " tooltip", controls.transform.parent, 0f, -1.1f, "Press accept, then the new " + what + ".");
                row.tooltip.enabled = false;
            }
        // Reset and Back come after every binding row, so they are the last two options.
        Option<GuppyOption>(controls, "Reset all bindings", settings.PlayGuppySelect, settings.ResetAllBindings);
        Option<GuppyOption>(controls, "Back", settings.PlayGuppyBack).menuToEnable = options;

        title.blackScreen = Picture("BlackScreen", canvas, 0f, 0f);
        // The black screen starts fully transparent.
        title.blackScreen.color = new Color(0f, 0f, 0f, 0f);
    }

    /// <summary>
    /// A text placed at a local position under its parent.
    /// </summary>
    static Text Label(string name, Transform parent, float x, float y, string text)
    {
        Text label = MakeText(name, parent, text);
        label.transform.localPosition = new Vector3(x, y, 0f);
        return label;
    }

    /// <summary>
    /// An image placed at a local position under its parent.
    /// </summary>
    static Image Picture(string name, Transform parent, float x, float y)
    {
        GameObject go = MakeUI(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go.AddComponent<Image>();
    }

    /// <summary>A leaderboard with its heading and a line for each of its ten entries.</summary>
    static T Board<T>(string name, Transform canvas, string heading) where T : Leaderboard
    {
        var board = MakeUI(name, canvas).AddComponent<T>();
        board.heading = Label("Heading", board.transform, 0f, 1f, heading);
        for (int i = 0; i < 10; i++)
            board.entryTexts.Add(Label("Entry " + (i + 1), board.transform, 0f, 0.85f - 0.1f * i, ""));
        return board;
    }

    /// <summary>A menu: its cursor (hidden until the menu is entered) under a panel that holds its
    /// options.</summary>
    static GuppyCursor GuppyMenu(string name, Transform canvas, ApplicationSettings settings)
    {
        GameObject menu = MakeUI(name, canvas);
        GameObject cursorObject = MakeUI("Cursor", menu.transform);
        cursorObject.AddComponent<Image>();
        var cursor = cursorObject.AddComponent<GuppyCursor>();
        // The cursor is given the menu panel, the same parent that Option puts the rows under.
        cursor.parent = (RectTransform)menu.transform;
        // Every cursor move plays the shared move sound.
        cursor.onMove.AddListener(settings.PlayGuppyMove);
        cursorObject.SetActive(false);
        return cursor;
    }

    /// <summary>The next option of a menu: its label, under the cursor's panel, with the calls its
    /// selection makes.</summary>
    static T Option<T>(GuppyCursor cursor, string label, params Action[] onSelect) where T : GuppyOption
    {
        // The row's height comes from the option count before this one is added, so call order
        // sets screen order: the first option lands at MenuTop.
        Text text = Label(label, cursor.transform.parent, 0f, MenuTop - MenuStep * cursor.options.Count, label);
        var option = text.gameObject.AddComponent<T>();
        option.parentCursor = cursor;
        // The option's label text doubles as its panel.
        option.panel = (RectTransform)text.transform;
        // The given calls become select listeners in order, so the first one runs first.
        foreach (Action call in onSelect) option.eventsOnSelect.AddListener(call);
        cursor.options.Add(option);
        return option;
    }

    static void EndlessOption(GuppyCursor main, string label, Action mode, ApplicationSettings settings, Title title)
    {
        // Selecting either endless mode plays the select sound, sets the mode, then starts the
        // title's game fade-out and music fade-out.
        GuppyOption option = Option<GuppyOption>(main, label, settings.PlayGuppySelect, mode,
            () => title.StartCoroutine("FadeOutStartGame"), () => title.StartCoroutine("MusicFadeOut"));
        option.sceneToSwitchTo = "Final Endless Mode";
        // The option switches to the endless scene with its wait set to 1.1.
        option.forceWait = 1.1f;
    }

    /// <summary>The widget beside an option: a toggle's check box, or the text of a selector or slider.</summary>
    static GuppyChild Child(GuppyOption option, GuppyChildType type)
    {
        // The child sits 1.2 to the right of its option's label, under the option's transform.
        GameObject go = MakeUI(option.name + " value", option.transform);
        go.transform.localPosition = new Vector3(1.2f, 0f, 0f);
        if (type == GuppyChildType.Toggle)
        {
            // A toggle gets an Image and an Animator for its check box; selectors and sliders get
            // a Text instead.
            go.AddComponent<Image>();
            go.AddComponent<Animator>();
        }
        else go.AddComponent<Text>();
        var child = go.AddComponent<GuppyChild>();
        child.type = type;
        child.parent = option;
        // The child is linked both ways with its option and is also listed on the option's cursor.
        option.guppyChild = child;
        option.parentCursor.optionChildren.Add(child);
        return child;
    }
}

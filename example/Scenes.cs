// The game's four scenes in their build order, as the host builds them for the engine stand-in.
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds each of the game's four scenes from code for the engine, wiring serialized fields and UI
/// listeners as the inspector would. Register must run before Engine.Boot: it makes the one shared
/// mixer and adds the scenes, and their build indices follow the order of the calls, so Splash is
/// 0, Menu 1, Prologue 2 and Arena 3. Engine.Load runs one build method per load and holds back
/// Refresh, which sends Awake and OnEnable, until that method returns. So a builder may wire
/// objects in any order, and fields filled late with Set are in place before Refresh reaches the
/// new behaviours.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are the names that loads by name must match; Engine.QueueLoad logs an error and loads
    /// nothing for a name that was not registered.
    /// </summary>
    public const string Splash = "Scenes/Splash";
    public const string Menu = "Scenes/0_Menu/MainMenu";
    public const string Prologue = "Scenes/1_Prologue/Prologue";
    public const string Arena = "Scenes/2_Arena/2_Arena";

    /// <summary>
    /// The audio mixer asset that every scene shares.
    /// </summary>
    public static AudioMixer Mixer { get; private set; }

    public static void Register()
    {
        // A new mixer on every Register, so a value set on it in one run of Host.Start does not
        // carry into the next.
        Mixer = new AudioMixer { name = "MainMixer" };
        Engine.AddScene(Splash, BuildSplash);
        Engine.AddScene(Menu, BuildMenu);
        Engine.AddScene(Prologue, BuildPrologue);
        Engine.AddScene(Arena, BuildArena);
    }

    /// <summary>
    /// Shared by the splash and the menu; the theme is a 120 s looping clip that does not play on
    /// awake, and nothing in this builder starts it.
    /// </summary>
    private static void MenuMusic()
    {
        var music = Obj("MenuMusic");
        Sound(music, "MenuTheme", 120f, loop: true);
        Add<MusicManager>(music);
    }

    private static void BuildSplash()
    {
        var fade = Obj("FadeOut");
        Add<Animator>(fade);
        Add<SplashScreen>(Obj("Splash"), "fadeOut", fade);
        MenuMusic();
    }

    private static void BuildMenu()
    {
        MenuMusic();
        var fade = Obj("FadeOut");
        Add<Animator>(fade);
        Add<Image>(fade, "color", Color.black);
        var menu = Obj("MainMenu");
        var changer = Add<SceneChangerMenu>(menu, "fadeOut", fade);
        var controller = Add<MenuController>(menu);
        var quit = Add<Quit>(menu);
        var canvas = Obj("SettingsCanvas");
        var settings = Add<OpenSettings>(menu, "settings", Add<Canvas>(canvas));
        // Play and Skip the story lead into the game through different scripts: Play goes through
        // SceneChangerMenu to the Prologue path, while PlayGame's target is set inside
        // MenuController.
        Button(Obj("Play", menu), () => changer.ChangeScene(Prologue), "Play");
        Button(Obj("PlayGame", menu), controller.PlayGame, "Skip the story");
        Button(Obj("QuitGame", menu), controller.QuitGame, "Quit");
        Button(Obj("Quit", menu), quit.OnClick, "Exit");
        // Settings and Back both go through OpenSettings, which holds the canvas's Canvas
        // component rather than its object.
        Button(Obj("Settings", menu), settings.ActiveCanvas, "Settings");
        Button(Obj("Back", canvas), settings.DeactiveCanvas, "Back");
        // The volume slider tops out at 100.
        var volume = Add<Slider>(Obj("VolumeSlider", canvas), "maxValue", 100f);
        var audio = Add<AudioSettings>(menu, "audioMixer", Mixer, "volumeSlider", volume);
        // Wired in code, as an On Value Changed entry would be, so that a change of the slider's
        // value is passed on to SetMasterVolume.
        volume.onValueChanged.AddListener(audio.SetMasterVolume);
        // Settings starts hidden after its wiring, and its Back button and slider, being its
        // children, stay inactive until the canvas is active again.
        canvas.SetActive(false);
        // The loader sits on its own object and gets the same Mixer as AudioSettings, so both work
        // on one mixer.
        Add<AudioSettingsLoader>(Obj("AudioSettingsLoader"), "audioMixer", Mixer);
    }

    private static void BuildPrologue()
    {
        // Player hands back the sword hitbox child: here it carries ChangeSceneOnCollision to the
        // arena, and in the arena it carries SwordAttack.
        var player = Player(out GameObject hitbox);
        var fadePanel = Obj("FadePanel");
        var transition = Add<SceneTransition>(fadePanel, "fadePanel", Add<Image>(fadePanel, "color", Color.black));
        Add<ChangeSceneOnCollision>(hitbox, "sceneTransition", transition, "nextSceneName", Arena);
        var fadeIn = Obj("FadeIn");
        Add<Image>(fadeIn, "color", Color.black);
        Add<FadeInController>(fadeIn);
        var hints = Obj("Hints");
        Add<TextManager>(hints,
            "controlDescriptionText", Text("ControlHint", "Move with WASD, roll with Space, attack with the mouse.", hints),
            "mannequinInstructionText", Text("MannequinHint", "Hit the mannequin three times.", hints));

        var dialogue = Obj("DialogueUI");
        var box = Obj("DialogueBox", dialogue);
        Add<Image>(box);
        Add<TypewriterEffect>(dialogue);
        // DialogueUI and the player point at each other: DialogueUI gets the player when it is
        // added, and the player gets it afterwards through Set, which throws ArgumentException if
        // PlayerController has no field dialogueUI.
        Set(player, "dialogueUI", Add<DialogueUI>(dialogue, "dialogueBox", box, "textLabel", Text("DialogueText", "", box), "player", player));
        // The dialogue lines live in a ScriptableObject, as an asset would, and the three lines
        // reach its dialogue field by reflection.
        var lines = ScriptableObject.CreateInstance<DialogueObject>();
        Set(lines, "dialogue", new[] { "Welcome, gladiator!", "Train on the mannequin first.", "Then, the arena awaits?!" });
        // The player stands at the origin, so the NPC at x 3 and the mannequin at x -3 are on
        // opposite sides of him.
        var npc = Obj("NPC", x: 3);
        Add<Collider2D>(npc);
        Add<SpriteRenderer>(npc, "sprite", new Sprite { name = "TrainerSprite" });
        Add<DialogueActivator>(npc, "dialogueObject", lines);

        // The mannequin has no script of its own; its Dummy tag is what sets it apart.
        var dummy = Obj("Dummy", x: -3, tag: "Dummy");
        Add<Animator>(dummy);
        Add<Collider2D>(dummy);
        Add<SpriteRenderer>(dummy, "sprite", new Sprite { name = "MannequinSprite" });

        var music = Obj("PrologueMusic");
        // Unlike the menu theme, this music plays on awake, so it starts when Refresh enables its
        // AudioSource right after the build.
        Sound(music, "PrologueTheme", 90f, loop: true, playOnAwake: true);
        var changer = Obj("SceneChanger");
        // Both scene changers share one object: Skip goes straight through SceneChangerSimple,
        // while Continue goes through SceneChangerPrologue, which is given the music object.
        var simple = Add<SceneChangerSimple>(changer);
        var prologue = Add<SceneChangerPrologue>(changer, "music", music);
        Button(Obj("Skip", changer), () => simple.ChangeScene(Arena), "Skip");
        Button(Obj("Continue", changer), () => prologue.ChangeScene(Arena), "To the arena");
        // The camera comes last, once the player it follows exists.
        Camera(player.gameObject);
    }

    private static void BuildArena()
    {
        // SwordAttack reuses the Collider2D that Player made on the hitbox instead of adding a
        // second one.
        var player = Player(out GameObject hitbox);
        Add<SwordAttack>(hitbox, "swordCollider", hitbox.GetComponent<Collider2D>());
        var music = Obj("ArenaMusic");
        // The background and crowd loops play on awake; the death theme loops too but waits to be
        // started.
        var arenaSound = Add<ArenaSoundController>(music,
            "audioSourceBackground", Sound(music, "ArenaTheme", 120f, true, true), "audioSourceCrowd", Sound(music, "Crowd", 60f, true, true),
            "audioSourceDeath", Sound(music, "DeathTheme", 30f, loop: true));

        var trap = Obj("Trap", x: -4, y: -2);
        Add<Collider2D>(trap);
        Add<Traps>(trap);

        var gate = Obj("Gate", y: 6);
        Add<Animator>(gate);
        Add<AudioSource>(gate, "playOnAwake", false);
        var lever = Obj("Lever", x: 4, y: 4);
        Add<Collider2D>(lever);
        Add<AudioSource>(lever, "playOnAwake", false);
        var win = Obj("WinScreen");
        Text("WinText", "VICTORY", win);
        win.SetActive(false);
        // LeverController ties the arena together: the gate Animator, both enemy prefabs, a win
        // screen that starts hidden, a spawn point at y 5 just above the lever, the lever's prompt
        // and Animator, the music object and three clips. EnemyPrefab marks each enemy as a
        // prefab, so neither belongs to the scene until it is instantiated.
        Add<LeverController>(lever, "gateAnimator", gate.GetComponent<Animator>(),
            "enemyPrefabs", new[] { EnemyPrefab<Enemy>("GladiatorSword"), EnemyPrefab<Enemy_otherChar>("OtherSword") },
            "WinScreen", win, "spawnPoint", Obj("SpawnPoint", y: 5).transform,
            "promptText", Add<TextMeshPro>(Obj("LeverPrompt", lever), "text", "Press E to pull the lever"),
            "leverAnimator", Add<Animator>(lever), "audiocontroller", music,
            "leverSound", Clip("LeverPull", 1f), "gateSound", Clip("GateOpen", 2f), "winSound", Clip("Victory", 3f));

        var pauseMenu = Obj("PauseMenu");
        Add<Canvas>(pauseMenu);
        var resume = Obj("Resume", pauseMenu);
        // Each pause button gets its label back from Button and passes it, through Hover, to its
        // script's OnHoverEnter and OnHoverExit.
        var resumeScript = Add<ButtonResume>(resume, "pauseMenuUI", pauseMenu, "audioController", music, "player", player.gameObject);
        var resumeLabel = Button(resume, resumeScript.ResumeGame, "Resume");
        Hover(resume, () => resumeScript.OnHoverEnter(resumeLabel), () => resumeScript.OnHoverExit(resumeLabel));
        var menu = Obj("Menu", pauseMenu);
        var menuScript = Add<ButtonMenu>(menu);
        var menuLabel = Button(menu, menuScript.GoToMainMenu, "Main menu");
        Hover(menu, () => menuScript.OnHoverEnter(menuLabel), () => menuScript.OnHoverExit(menuLabel));
        var exit = Obj("Exit", pauseMenu);
        var exitScript = Add<ButtonQuit>(exit);
        var exitLabel = Button(exit, exitScript.QuitGame, "Quit");
        Hover(exit, () => exitScript.OnHoverEnter(exitLabel), () => exitScript.OnHoverExit(exitLabel));
        var pause = Obj("PauseController");
        // PauseController gets the same pause menu, music object and player as the Resume button.
        Add<PauseController>(pause, "pauseMenuUI", pauseMenu, "audioController", music, "player", player.gameObject);

        var death = Obj("DeathScreen");
        var background = Obj("Background", death);
        Add<Image>(background, "color", Color.black);
        var youDied = Obj("YouDiedText", death);
        Add<TextMeshProUGUI>(youDied, "text", "YOU DIED", "color", Color.red);
        var fadeOut = Obj("DeathFadeOut", death);
        Add<Animator>(fadeOut);
        Add<Image>(fadeOut, "color", Color.black);
        // The fade-out starts hidden; both death buttons are given it as fadeOutObject.
        fadeOut.SetActive(false);
        var buttonAnimators = new Animator[2];
        // One loop builds both buttons, and i puts each Animator in its slot of buttonAnimators,
        // so that YouDiedAnimationEnd, added after the loop, gets both.
        foreach (var (name, text, i) in new[] { ("ButtonPlay", "Play again", 0), ("ButtonMenu", "Main menu", 1) })
        {
            var button = Obj(name, death);
            buttonAnimators[i] = Add<Animator>(button);
            // No click listener is wired here; the label that Button returns goes to the script
            // and to the hover handlers.
            var label = Button(button, null, text);
            var script = Add<YouDiedButton>(button, "returnMenuText", label, "fadeOutObject", fadeOut, "arenaSound", arenaSound);
            // normalColor is read while the scene is still building and Refresh has not run, so
            // the label takes the value the field holds from construction, before any Awake.
            label.color = script.normalColor;
            Hover(button, script.OnHoverEnter, script.OnHoverExit);
        }
        Add<YouDiedAnimationEnd>(youDied, "buttonPlayAnimator", buttonAnimators[0], "buttonMenuAnimator", buttonAnimators[1]);
        // The Animators for the text and the background are added here, after YouDiedAnimationEnd
        // is already on the text object.
        Add<YouDiedController>(death, "youDiedText", Add<Animator>(youDied), "background", Add<Animator>(background));

        // The player's links to the pause controller, death screen and arena sound go in last,
        // once all three exist.
        Set(player, "pauseController", pause);
        Set(player, "deathScreen", death);
        Set(player, "arenaSound", arenaSound);
        Add<AudioSettingsLoader>(Obj("AudioSettingsLoader"), "audioMixer", Mixer);
        Add<HUDController>(Obj("HUD"));
        Camera(player.gameObject);
    }
}

using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, played through the example's scenes.
/// </summary>
public class JobTests : Play
{
    private const string Menu = Scenes.Menu, Arena = Scenes.Arena;

    [Fact]
    public void Job1_SplashFadesOnAnyKeyAndOpensTheMenuAfterFourSeconds()
    {
        Host.Start(0);
        Do("wait 0.1", "press Space");
        Assert.True(Get<Animator>("FadeOut").GetBool("FadeOut"));
        Do("wait 3.8");
        Assert.Equal(0, Scene);
        Do("wait 0.3");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void Job2_PlayFadesAndLoadsThePrologue_OtherChangersLoadTheirScenes()
    {
        Host.Start(1);
        Do("wait 0.6", "click Play");
        Assert.True(Get<Animator>("FadeOut").GetBool("FadeOut"));
        Do("wait 1");
        Assert.InRange(Get<AudioSource>("MenuMusic").volume, 0.4f, 0.6f);
        Do("wait 1.1");
        Assert.Null(Find("MenuMusic"));
        Do("wait 2");
        Assert.Equal(2, Scene);

        Do("click Continue", "wait 2.1");
        Assert.False(Get<AudioSource>("PrologueMusic").isPlaying);
        Assert.Equal(2, Scene);
        Do("wait 2");
        Assert.Equal(3, Scene);

        Host.Start(1);
        Do("click PlayGame", "wait 0.1");
        Assert.Equal(2, Scene);
        Do("click Skip", "wait 0.1");
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void Job3_EachQuitButtonEndsTheGame()
    {
        foreach (var (scene, keys, button) in new[] { (1, "Space", "QuitGame"), (1, "Space", "Quit"), (3, "Escape", "Exit") })
        {
            Host.Start(scene);
            Do("press " + keys, "click " + button);
            Assert.True(Engine.HasQuit);
        }
    }

    [Fact]
    public void Job4_OneMenuMusicSurvivesLoadsAndFadesIn_UntilItStopsPersisting()
    {
        Host.Start(0);
        Do("wait 0.2");
        var music = Get<AudioSource>("MenuMusic");
        Assert.InRange(music.volume, 0.2f, 0.5f);
        Do("press Space", "wait 4.1");
        Assert.Equal(1, Scene);
        Assert.Same(music.GetComponent<MusicManager>(), Assert.Single(Object.FindObjectsOfType<MusicManager>()));
        Assert.Equal(1f, music.volume);
        Assert.True(music.isPlaying);

        music.GetComponent<MusicManager>().StopPersisting();
        Do("click PlayGame", "wait 0.6");
        Assert.InRange(music.volume, 0.3f, 0.7f);
        Do("wait 0.6");
        Assert.Null(Find("MenuMusic"));
    }

    [Fact]
    public void Job5_SettingsCanvasAndVolumeSliderSetTheMixerAndKeepItAfterARestart()
    {
        Host.Start(1);
        Do("wait 0.1", "click Settings");
        Assert.NotNull(Find("SettingsCanvas"));
        Do("slide VolumeSlider 50");
        Assert.True(Scenes.Mixer.GetFloat("MasterVolume", out float db));
        Assert.Equal(-30f, db);
        Do("click Back");
        Assert.Null(Find("SettingsCanvas"));

        Host.Start(3);
        Do("wait 0.1");
        Scenes.Mixer.GetFloat("MasterVolume", out db);
        Assert.Equal(-30f, db);
        Host.Start(1);
        Do("wait 0.1", "click Settings");
        Assert.Equal(50f, Get<Slider>("VolumeSlider").value, 3);
    }

    [Fact]
    public void Job7_PrologueShowsTheControlHintThenTheMannequinHint_FadeInHides()
    {
        Host.Start(2);
        Do("wait 1.9");
        Assert.NotNull(Find("FadeIn"));
        Assert.Null(Find("ControlHint"));
        Do("wait 0.2");
        Assert.Null(Find("FadeIn"));
        Do("wait 1");
        Assert.NotNull(Find("ControlHint"));
        Do("wait 10");
        Assert.Null(Find("ControlHint"));
        Assert.NotNull(Find("MannequinHint"));
    }

    [Fact]
    public void Job8_DialogueShowsEachLineOnceInOrder_ECompletesAndAdvances_ThenThePlayerMoves()
    {
        Host.Start(2);
        var player = Find("Player");
        string[] lines = Field<DialogueObject>(Get<DialogueActivator>("NPC"), "dialogueObject").Dialogue;
        Do("wait 0.1", "touch Player NPC", "press E", "wait 0.1");
        var label = Get<TMP_Text>("DialogueText");
        Assert.StartsWith(label.text, lines[0]);
        Assert.NotEqual(lines[0], label.text);
        Do("press E");
        Assert.Equal(lines[0], label.text);
        Do("wait 0.1");
        Assert.Equal(lines[0], label.text);
        Do("hold 0.5 Horizontal=1");
        Assert.Equal(0f, player.transform.position.x);

        Do("press E", "wait 0.1");
        Assert.StartsWith(label.text, lines[1]);
        Assert.NotEqual(lines[1], label.text);
        Do("wait 2");
        Assert.Equal(lines[1], label.text);
        Do("press E", "wait 2");
        Assert.Equal(lines[2], label.text);
        Do("press E", "wait 0.1");
        Assert.Null(Find("DialogueBox"));
        Do("hold 0.5 Horizontal=1");
        Assert.True(player.transform.position.x > 2f);
    }
}

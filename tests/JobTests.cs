/*
 * Plays the game's scenes by build index through Host and drives them with scripted lines such as
 * wait, press, click, hold, touch, part and event. It then checks the active scene, the objects
 * present, animator flags, audio sources and transforms. Each test inherits Play, whose
 * constructor resets the engine and deletes saved preferences, so the first Host.Start begins
 * clean. Within a test the steps run in order, and each timing assertion rests on the sum of the
 * waits before it, so changing one wait shifts every later check.
 */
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
    [Fact]
    public void SplashFadesOnAnyKeyAndOpensTheMenuAfterFourSeconds()
    {
        Host.Start(0);
        // The fade flag is set at once by the key, but the scene change waits for time.
        Do("wait 0.1", "press Space");
        Assert.True(Get<Animator>("FadeOut").GetBool("FadeOut"));
        // After 0.1 + 3.8 = 3.9 seconds the splash, scene 0, is still active. The further 0.3
        // brings the total to 4.2, past four seconds, so the menu, scene 1, is loaded.
        Do("wait 3.8");
        Assert.Equal(0, Scene);
        Do("wait 0.3");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void PlayFadesAndLoadsThePrologue_OtherChangersLoadTheirScenes()
    {
        Host.Start(1);
        Do("wait 0.6", "click Play");
        Assert.True(Get<Animator>("FadeOut").GetBool("FadeOut"));
        Do("wait 1");
        // One second after the click the menu music is mid-fade, with volume between 0.4 and 0.6.
        // By 2.1 seconds its object is no longer found, and the prologue, scene 2, is active only
        // once 4.1 seconds have passed.
        Assert.InRange(Get<AudioSource>("MenuMusic").volume, 0.4f, 0.6f);
        Do("wait 1.1");
        Assert.Null(Find("MenuMusic"));
        Do("wait 2");
        Assert.Equal(2, Scene);

        // Continue stops the prologue music within 2.1 seconds, yet the scene stays at 2 until two
        // more seconds have passed.
        Do("click Continue", "wait 2.1");
        Assert.False(Get<AudioSource>("PrologueMusic").isPlaying);
        Assert.Equal(2, Scene);
        Do("wait 2");
        Assert.Equal(3, Scene);

        // A fresh menu tests the direct changers. PlayGame loads scene 2 and Skip there loads
        // scene 3, each within 0.1 seconds, with no fade delay.
        Host.Start(1);
        Do("click PlayGame", "wait 0.1");
        Assert.Equal(2, Scene);
        Do("click Skip", "wait 0.1");
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void EachQuitButtonEndsTheGame()
    {
        // Each tuple gives the scene, the key pressed before the click, and the button to click.
        // Adding a case means adding one tuple.
        foreach (var (scene, keys, button) in new[] { (1, "Space", "QuitGame"), (1, "Space", "Quit"), (3, "Escape", "Exit") })
        {
            Host.Start(scene);
            Do("press " + keys, "click " + button);
            Assert.True(Engine.HasQuit);
        }
    }

    [Fact]
    public void OneMenuMusicSurvivesLoadsAndFadesIn_UntilItStopsPersisting()
    {
        Host.Start(0);
        Do("wait 0.2");
        var music = Get<AudioSource>("MenuMusic");
        // 0.2 seconds after start the menu music is still fading in, so its volume lies between
        // 0.2 and 0.5.
        Assert.InRange(music.volume, 0.2f, 0.5f);
        Do("press Space", "wait 4.1");
        Assert.Equal(1, Scene);
        // Only one MusicManager exists after the menu loads, and it is the splash's own. This
        // shows the object carried over and no second copy was kept.
        Assert.Same(music.GetComponent<MusicManager>(), Assert.Single(Object.FindObjectsOfType<MusicManager>()));
        Assert.Equal(1f, music.volume);
        Assert.True(music.isPlaying);

        // After StopPersisting, the same music fades instead of following the load: its volume is
        // 0.3 to 0.7 at 0.6 seconds after PlayGame, and it is no longer found by 1.2 seconds.
        music.GetComponent<MusicManager>().StopPersisting();
        Do("click PlayGame", "wait 0.6");
        Assert.InRange(music.volume, 0.3f, 0.7f);
        Do("wait 0.6");
        Assert.Null(Find("MenuMusic"));
    }

    [Fact]
    public void SettingsCanvasAndVolumeSliderSetTheMixerAndKeepItAfterARestart()
    {
        Host.Start(1);
        Do("wait 0.1", "click Settings");
        Assert.NotNull(Find("SettingsCanvas"));
        // A slider at 50 must give MasterVolume exactly -30 dB.
        Do("slide VolumeSlider 50");
        Assert.True(Scenes.Mixer.GetFloat("MasterVolume", out float db));
        Assert.Equal(-30f, db);
        Do("click Back");
        Assert.Null(Find("SettingsCanvas"));

        // A fresh start of scene 3 still gets -30 dB, so the value is restored from saved
        // preferences and not from the settings scene. Reopening Settings also puts the slider
        // back at 50, to three decimals.
        Host.Start(3);
        Do("wait 0.1");
        Scenes.Mixer.GetFloat("MasterVolume", out db);
        Assert.Equal(-30f, db);
        Host.Start(1);
        Do("wait 0.1", "click Settings");
        Assert.Equal(50f, Get<Slider>("VolumeSlider").value, 3);
    }

    [Fact]
    public void PrologueShowsTheControlHintThenTheMannequinHint_FadeInHides()
    {
        Host.Start(2);
        // At 1.9 seconds FadeIn still covers the scene and no hint shows. By 2.1 seconds FadeIn is
        // gone and by 3.1 the control hint is visible. By 13.1 seconds it has given way to the
        // mannequin hint.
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
    public void DialogueShowsEachLineOnceInOrder_ECompletesAndAdvances_ThenThePlayerMoves()
    {
        Host.Start(2);
        var player = Find("Player");
        // The NPC's private dialogueObject is read by reflection, so the expected lines come from
        // its data rather than from copies in the test.
        string[] lines = Field<DialogueObject>(Get<DialogueActivator>("NPC"), "dialogueObject").Dialogue;
        Do("wait 0.1", "touch Player NPC", "press E", "wait 0.1");
        var label = Get<TMP_Text>("DialogueText");
        // After 0.1 seconds the label holds only a proper prefix of the first line, so typing is
        // under way. Pressing E then shows the whole line at once.
        Assert.StartsWith(label.text, lines[0]);
        Assert.NotEqual(lines[0], label.text);
        Do("press E");
        Assert.Equal(lines[0], label.text);
        // Waiting does not advance the dialogue, and while it is open, holding right leaves the
        // player at x 0.
        Do("wait 0.1");
        Assert.Equal(lines[0], label.text);
        Do("hold 0.5 Horizontal=1");
        Assert.Equal(0f, player.transform.position.x);

        // The second line is left to finish by itself within 2 seconds. The third is fully shown 2
        // seconds after E, and a fourth E closes the box. After that the player moves again, past
        // x 2 in half a second.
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

    [Fact]
    public void AxesMoveAndFaceThePlayer_RollDashes_CameraAndShadowFollow()
    {
        Host.Start(3);
        var player = Find("Player");
        // Holding up-left for one second ends near (-3.46, 3.46), with equal components and a
        // distance of about 4.89.
        Do("hold 1 Horizontal=-1 Vertical=1");
        Near(new Vector2(-3.46f, 3.46f), player.transform.position);
        // Facing left flips the sprite, sets the collider offset to 0.169723, moves the sword
        // hitbox to -1.57, mirrors the shadow and plays the Run source.
        Assert.True(Get<SpriteRenderer>("Player").flipX);
        Assert.Equal(0.169723f, Get<CapsuleCollider2D>("Player").offset.x);
        Assert.Equal(-1.57f, Find("SwordHitbox").transform.localPosition.x);
        Assert.True(Get<Transform>("Shadow").localScale.x < 0);
        Assert.True(player.GetComponents<AudioSource>().Single(s => s.clip?.name == "Run").isPlaying);
        Do("wait 1");
        // After another second the camera has reached the player's position.
        Near(player.transform.position, Find("Camera").transform.position);

        // A short tap right turns the player back, so the hitbox returns to +1.57. The roll's
        // 3-unit dash is then measured from the x reached after the tap.
        Do("hold 0.1 Horizontal=1", "wait 0.1");
        float x = player.transform.position.x;
        Assert.Equal(1.57f, Find("SwordHitbox").transform.localPosition.x);
        Do("press Roll", "wait 0.5");
        Assert.Equal(x + 3f, player.transform.position.x, 2);
    }

    [Fact]
    public void AttacksSetTheAnimator_HeavyPlaysTwoSwordSounds_AttackEndAllowsARoll()
    {
        Host.Start(3);
        var player = Find("Player");
        var animator = player.GetComponent<Animator>();
        var sword = player.GetComponents<AudioSource>().Single(s => s.clip?.name == "SwordHit");
        Do("wait 0.1", "press StabAttack");
        Assert.True(animator.GetBool("IsAttacking") && animator.GetBool("StabAt"));
        Assert.True(sword.isPlaying);
        // During the stab a roll is refused: after 0.6 + 0.5 seconds the player is still at x 0.
        Do("wait 0.6", "press Roll", "wait 0.5");
        Assert.Equal(0f, player.transform.position.x);

        // The EndSwordAttack event ends the attack so the heavy attack is accepted. Its sword
        // source is playing 0.6 seconds in, and after its own end event a roll moves the player 3
        // units.
        Do("event Player EndSwordAttack", "press HeavyAttack");
        Assert.True(animator.GetBool("HeavyAt"));
        Do("wait 0.6");
        Assert.True(sword.isPlaying);
        Do("event Player EndSwordAttack", "press Roll", "wait 0.5");
        Assert.Equal(3f, player.transform.position.x, 2);
    }

    [Fact]
    public void ThreeSwordHitsOnTheDummyFadeToBlackAndLoadTheArena()
    {
        Host.Start(2);
        // Each round stabs, brings the hitbox into and out of contact with the dummy, and ends the
        // attack, so the three contacts count as three separate hits.
        Repeat(3, "press StabAttack", "touch SwordHitbox Dummy", "part SwordHitbox Dummy", "event Player EndSwordAttack");
        Assert.True(Get<Animator>("Dummy").GetBool("IsHit"));
        Do("wait 0.5");
        // 0.5 seconds after the third hit the fade panel is partly opaque, with alpha from 0.3 to
        // 0.8. At 1.1 seconds the arena, scene 3, is active.
        Assert.InRange(Get<Image>("FadePanel").color.a, 0.3f, 0.8f);
        Do("wait 0.6");
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void EnemySwordsAndTrapsHurtAndPushThePlayer_AtZeroHealthHeDies()
    {
        Host.Start(3);
        var player = Find("Player");
        var bar = Get<Slider>("PlayerHealthBar");
        // The lever is pulled first so an enemy with a sword exists after 1.1 seconds. One sword
        // touch then takes the bar to 90.
        Do("touch Player Lever", "press E", "wait 1.1", "touch GladiatorSword Player");
        Assert.Equal(90f, bar.value);
        Assert.True(Get<Image>("PlayerHealthBar").color.r > 0);
        Assert.Contains(player.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name.StartsWith("Grunt"));
        Do("wait 0.1");
        // 0.1 seconds after the hit, knockback has pushed the player below y -1.
        Assert.True(player.transform.position.y < -1f);

        // Nine trap touches, each followed by a part so that the next one counts, take the bar
        // from 90 to 0, which is 10 per hit. The bar turns pure red and PauseController is
        // removed.
        Repeat(9, "touch Trap Player", "part Trap Player");
        Assert.Equal(0f, bar.value);
        Assert.Equal(Color.red, Get<Image>("PlayerHealthBar").color);
        Assert.Null(Find("PauseController"));
        Do("wait 1");
        // The ArenaMusic sources are checked by index. The first is about half faded 1 second
        // after death, the first two have stopped by 2.1 seconds while the third plays, and the
        // death screen appears between 2.1 and 2.6 seconds.
        var music = Find("ArenaMusic").GetComponents<AudioSource>();
        Assert.InRange(music[0].volume, 0.4f, 0.6f);
        Do("wait 1.1");
        Assert.False(music[0].isPlaying || music[1].isPlaying);
        Assert.True(music[2].isPlaying);
        Assert.Null(Find("DeathScreen"));
        Do("wait 0.5");
        Assert.NotNull(Find("DeathScreen"));
    }

    [Fact]
    public void DeathScreenButtonsWorkOnceEnabled_MenuAndPlayAgain()
    {
        // Both death-screen buttons share one path, and only the expected scene differs: 1 for the
        // menu, 3 to play again.
        foreach (var (button, scene) in new[] { ("ButtonMenu", 1), ("ButtonPlay", 3) })
        {
            Host.Start(3);
            Do("wait 0.1");
            // Ten trap hits kill the player. 2.6 seconds later the YouDiedText animator is in
            // state Empty and the background animation has started.
            Repeat(10, "touch Trap Player", "part Trap Player");
            Do("wait 2.6");
            Assert.Equal("Empty", Get<Animator>("YouDiedText").state);
            Assert.True(Get<Animator>("Background").GetBool("StartAnimation"));
            // A click before EnableButtonInteraction only starts the button's animation and
            // changes no scene, even 4.1 seconds later.
            Do("event YouDiedText OnAnimationEnd", "click " + button, "wait 4.1");
            Assert.True(Get<Animator>(button).GetBool("StartAnimation"));
            Assert.Equal(3, Scene);

            var player = Find("Player");
            // Once the button is enabled, a click shows DeathFadeOut, stops the third arena source
            // by 2.1 seconds and loads the target scene by 4.1 seconds. The old player reference
            // then compares equal to null.
            Do("event " + button + " EnableButtonInteraction", "click " + button);
            Assert.NotNull(Find("DeathFadeOut"));
            Do("wait 2.1");
            Assert.False(Find("ArenaMusic").GetComponents<AudioSource>()[2].isPlaying);
            Do("wait 2");
            Assert.Equal(scene, Scene);
            Assert.True(player == null);
        }
    }

    [Fact]
    public void TheLeverReleasesTheEnemiesOneByOne_TheLastDefeatShowsTheWinScreen()
    {
        Host.Start(3);
        // Pulling the lever sets the gate and lever animator flags, plays GateOpen and hides the
        // prompt. At 0.5 seconds the field of view is mid-change, between 65 and 85, and no enemy
        // exists yet. By 1 second the first enemy stands near (0, 5).
        Do("wait 0.1", "touch Player Lever", "press E");
        Assert.True(Get<Animator>("Gate").GetBool("OpenGate") && Get<Animator>("Lever").GetBool("Activate"));
        Assert.Equal("GateOpen", Get<AudioSource>("Gate").playingOneShot.name);
        Assert.Null(Find("LeverPrompt"));
        Do("wait 0.5");
        Assert.InRange(Get<Camera>("Camera").fieldOfView, 65f, 85f);
        Assert.Null(Find("Enemy(Clone)"));
        Do("wait 0.5");
        Near(new Vector2(0, 5), Find("Enemy(Clone)").transform.position);

        // Three hits defeat the first enemy and bring back the prompt. A second pull spawns the
        // other enemy within 1.1 seconds, and its defeat plays Victory from the lever.
        Repeat(3, "touch SwordHitbox Enemy(Clone)", "part SwordHitbox Enemy(Clone)");
        Assert.NotNull(Find("LeverPrompt"));
        Do("press E", "wait 1.1");
        Repeat(3, "touch SwordHitbox Enemy_otherChar(Clone)", "part SwordHitbox Enemy_otherChar(Clone)");
        Assert.Equal("Victory", Get<AudioSource>("Lever").playingOneShot.name);
        // WinScreen appears between 2.4 and 2.6 seconds after the last defeat, and the arena music
        // is gone by then.
        Do("wait 2.4");
        Assert.Null(Find("WinScreen"));
        Do("wait 0.2");
        Assert.NotNull(Find("WinScreen"));
        Assert.Null(Find("ArenaMusic"));
    }

    [Fact]
    public void EnemiesChaseFaceAndAttackThePlayer_TakeHitsAndReportTheirDeath()
    {
        Host.Start(3);
        // Walking right first moves the player from the start before the lever is pulled. The
        // spawned enemy's chase then shows within 0.5 seconds as x above 0.5 and y below 4.5, with
        // its sprite flipped and its sword at +1.57.
        Do("wait 0.1", "hold 1 Horizontal=1", "touch Player Lever", "press E", "wait 1.1");
        var enemy = Find("Enemy(Clone)");
        Do("wait 0.5");
        Assert.True(enemy.transform.position.x > 0.5f && enemy.transform.position.y < 4.5f);
        Assert.True(enemy.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(1.57f, Find("GladiatorSword").transform.localPosition.x);
        Do("touch Enemy(Clone) Player");
        var animator = enemy.GetComponent<Animator>();
        Assert.True(animator.GetBool("Attack"));
        // Leaving and coming back within the cooldown attacks at once, then a cooldown later, not sooner.
        Do("wait 0.4", "part Enemy(Clone) Player", "touch Enemy(Clone) Player");
        // The flag is cleared by hand so the next attack can be seen: none has come 1.2 seconds
        // after the return, but one has by 1.6 seconds.
        animator.SetBool("Attack", false);
        Do("wait 1.2");
        Assert.False(animator.GetBool("Attack"));
        Do("wait 0.4");
        Assert.True(animator.GetBool("Attack"));
        Vector3 at = enemy.transform.position;
        // One sword hit leaves the enemy bar at 6 and, within 0.1 seconds, knocks the enemy more
        // than a unit. Two more part-and-touch pairs remove the bar and bring back the lever
        // prompt.
        Do("touch SwordHitbox Enemy(Clone)");
        Assert.Equal(6f, Get<Slider>("EnemyHealthBar").value);
        Do("wait 0.1");
        Assert.True((enemy.transform.position - at).magnitude > 1f);
        Repeat(2, "part SwordHitbox Enemy(Clone)", "touch SwordHitbox Enemy(Clone)");
        Assert.Null(Find("EnemyHealthBar"));
        Assert.NotNull(Find("LeverPrompt"));

        // The other enemy also sounds its sword at each attack, every cooldown while in range.
        Do("part Enemy(Clone) Player", "press E", "wait 1.1", "wait 0.1");
        var other = Find("Enemy_otherChar(Clone)");
        // The sources are used by index, in component order: 3 plays before contact, 0 is the
        // attack sound, and 1 and 2 both play on defeat.
        var sounds = other.GetComponents<AudioSource>();
        Assert.True(sounds[3].isPlaying);
        Do("touch Enemy_otherChar(Clone) Player");
        // Contact starts source 0 at once and stops source 3. Source 0 has ended by 0.6 seconds
        // and plays again by 1.6 seconds.
        Assert.True(sounds[0].isPlaying && !sounds[3].isPlaying);
        Do("wait 0.6");
        Assert.False(sounds[0].isPlaying);
        Do("wait 1");
        Assert.True(sounds[0].isPlaying);
        // After leaving for 0.5 seconds and coming back, source 0 is silent at 1 second and
        // playing again by 1.6 seconds.
        Do("part Enemy_otherChar(Clone) Player", "wait 0.5", "touch Enemy_otherChar(Clone) Player", "wait 1");
        Assert.False(sounds[0].isPlaying);
        Do("wait 0.6");
        Assert.True(sounds[0].isPlaying);
        Repeat(3, "touch SwordHitbox Enemy_otherChar(Clone)", "part SwordHitbox Enemy_otherChar(Clone)");
        Assert.True(sounds[1].isPlaying && sounds[2].isPlaying);
        // After defeat the sprite fades, with alpha partly down at 4 seconds, and the object is no
        // longer found by 5 seconds.
        Do("wait 4");
        Assert.InRange(other.GetComponent<SpriteRenderer>().color.a, 0.1f, 0.9f);
        Do("wait 1");
        Assert.Null(Find("Enemy_otherChar(Clone)"));
    }

    [Fact]
    public void EscapePausesAndResumes_ResumeAndMenuButtonsWork()
    {
        Host.Start(3);
        var player = Find("Player");
        var run = player.GetComponents<AudioSource>().Single(s => s.clip?.name == "Run");
        // Escape sets timeScale to 0, opens PauseMenu, disables the PlayerController and Animator,
        // and mutes the Run source but not the arena music. Movement and E at the lever then have
        // no effect.
        Do("wait 0.1", "touch Player Lever", "press Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("PauseMenu"));
        Assert.False(player.GetComponent<PlayerController>().enabled || player.GetComponent<Animator>().enabled);
        Assert.True(run.mute);
        Assert.False(Get<AudioSource>("ArenaMusic").mute);
        Do("hold 0.5 Horizontal=1", "press E");
        Assert.Equal(0f, player.transform.position.x);
        Assert.NotNull(Find("LeverPrompt"));

        // A second Escape restores timeScale 1 and re-enables the scripts. The Resume button does
        // the same, after which the player moves again.
        Do("press Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("PauseMenu"));
        Assert.True(player.GetComponent<PlayerController>().enabled && Get<LeverController>("Lever").enabled && !run.mute);

        Do("press Escape", "click Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("PauseMenu"));
        Do("hold 0.5 Horizontal=1");
        Assert.True(player.transform.position.x > 2f);

        // A script left off and listed in scriptsToExclude stays off after either way of resuming.
        Host.Start(3);
        var trap = Get<Traps>("Trap");
        trap.enabled = false;
        // Build.Set writes the private list on the pause controller. The two Escapes cover pausing
        // and resuming by key, and the second Build.Set covers the Resume button.
        Build.Set(Get<PauseController>("PauseController"), "scriptsToExclude", new MonoBehaviour[] { trap });
        Do("wait 0.1", "press Escape", "press Escape");
        Assert.False(trap.enabled);
        Do("press Escape");
        Build.Set(Get<ButtonResume>("Resume"), "scriptsToExclude", new MonoBehaviour[] { trap });
        Do("click Resume");
        Assert.False(trap.enabled);

        Host.Start(3);
        // From the pause menu, Menu loads scene 1 within 0.6 seconds with the menu music at full
        // volume. Play from there reaches the prologue within 4.1 seconds.
        Do("wait 0.1", "press Escape", "click Menu", "wait 0.6");
        Assert.Equal(1, Scene);
        Assert.Equal(1f, Get<AudioSource>("MenuMusic").volume);
        Do("click Play", "wait 4.1");
        Assert.Equal(2, Scene);
    }
}

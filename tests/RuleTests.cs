/*
 * Checks the edge rules that the scene flows rest on: hits after death, when knockback applies, an
 * untargetable player, pulling the lever again, typewriter pauses, counting dummy hits, and the
 * range of the saved volume. Most tests load a scene with Host.Start and script it with Do. The
 * typewriter test instead runs on a bare object, one frame at a time.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void DeadPlayerAndDeadEnemyIgnoreFurtherHits_EachDefeatAdvancesOneEnemy()
    {
        Host.Start(3);
        Do("wait 0.1", "touch Player Lever", "press E", "wait 1.1");
        IDamageable enemy = Get<Enemy>("Enemy(Clone)");
        Repeat(3, "touch SwordHitbox Enemy(Clone)", "part SwordHitbox Enemy(Clone)");
        // An extra hit on the defeated first enemy must not count as another defeat. After the
        // next pull the second enemy exists and no win screen appears.
        enemy.OnHit(3, new Vector2(5, 0));
        Do("press E", "wait 1.1");
        Assert.NotNull(Find("Enemy_otherChar(Clone)"));
        Assert.Null(Find("WinScreen"));

        // Ten trap hits kill the player. A further OnHit then changes neither Health, which stays
        // 0, nor the velocity.
        Repeat(10, "touch Trap Player", "part Trap Player");
        var player = Get<PlayerController>("Player");
        Vector2 pushed = player.rb.velocity;
        player.OnHit(10, new Vector2(0, 5));
        Assert.Equal(0f, player.Health);
        Assert.Equal(pushed, player.rb.velocity);
    }

    [Fact]
    public void KnockbackComesOnlyWithDamageAndAPush()
    {
        Host.Start(3);
        Do("wait 0.1", "touch Player Lever", "press E", "wait 1.1", "touch Enemy(Clone) Player");
        var player = Get<PlayerController>("Player");
        // A zero push and zero damage each leave the velocity at zero, and only the first costs 5
        // health, leaving 95. When both are nonzero, the velocity is set to the push exactly.
        player.OnHit(5, Vector2.zero);
        player.OnHit(0, new Vector2(5, 0));
        Assert.Equal(Vector2.zero, player.rb.velocity);
        Assert.Equal(95f, player.Health);
        player.OnHit(5, new Vector2(5, 0));
        Assert.Equal(new Vector2(5, 0), player.rb.velocity);

        var enemy = Get<Enemy>("Enemy(Clone)");
        var body = enemy.GetComponent<Rigidbody2D>();
        enemy.OnHit(0, new Vector2(5, 0));
        Assert.Equal(Vector2.zero, body.velocity);
        enemy.OnHit(1, new Vector2(5, 0));
        Assert.Equal(new Vector2(5, 0), body.velocity);
    }

    [Fact]
    public void AnUntargetablePlayerIsNeitherChasedNorAttacked()
    {
        Host.Start(3);
        Do("wait 0.1");
        // With Targetable false, the spawned enemy stays where it appeared and never sets Attack,
        // even after 2 seconds in contact.
        Get<PlayerController>("Player").Targetable = false;
        Do("touch Player Lever", "press E", "wait 1.1");
        var enemy = Find("Enemy(Clone)");
        Vector3 at = enemy.transform.position;
        Do("wait 0.5", "touch Enemy(Clone) Player", "wait 2");
        Assert.Equal(at, enemy.transform.position);
        Assert.False(enemy.GetComponent<Animator>().GetBool("Attack"));
    }

    [Fact]
    public void TheLeverCannotBePulledAgainWhileItsEnemyLives()
    {
        Host.Start(3);
        // A second E while the first enemy lives spawns nothing more. After parting from the
        // lever, E no longer pulls it even once that enemy is defeated.
        Do("wait 0.1", "touch Player Lever", "press E", "wait 1.1", "press E", "wait 1.1");
        Assert.Single(Object.FindObjectsOfType<Enemy>());
        Assert.Empty(Object.FindObjectsOfType<Enemy_otherChar>());
        Do("part Player Lever");
        Repeat(3, "touch SwordHitbox Enemy(Clone)", "part SwordHitbox Enemy(Clone)");
        Do("press E", "wait 1.1");
        Assert.Empty(Object.FindObjectsOfType<Enemy_otherChar>());
    }

    [Fact]
    public void TypewriterPausesOnlyAfterTheLastMarkOfARunAndNeverAfterTheFinalCharacter()
    {
        var go = new GameObject("Box");
        var label = go.AddComponent<TextMeshProUGUI>();
        var typewriter = go.AddComponent<TypewriterEffect>();
        // frameOf keeps the first frame at which each text length appears. Going from "Hi?" to
        // "Hi?!" takes 1 to 2 frames, and the pause then comes before the space, 30 to 32 frames.
        // The final "." adds at most 3 frames.
        typewriter.Run("Hi?! Yo.", label);
        var frameOf = new Dictionary<int, int>();
        // The loop ends when the typewriter stops or after 199 frames.
        for (int frame = 1; typewriter.IsRunning && frame < 200; frame++)
        {
            Frames(1);
            frameOf.TryAdd(label.text.Length, frame);
        }
        Assert.Equal("Hi?! Yo.", label.text);
        Assert.InRange(frameOf[4] - frameOf[3], 1, 2);
        Assert.InRange(frameOf[5] - frameOf[4], 30, 32);
        Assert.InRange(frameOf[8], frameOf[7], frameOf[7] + 3);
        Assert.False(typewriter.IsRunning);
    }

    [Fact]
    public void TheDummyCountsOnlyHitsOnTheDummyWhileTheAttackIsOn()
    {
        Host.Start(2);
        // Hits on the NPC, and dummy contacts without an attack, do not count. The one real hit
        // that follows still leaves scene 2 active and the fade panel clear after 1.5 seconds.
        Repeat(3, "press StabAttack", "touch SwordHitbox NPC", "part SwordHitbox NPC", "event Player EndSwordAttack");
        Repeat(3, "wait 0.1", "touch SwordHitbox Dummy", "part SwordHitbox Dummy");
        Do("press StabAttack", "touch SwordHitbox Dummy", "wait 1.5");
        Assert.Equal(2, Scene);
        Assert.Equal(0f, Get<Image>("FadePanel").color.a);
    }

    [Fact]
    public void TheSavedVolumeIsClampedWhenLoaded_WithoutOneTheMixerGetsZero()
    {
        Host.Start(3);
        Do("wait 0.1");
        // With no saved value the mixer gets 0 dB, while a saved 200 is clamped to 80 when loaded.
        Assert.True(Scenes.Mixer.GetFloat("MasterVolume", out float db));
        Assert.Equal(0f, db);

        PlayerPrefs.SetFloat("MasterVolume", 200f);
        PlayerPrefs.Save();
        Host.Start(3);
        Do("wait 0.1");
        Scenes.Mixer.GetFloat("MasterVolume", out db);
        Assert.Equal(80f, db);
    }
}

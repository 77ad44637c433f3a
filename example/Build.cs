// The engine's scene loader, as the host does it: objects and components made in code, serialized
// fields filled by reflection, UI events wired as the inspector would.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The pointer entering and leaving a UI element, as the engine's event trigger passes it on.
/// </summary>
public class HoverEvents : MonoBehaviour
{
    public UnityEvent enter = new UnityEvent(), exit = new UnityEvent();
}

public static class Build
{
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Adds a component with its serialized fields given as name, value pairs; an unset serialized
    /// array gets an empty one, as the engine's serializer gives it.
    /// </summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        var component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Set(component, (string)fields[i], fields[i + 1]);
        }
        foreach (var field in typeof(T).GetFields(Fields).Where(f => f.FieldType.IsArray && f.GetValue(component) == null))
        {
            if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
            {
                field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
            }
        }
        return component;
    }

    public static void Set(object target, string name, object value)
    {
        var field = target.GetType().GetField(name, Fields) ?? throw new ArgumentException($"{target.GetType().Name} has no field {name}");
        field.SetValue(target, value);
    }

    public static AudioClip Clip(string name, float length) => AudioClip.Create(name, (int)(length * 44100), 1, 44100, false);

    public static AudioSource Sound(GameObject go, string clip, float length, bool loop = false, bool playOnAwake = false)
    {
        return Add<AudioSource>(go, "clip", clip == null ? null : Clip(clip, length), "loop", loop, "playOnAwake", playOnAwake);
    }

    public static TextMeshProUGUI Text(string name, string text, GameObject parent)
    {
        return Add<TextMeshProUGUI>(Obj(name, parent), "text", text);
    }

    /// <summary>
    /// Makes go a button with a label child; onClick may be null when a script adds its own listener.
    /// </summary>
    public static TextMeshProUGUI Button(GameObject go, Action onClick, string label)
    {
        var button = Add<Button>(go);
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return Text(go.name + "Label", label, go);
    }

    public static void Hover(GameObject go, Action enter, Action exit)
    {
        var hover = Add<HoverEvents>(go);
        hover.enter.AddListener(enter);
        hover.exit.AddListener(exit);
    }

    public static HealthBar Bar(string name, GameObject parent)
    {
        var go = Obj(name, parent);
        var gradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.green, 1f) } };
        return Add<HealthBar>(go, "hpBar", Add<Slider>(go), "fill", Add<Image>(go), "gradient", gradient);
    }

    public static void Camera(GameObject player)
    {
        var camera = Obj("Camera", tag: "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(camera);
        Add<SmoothCameraFollow>(camera, "target", player.transform, "smoothTime", 0.2f);
    }

    /// <summary>
    /// The player with his sounds, health bar and a sword hitbox child, which the scene equips.
    /// </summary>
    public static PlayerController Player(out GameObject hitbox)
    {
        var player = Obj("Player", tag: "Player");
        Add<Rigidbody2D>(player);
        Add<CapsuleCollider2D>(player);
        Add<Animator>(player);
        var sprite = Add<SpriteRenderer>(player, "sprite", new Sprite { name = "PlayerSprite" });
        var sound = Add<PlayerSoundController>(player,
            "audioHit", Sound(player, "SwordHit", 0.5f), "audioRoll", Sound(player, "Roll", 0.4f),
            "audioGrunt", Sound(player, null, 0), "grunts", new[] { Clip("Grunt1", 0.3f), Clip("Grunt2", 0.4f) },
            "audioDeath", Sound(player, "PlayerDeath", 1.5f), "audioRun", Sound(player, "Run", 0.6f, loop: true));
        hitbox = Obj("SwordHitbox", player, 1.57f, -0.56f);
        Add<Collider2D>(hitbox);
        var shadow = Obj("Shadow", player);
        Add<SpriteRenderer>(shadow, "color", new Color(0, 0, 0, 0.5f));
        Add<ShadowSync>(shadow, "playerSpriteRenderer", sprite);
        return Add<PlayerController>(player, "healthBar", Bar("PlayerHealthBar", null), "playerSound", sound, "spriteRenderer", sprite);
    }

    /// <summary>
    /// An enemy prefab (Enemy or Enemy_otherChar) with its sword hitbox and health bar.
    /// </summary>
    public static GameObject EnemyPrefab<T>(string sword) where T : MonoBehaviour, new()
    {
        string name = typeof(T).Name;
        var enemy = Obj(name);
        Add<Animator>(enemy);
        Add<Rigidbody2D>(enemy);
        Add<Collider2D>(enemy);
        var sprite = Add<SpriteRenderer>(enemy, "sprite", new Sprite { name = name + "Sprite" });
        var hitbox = Obj(sword, enemy, -1.57f, -0.56f);
        Add<GladiatorAttack>(hitbox, "swordCollider", Add<Collider2D>(hitbox));
        var script = Add<T>(enemy, "healthBar", Bar(name + "HealthBar", enemy), "swordHitbox", hitbox.transform,
            "spriteRenderer", sprite, "maxHealth", 9f, "_health", 9f);
        if (script is Enemy_otherChar)
        {
            Set(script, "enemySound", Add<EnemySoundController>(enemy, "audioHit", Sound(enemy, "EnemySwordHit", 0.5f),
                "audioGrunt", Sound(enemy, "EnemyGrunt", 0.3f), "audioDeath", Sound(enemy, "EnemyDeath", 1.2f),
                "audioRun", Sound(enemy, "EnemyRun", 0.6f, loop: true)));
        }
        Engine.MakePrefab(enemy);
        return enemy;
    }
}

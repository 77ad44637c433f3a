// The host's loop: runs the engine stand-in's frames and passes on a player's typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the engine from typed commands. Start resets the engine, registers the scenes and boots
/// one. Each line given to Run is split into words, and Do picks a command by its first word and
/// its word count. Commands that pass time go through Hold, which sets Input's held keys and axes,
/// runs whole frames and then clears the input again. The other commands act at once on objects
/// looked up by name with GameObject.Find. Unreadable numbers, unknown commands and missing objects
/// are printed, and any other exception is logged.
/// </summary>
public static class Host
{
    /// <summary>
    /// Virtual button names that Hold accepts besides KeyCode names; any other word without an
    /// equals sign makes the whole command unreadable.
    /// </summary>
    private static readonly string[] Buttons = { "Roll", "StabAttack", "HeavyAttack" };

    /// <summary>
    /// Reset clears the previous scenes and objects before Register adds the four again, so build
    /// index 0 is once more Splash; the sceneLoaded handler is attached before Boot so that the
    /// first load is printed too.
    /// </summary>
    public static void Start(int buildIndex = 0)
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"Scene loaded: {scene.name}");
        Engine.Boot(buildIndex);
    }

    public static void Run(string line)
    {
        // Runs of spaces are dropped, so an empty or blank line gives no words and does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words.Length > 0 && !Do(words))
            {
                Console.WriteLine($"Cannot read: {line}");
            }
        }
        catch (FormatException)
        {
            // A number that float.Parse cannot read, in any command, lands here and gets the same
            // answer as an unknown command.
            Console.WriteLine($"Cannot read: {line}");
        }
        catch (KeyNotFoundException e)
        {
            // Find and Part throw this for a missing object or component; only its message is
            // shown.
            Console.WriteLine(e.Message);
        }
        catch (Exception e)
        {
            // A script's exception from a click or hover is logged, as the engine does.
            Debug.LogException(e);
        }
    }

    private static bool Do(string[] w)
    {
        // A known word with the wrong count of words falls out of the switch and returns false,
        // just as an unknown word does.
        switch (w[0])
        {
            case "wait" when w.Length == 2:
                Hold(Seconds(w[1]), new string[0]);
                return true;
            case "press" when w.Length > 1:
                // press holds the items for one frame, then runs one more frame with nothing held;
                // && skips that second frame when an item is unreadable.
                return Hold(1, w.Skip(1)) && Hold(1, new string[0]);
            case "hold" when w.Length > 2:
                return Hold(Seconds(w[1]), w.Skip(2));
            case "touch" when w.Length == 3:
                Engine.Touch(Part<Collider2D>(w[1]), Part<Collider2D>(w[2]));
                return true;
            case "part" when w.Length == 3:
                Engine.Part(Part<Collider2D>(w[1]), Part<Collider2D>(w[2]));
                return true;
            case "event" when w.Length == 3:
                Find(w[1]).SendMessage(w[2]);
                return true;
            case "click" when w.Length == 2:
                var button = Part<Button>(w[1]);
                // A button that is not interactable is reported instead of clicked, and the
                // command still counts as read.
                if (button.interactable)
                {
                    button.onClick.Invoke();
                }
                else
                {
                    Console.WriteLine($"{w[1]} is not interactable.");
                }
                return true;
            case "slide" when w.Length == 3:
                Part<Slider>(w[1]).value = float.Parse(w[2], CultureInfo.InvariantCulture);
                return true;
            case "hover" when w.Length == 2:
                Part<HoverEvents>(w[1]).enter.Invoke();
                return true;
            case "unhover" when w.Length == 2:
                Part<HoverEvents>(w[1]).exit.Invoke();
                return true;
            case "look" when w.Length == 1:
                Look();
                return true;
        }
        return false;
    }

    /// <summary>
    /// Rounds to whole frames of Engine.FrameTime: "0.5" gives 25 frames, while "0.01" gives 0.5,
    /// which Math.Round takes to the even 0, so no frame runs; a negative time also runs none.
    /// </summary>
    private static int Seconds(string text) => (int)Math.Round(float.Parse(text, CultureInfo.InvariantCulture) / Engine.FrameTime);

    // Holds the keys, buttons and Axis=value pairs for the given frames, then lets go of them.
    private static bool Hold(int frames, IEnumerable<string> items)
    {
        foreach (var item in items)
        {
            // An item with one equals sign is an axis: "Horizontal=-1" sets that axis to -1 for
            // the held frames.
            string[] axis = item.Split('=');
            if (axis.Length == 2)
            {
                Input.Axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            }
            else if (Enum.TryParse(item, out KeyCode _) || Buttons.Contains(item))
            {
                Input.Held.Add(item);
            }
            else
            {
                // On an unknown item the input set so far is dropped and no frame runs.
                Input.Held.Clear();
                Input.Axes.Clear();
                return false;
            }
        }
        // Stops early once the game quits, so a long hold runs no frames after quitting.
        for (int i = 0; i < frames && !Engine.HasQuit; i++)
        {
            Engine.Frame();
        }
        // Input is cleared even when no frame ran.
        Input.Held.Clear();
        Input.Axes.Clear();
        return true;
    }

    private static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new KeyNotFoundException($"No active object is named {name}.");
    }

    private static T Part<T>(string name)
    {
        T part = Find(name).GetComponent<T>();
        return part != null ? part : throw new KeyNotFoundException($"{name} has no {typeof(T).Name}.");
    }

    private static void Look()
    {
        // When GetFloat returns false, the volume is printed as unset.
        string volume = Scenes.Mixer.GetFloat("MasterVolume", out float db) ? $"{db:0.#} dB" : "unset";
        string paused = Time.timeScale == 0 ? ", time stands still" : "";
        Console.WriteLine($"{SceneManager.GetActiveScene().name}: master volume {volume}{paused}");
        // Lists the object of each Transform that FindObjectsOfType returns, followed by the
        // descriptions that Describe gives for its components.
        foreach (var go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
        {
            var seen = go.GetComponents<Component>().Select(Describe).Where(s => s != null).ToList();
            Console.WriteLine($"  {go.name} at {(Vector2)go.transform.position}{(seen.Count > 0 ? ": " + string.Join("; ", seen) : "")}");
        }
    }

    /// <summary>
    /// Gives null for any component not listed or not in the listed state, such as an interactable
    /// Button or a silent AudioSource, and Look leaves those out.
    /// </summary>
    private static string Describe(Component c)
    {
        switch (c)
        {
            case TMP_Text text:
                return $"text \"{text.text}\" {text.fontStyle} {text.color}";
            case Slider slider:
                return $"slider {slider.value:0.##} of {slider.maxValue:0.##}";
            case Image image:
                return $"image {image.color}";
            case SpriteRenderer sprite:
                return $"sprite {sprite.sprite}{(sprite.flipX ? " flipped" : "")} {sprite.color}";
            case Camera camera:
                return $"field of view {camera.fieldOfView:0.#}";
            case Button button when !button.interactable:
                return "not interactable";
            case Animator animator:
                // Nulls are dropped: an enabled animator in state "Attack" with the trigger "Hit"
                // set reads "animator Attack Hit", and a disabled one with no state reads
                // "animator off".
                var shown = new[] { animator.enabled ? null : "off", animator.state }.Concat(animator.setParameters).Where(s => s != null);
                return string.Join(" ", shown.Prepend("animator"));
            case AudioSource audio when audio.isPlaying || audio.playingOneShot != null:
                // When both sound, the playing clip is named rather than the one-shot.
                var clip = audio.isPlaying ? audio.clip : audio.playingOneShot;
                return $"playing {clip.name} at volume {audio.volume:0.##}{(audio.mute ? " muted" : "")}";
        }
        return null;
    }
}

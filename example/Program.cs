/*
 * Runs the example game from the console. It registers the scenes and runs 50 frames, which is one
 * simulated second at 0.02 s a frame. It then prints a snapshot of the world. After that, each
 * input line names the keys to hold and may end with a number of seconds. The keys are held for
 * that time, the frames are stepped, the keys are released and the world is printed again. Show
 * reads the fade factor from the screen's last material, every text, slider and worker, the
 * plants, the fire and the score.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Characters;
using GameManager;
using Plants;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.Step(50);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            var seconds = Time.deltaTime;
            // A trailing number is the hold time: "H 0.5" holds H for half a second. A line with
            // no number lasts one frame. InvariantCulture makes "0.5" parse the same under any
            // system locale.
            if (words.Count > 0 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out var typed))
            {
                seconds = typed;
                words.RemoveAt(words.Count - 1);
            }

            var keys = new List<KeyCode>();
            foreach (var word in words)
            {
                // IsDefined turns away numeric words such as "42", which TryParse would accept as
                // a KeyCode value outside the enum.
                if (!Enum.TryParse(word, true, out KeyCode key) || !Enum.IsDefined(key))
                {
                    Console.WriteLine($"'{word}' is not a key; the line is skipped");
                    keys = null;
                    break;
                }

                keys.Add(key);
            }

            if (keys == null)
            {
                continue;
            }

            Host.Hold(keys.ToArray());
            // Converts seconds to frames, with at least one frame: 0.5 / 0.02 gives 25 frames, and
            // 0.001 rounds to 0 and is raised to 1.
            Host.Step(Math.Max(1, (int)Math.Round(seconds / Time.deltaTime)));
            // The keys are released before printing, so no key carries over into the next input
            // line.
            Host.Release();
            Show();
        }
    }

    private static void Show()
    {
        // drawnWith is null when no frame was drawn through a material, and then the fade prints
        // as 0.
        var fade = Host.Screen.drawnWith?.GetFloat(Shader.PropertyToID("_FadeFactor")) ?? 0f;
        Console.WriteLine($"== scene {SceneManager.GetActiveScene().buildIndex}, fade {fade:0.00}" +
                          $", camera at {GameObject.Find("MainCamera")?.transform.position}");
        foreach (var text in Object.FindObjectsOfType<TextMeshProUGUI>())
        {
            Console.WriteLine($"   {text.gameObject.name}: {Visible(text)}");
        }

        foreach (var slider in Object.FindObjectsOfType<Slider>())
        {
            Console.WriteLine($"   {slider.gameObject.name}: {slider.value:0.00}");
        }

        foreach (var worker in Object.FindObjectsOfType<CharacterMovement>())
        {
            var animator = worker.GetComponent<Animator>();
            // A flipped sprite is printed as facing right. Run and pull are read from the
            // animator's bool parameters.
            var state = worker.IsActive
                ? $", ACTIVE, facing {(worker.GetComponent<SpriteRenderer>().flipX ? "right" : "left")}" +
                  (animator.GetBool("run") ? ", running" : "") + (animator.GetBool("pull") ? ", pulling" : "")
                : "";
            // Find sees only active objects, so the "Holds" child counts only while it is switched
            // on.
            var holding = GameObject.Find(worker.gameObject.name + "Holds") != null ? ", holding a plant" : "";
            Console.WriteLine($"   {worker.gameObject.name} at {worker.transform.position}{holding}{state}");
        }

        var plants = Object.FindObjectsOfType<PlantController>().Select(plant => $"{plant.plantType} at {plant.transform.position}");
        var score = Object.FindObjectOfType<ScoreManager>();
        var fire = GameObject.Find("Fire") != null ? "; the fire burns" : "";
        Console.WriteLine($"   plants: {string.Join(", ", plants)}{fire}; score {score?.ScoreValue}");
    }

    /// <summary>
    /// Keeps the text before the first "&lt;color" tag: "We&lt;color=#0000&gt;e" gives "We". Text
    /// with no tag is returned whole.
    /// </summary>
    public static string Visible(TextMeshProUGUI text) => text.text.Split("<color")[0];
}

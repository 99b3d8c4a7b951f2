// A stand-in for the Unity player, not Unity: the scene, the frames, keys as clicks, the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using TMPro;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// Public instance fields declared on UIManager itself, read once; LoadScene gives each a new
    /// object, and Main reads back the TextMeshProUGUI ones for the screen.
    /// </summary>
    static FieldInfo[] uiFields = typeof(UIManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);

    // Destroys the scene before, then lays out the managers, their UI and the deck (JSON).
    public static void LoadScene(string deck)
    {
        // Unload runs first so the previous scene's objects compare equal to null before the new
        // managers run Awake.
        Engine.Unload();
        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        foreach (FieldInfo field in uiFields)
        {
            // A GameObject field gets a bare object named after the field; any other field type is
            // added as a component on such an object, so every other field type must derive from
            // MonoBehaviour for AddComponent's cast.
            field.SetValue(ui, field.FieldType == typeof(GameObject) ? new GameObject(field.Name) : new GameObject(field.Name).AddComponent(field.FieldType));
        }
        ui.gameOverPanel.SetActive(false);
        ui.unlockMessageText.gameObject.SetActive(false);
        ui.gameOverSound.clip = new AudioClip { name = "game-over" };
        new GameObject("SoundManager").AddComponent<SoundManager>();
        CardManager cardManager = new GameObject("CardManager").AddComponent<CardManager>();
        cardManager.audioSource = cardManager.gameObject.AddComponent<AudioSource>();
        // IncludeFields lets the deserializer fill public fields, not only properties; the deck
        // must hold both the "cards" and "unlockableCards" keys or the indexers below throw.
        var cards = JsonSerializer.Deserialize<Dictionary<string, Card[]>>(deck, new JsonSerializerOptions { IncludeFields = true });
        cardManager.cards = cards["cards"];
        cardManager.unlockableCards = cards["unlockableCards"];
    }

    // Clicks the button of a key, then runs a frame.
    public static void Step(string key, float deltaTime)
    {
        UIManager ui = UIManager.Instance;
        (key switch { "y" => ui.yesButton, "n" => ui.noButton, "r" => ui.resetHighScoreButton, "s" => ui.toggleSoundButton, _ => null })?.Click();
        Engine.Frame(deltaTime);
    }

    static void Main(string[] args)
    {
        // The deck path is the first argument, or cards.json beside the program.
        LoadScene(File.ReadAllText(args.Length > 0 ? args[0] : AppContext.BaseDirectory + "cards.json"));
        Console.WriteLine("Keys: y = yes, n = no, r = reset high score, s = sound on/off");
        DateTime last = DateTime.Now;
        // The first pass uses an empty key, so the first frame runs Start without a click; the
        // loop ends when ReadLine gives null at the end of input.
        for (string key = ""; key != null; key = Console.ReadLine())
        {
            // The frame length is the real time spent at the prompt, so waits in coroutines follow
            // wall-clock seconds.
            Step(key, (float)(DateTime.Now - last).TotalSeconds);
            last = DateTime.Now;
            UIManager ui = UIManager.Instance;
            var texts = uiFields.Select(field => field.GetValue(ui)).OfType<TextMeshProUGUI>();
            // Active texts print in UIManager field order, then the current sprite name in
            // brackets.
            Console.WriteLine(string.Join("\n", texts.Where(text => text.gameObject.activeSelf).Select(text => text.text)) + "\n[" + ui.artworkImage.sprite?.name + "]");
            Console.WriteLine(ui.gameOverPanel.activeSelf ? "GAME OVER" : "");
        }
    }
}

/*
 * Drives the game through Player with a two-card deck and checks stats, cards, sounds, buttons and
 * the saved high score after a sequence of key presses. The constructor captures console output,
 * resets timeScale and points PlayerPrefs at a fresh temp file with HighScore 0, and Dispose
 * deletes that file. Load builds the scene, runs one keyless frame so Start runs, then one
 * zero-length frame per key.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test loads the scene and clicks as player/ does, on two cards alike.
public class GameTests : IDisposable
{
    /// <summary>
    /// Collects the "Sound: ..." lines that AudioSource.Play writes.
    /// </summary>
    StringWriter console = new StringWriter();

    static UIManager UI => UIManager.Instance;
    static string Stats => string.Join(" ", UI.healthText.text, UI.wealthText.text, UI.populationText.text, UI.religionText.text, UI.scoreText.text);

    public GameTests()
    {
        Console.SetOut(console);
        Time.timeScale = 1;
        PlayerPrefs.file = Path.GetTempFileName();
        // The prefs dictionary is static and outlives each test, so the high score is reset in
        // memory here.
        PlayerPrefs.SetInt("HighScore", 0);
    }

    public void Dispose() => File.Delete(PlayerPrefs.file);

    /// <summary>
    /// Starting from Health 70, Wealth 80, People 60, Power 50, a yes gives Wealth 90, Health 50,
    /// Power 51, with Luck skipped; a no gives People 50, Power 55.
    /// </summary>
    static string Card(string title) => $$"""
        {"title": "{{title}}", "description": "{{title}}?", "artwork": {"name": "{{title}}"}, "sound": {"name": "{{title}}"},
         "yesEffects": [{"stat": "Wealth", "value": 10}, {"stat": "Luck", "value": 5}, {"stat": "Health", "value": -20}, {"stat": "Religion", "value": 1}],
         "noEffects": [{"stat": "Population", "value": -10}, {"stat": "Religion", "value": 5}]}
        """;

    void Load(string keys = "")
    {
        Player.LoadScene($$"""{"cards": [{{Card("Tax")}}], "unlockableCards": [{{Card("War")}}]}""");
        Player.Step("", 0);
        foreach (char key in keys)
        {
            Player.Step(key.ToString(), 0);
        }
    }

    [Fact]
    public void StartShowsTheStatsAndACard()
    {
        Load();
        Assert.Equal("Health: 70 Wealth: 80 People: 60 Power: 50 Days: 0", Stats);
        Assert.Equal("Tax Tax? Tax", UI.titleText.text + " " + UI.descriptionText.text + " " + UI.artworkImage.sprite.name);
        Assert.Contains("Sound: Tax", console.ToString());
    }

    [Fact]
    public void YesAppliesTheYesEffectsSkippingUnknownStats()
    {
        Load("y");
        Assert.Equal("Health: 50 Wealth: 90 People: 60 Power: 51 Days: 1", Stats);
        Assert.True(UI.yesButton.interactable && UI.noButton.interactable);
    }

    [Fact]
    public void NoAppliesTheNoEffects()
    {
        Load("n");
        Assert.Equal("Health: 70 Wealth: 80 People: 50 Power: 55 Days: 1", Stats);
    }

    [Fact]
    public void StatAt100StaysAndUnlocksEachLockedCardOnce()
    {
        // Three yeses take Wealth 90, 100, then 110 held at 100, which unlocks War, while Health
        // falls to 10.
        Load("yyy");
        Assert.Equal("Health: 10 Wealth: 100 People: 60 Power: 53 Days: 3", Stats);
        Assert.Equal(new[] { "Tax", "War" }, CardManager.Instance.activeCards.Select(card => card.title));
        Assert.Equal("NEW CARD UNLOCKED ! War", UI.unlockMessageText.text);
        // The Load steps took no time, so the message is still shown after one second and hidden
        // by two.
        Player.Step("", 1);
        Assert.True(UI.unlockMessageText.gameObject.activeSelf);
        Player.Step("", 1);
        Assert.False(UI.unlockMessageText.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("yyyy", "Days: 3 Power: 53")]
    [InlineData("nnnnnn", "Days: 5 Power: 75")]
    public void StatAt0EndsTheGameBeforeTheRestOfTheDay(string keys, string daysAndReligion)
    {
        Load(keys);
        Assert.Equal(daysAndReligion, UI.scoreText.text + " " + UI.religionText.text);
        Assert.True(UI.gameOverPanel.activeSelf);
        Assert.Contains("Sound: game-over", console.ToString());
        Assert.False(UI.yesButton.interactable || UI.noButton.interactable);
        Assert.Empty(CardManager.Instance.activeCards.Concat(CardManager.Instance.lockedCards));
    }

    [Fact]
    public void OnlyABeatenHighScoreIsSaved()
    {
        PlayerPrefs.SetInt("HighScore", 4);
        // Ending on day 3 does not beat 4; ending on day 5 does, and reloading shows the saved 5.
        Load("yyyy");
        Assert.Equal("Max days: 4", UI.highScoreText.text);
        Load("nnnnnn");
        Load();
        Assert.Equal("Max days: 5", UI.highScoreText.text);
        Assert.Contains("HighScore=5", File.ReadAllText(PlayerPrefs.file));
    }

    [Fact]
    public void ResetHighScoreSaves0()
    {
        PlayerPrefs.SetInt("HighScore", 4);
        Load("r");
        Assert.Equal("Max days: 0", UI.highScoreText.text);
        Assert.Contains("HighScore=0", File.ReadAllText(PlayerPrefs.file));
    }

    [Fact]
    public void SoundButtonMutesAndUnmutes()
    {
        Load("s");
        Assert.Equal(0, AudioListener.volume);
        Player.Step("s", 0);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void SecondManagerIsDestroyed()
    {
        Load();
        CardManager first = CardManager.Instance;
        // The second CardManager is destroyed in its own Awake, so it compares equal to null.
        Assert.True(new GameObject("2").AddComponent<CardManager>() == null);
        Assert.Same(first, CardManager.Instance);
    }
}

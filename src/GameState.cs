/*
 * Holds four named stats, a day-count score and a high score persisted through PlayerPrefs.
 * ApplyCardEffect adds the chosen effects to the stats. A stat reaching 100 is capped and unlocks
 * a card, and a stat at 0 or below ends the game and returns true. EndGame clears CardManager's
 * pools and saves a beaten high score.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameState
{
    public Dictionary<string, int> Stats;
    public int Score;
    public int HighScore;

    public GameState()
    {
        Stats = new Dictionary<string, int>
        {
            { "Health", 70 },
            { "Wealth", 80 },
            { "Population", 60 },
            { "Religion", 50 }
        };
        HighScore = PlayerPrefs.GetInt("HighScore", 0);
    }

    public bool ApplyCardEffect(Card card, string decision)
    {
        // Any decision other than "yes" selects noEffects.
        Card.Effect[] effects = decision == "yes" ? card.yesEffects : card.noEffects;

        foreach (var effect in effects)
        {
            if (Stats.ContainsKey(effect.stat))
            {
                Stats[effect.stat] += effect.value;

                // Vérification et application des limitations
                if (Stats[effect.stat] >= 100)
                {
                    Stats[effect.stat] = 100;
                    CardManager.Instance.UnlockNewCard();
                }
                else if (Stats[effect.stat] <= 0)
                {
                    // Returning here skips the remaining effects and Score++, so a fatal answer
                    // does not count as a day.
                    return EndGame();
                }
            }
        }

        Score++;
        return false;
    }

    public bool EndGame()
    {
        CardManager.Instance.DestroyLists();
        Debug.Log("Game Over! Your score is: " + Score);
        if (Score > HighScore)
        {
            HighScore = Score;
            PlayerPrefs.SetInt("HighScore", HighScore);
            PlayerPrefs.Save();
            Debug.Log("New High Score! Your high score is: " + HighScore);
        }
        return true;
    }

    public void ResetHighScore()
    {
        HighScore = 0;
        PlayerPrefs.SetInt("HighScore", 0);
        PlayerPrefs.Save();
    }
}

/*
 * Singleton that shows the current card, plays its sound through CardManager's AudioSource, and
 * refreshes the stat, score and high-score labels every frame from the GameState passed to
 * Initialize. Yes and No clicks apply the card's effects and disable both buttons. Then they
 * either draw the next card through CardManager or show the game-over panel and sound. It also
 * shows a two-second unlock banner through a coroutine and forwards high-score reset and
 * sound-toggle clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class UIManager : MonoBehaviour
{
    public TextMeshProUGUI healthText;
    public TextMeshProUGUI wealthText;
    public TextMeshProUGUI populationText;
    public TextMeshProUGUI religionText;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI highScoreText;
    public Button yesButton;
    public Button noButton;
    public GameObject gameOverPanel;
    public AudioSource gameOverSound;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI descriptionText;
    public Image artworkImage;
    public TextMeshProUGUI unlockMessageText;
    public Button resetHighScoreButton;
    public Button toggleSoundButton;

    private Card currentCard;
    private GameState gameState;

    public static UIManager Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    
    /// <summary>
    /// Each call adds another set of listeners, and CardManager.Start calls it once.
    /// </summary>
    public void Initialize(GameState state)
    {
        gameState = state;
        yesButton.onClick.AddListener(OnYesButtonClicked);
        noButton.onClick.AddListener(OnNoButtonClicked);
        resetHighScoreButton.onClick.AddListener(OnResetHighScoreButtonClicked);
        toggleSoundButton.onClick.AddListener(OnToggleSoundButtonClicked);
    }

    private void OnResetHighScoreButtonClicked()
    {
        gameState.ResetHighScore();
        // Update rewrites this label as "Max days" on the next frame.
        highScoreText.text = "High Score: " + gameState.HighScore;
    }

    private void OnToggleSoundButtonClicked()
    {
        SoundManager.Instance.ToggleSound();
    }

    public void DisplayCard(Card card)
    {
        currentCard = card;
        titleText.text = card.title;
        descriptionText.text = card.description;
        artworkImage.sprite = card.artwork;
        yesButton.interactable = true;
        noButton.interactable = true;

        // The single AudioSource belongs to CardManager, so each new card cuts off the previous
        // card's sound.
        CardManager.Instance.audioSource.Stop();
        CardManager.Instance.audioSource.clip = card.sound;
        CardManager.Instance.audioSource.Play();
    }

    public void DisplayUnlockMessage(string cardTitle)
    {
        unlockMessageText.text = "NEW CARD UNLOCKED ! " + cardTitle;
        unlockMessageText.gameObject.SetActive(true);
        // Each unlock starts its own coroutine, so an earlier pending one can hide a newer message
        // before that message's two seconds end.
        StartCoroutine(HideUnlockMessageAfterDelay(2f));
    }

    private IEnumerator HideUnlockMessageAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        unlockMessageText.gameObject.SetActive(false);
    }

    void OnYesButtonClicked()
    {
        // Stays null until the first DisplayCard call.
        if (currentCard != null)
        {
            bool endGame = gameState.ApplyCardEffect(currentCard, "yes");
    
            // The buttons stay disabled on game over; otherwise DisplayCard re-enables them for
            // the next card.
            yesButton.interactable = false;
            noButton.interactable = false;

            if (!endGame) {
                CardManager.Instance.SpawnRandomCard();
            } else {
                // Setting the time scale to 0 also stalls WaitForSeconds, which runs on scaled
                // time, so a pending unlock message stays visible.
                Time.timeScale = 0;
                gameOverPanel.SetActive(true);
                gameOverSound.Play();
                
            }
        }
    }

    void OnNoButtonClicked()
    {
        if (currentCard != null)
        {
            bool endGame = gameState.ApplyCardEffect(currentCard, "no");
            
            yesButton.interactable = false;
            noButton.interactable = false;
            
            if (!endGame) {
                CardManager.Instance.SpawnRandomCard();
            } else {
                gameOverPanel.SetActive(true);
                gameOverSound.Play();
            }
        }     
    }

    void Update()
    {
        // Labels are not refreshed until Initialize has supplied the state.
        if (gameState != null)
        {
            // These keys must match the constructor's four names, because the dictionary indexer
            // throws on a missing key.
            healthText.text = "Health: " + gameState.Stats["Health"];
            wealthText.text = "Wealth: " + gameState.Stats["Wealth"];
            populationText.text = "People: " + gameState.Stats["Population"];
            religionText.text = "Power: " + gameState.Stats["Religion"];
            scoreText.text = "Days: " + gameState.Score;
            highScoreText.text = "Max days: " + gameState.HighScore;
        }
    }
}

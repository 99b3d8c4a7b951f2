/*
 * Singleton that keeps two card pools: active cards drawn at random for display, and locked cards
 * moved into play one at a time when a stat reaches 100. Start builds both pools from the
 * inspector arrays, creates the shared GameState, hands it to UIManager and shows the first card.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardManager : MonoBehaviour
{
    public Card[] cards;
    public Card[] unlockableCards;
    public List<Card> lockedCards;
    public List<Card> activeCards;
    public GameState gameState;
    public AudioSource audioSource;

    public static CardManager Instance { get; private set; }

    /// <summary>
    /// The first instance becomes Instance, and later duplicates destroy their own GameObject.
    /// </summary>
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
    

    public void DestroyLists() {
        activeCards.Clear();
        lockedCards.Clear();
    }

    void Start()
    {
        gameState = new GameState();
        UIManager.Instance.Initialize(gameState);
        lockedCards = new List<Card>();
        activeCards = new List<Card>();
        activeCards.AddRange(cards);
        lockedCards.AddRange(unlockableCards);
    
        SpawnRandomCard();
    }

    public void UnlockNewCard()
    {
        if (lockedCards.Count > 0)
        {
            // Removing by reference after adding keeps each unlocked card in exactly one pool.
            int randomIndex = Random.Range(0, lockedCards.Count);
            Card newCard = lockedCards[randomIndex];
            activeCards.Add(newCard);
            lockedCards.Remove(newCard);
            UIManager.Instance.DisplayUnlockMessage(newCard.title);
        }
    }

    public void SpawnRandomCard()
    {
        // Integer Random.Range excludes its maximum, so indices run from 0 to Count-1.
        int randomIndex = Random.Range(0, activeCards.Count);
        Card randomCard = activeCards[randomIndex];
        UIManager.Instance.DisplayCard(randomCard);
    }
}

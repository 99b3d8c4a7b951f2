/*
 * Card asset with display text, artwork, sound, and the stat changes for each answer.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewCard", menuName = "Card")]
public class Card : ScriptableObject
{
    public string title;
    public string description;
    public Sprite artwork;
    public Effect[] yesEffects;
    public Effect[] noEffects;
    public AudioClip sound;

    [System.Serializable]
    public struct Effect
    {
        /// <summary>
        /// GameState skips names that are not among its stats.
        /// </summary>
        public string stat;
        public int value;
    }
}

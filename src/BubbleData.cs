using UnityEngine;
/// <summary>
/// Data asset for one bubble type; the spawner picks types from these at random.
/// </summary>
[CreateAssetMenu(fileName = "NewBubbleData", menuName = "Game/Bubble")]
public class BubbleData : ScriptableObject
{
    [Header("Bubble Properties")]
    public string bubbleName;
    public float size = 1f; // Size of the bubble
    /// <summary>
    /// Movement reads Bubble.movementSpeed, and nothing reads this value.
    /// </summary>
    public float speed = 2f; // Speed of movement
    public float health = 100f; // Health for damage interactions
    public int points = 10; // Points awarded for popping this bubble
    public Color bubbleColor; // Bubble color
    public AudioClip popSound; // Sound played when the bubble pops

    [Header("Special Behavior")]
    public bool isSpecialBubble;
    public float specialEffectDuration;
}

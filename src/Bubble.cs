using UnityEngine;

public class Bubble : MonoBehaviour
{
    public BubbleData bubbleData;
    public float scaleSpeedMin = 1f; // Minimum scale animation speed
    public float scaleSpeedMax = 3f; // Maximum scale animation speed
    public float maxScaleMultiplier = 1.5f;// Maximum scale size

    public float rotationSpeedMin = 10f; // Minimum rotation speed
    public float rotationSpeedMax = 100f;

    public Vector2 movementDirection = Vector2.up; // Direction of movement (always straight)
    public float movementSpeed = 2f;

    public float swayAmplitudeMin = 0.1f; // Minimum sway amplitude
    public float swayAmplitudeMax = 0.3f; // Maximum sway amplitude
    public float swayFrequencyMin = 0.5f;   // Minimum sway frequency
    public float swayFrequencyMax = 1.5f;   // Maximum sway frequency

    private float healthPoint;
    public GameObject particleSystemBubble;

    // Internal variables
    private Vector3 originalScale;
    private float scaleSpeed;
    private float rotationSpeed;
    private float randomOffsetX;
    private float randomOffsetY;
    private Vector2 perpDirection; // Perpendicular direction to movement
    private float swayAmplitude;  // Random sway amplitude
    private float swayFrequency;   // Random sway frequency

    public void Initialize(BubbleData data)
    {
        bubbleData = data;
        healthPoint = data.health;
        transform.localScale = Vector3.one * bubbleData.size;
        GetComponent<SpriteRenderer>().color = bubbleData.bubbleColor;

        // Set up animation properties
        originalScale = transform.localScale; // Store the initial scale of the bubble
        scaleSpeed = Random.Range(scaleSpeedMin, scaleSpeedMax); // Randomize scale animation speed
        rotationSpeed = Random.Range(rotationSpeedMin, rotationSpeedMax); // Randomize rotation speed
        randomOffsetX = Random.Range(0f, 100f); // Random offset for Perlin noise on X-axis
        randomOffsetY = Random.Range(0f, 100f); // Random offset for Perlin noise on Y-axis
        swayAmplitude = Random.Range(swayAmplitudeMin, swayAmplitudeMax);
        swayFrequency = Random.Range(swayFrequencyMin, swayFrequencyMax);

        // Set movement direction and perpendicular direction for sway
        perpDirection = new Vector2(-movementDirection.y, movementDirection.x).normalized; // Perpendicular direction
    }

    /// <summary>
    /// Scale, rotation and sway are recomputed every frame from Time.time, so they pause whenever
    /// time scale is zero.
    /// </summary>
    private void Update()
    {
        // Scale animation using Perlin Noise for smooth, organic pulsation
        float scaleX = Mathf.Lerp(1f, maxScaleMultiplier, Mathf.PerlinNoise(Time.time * scaleSpeed + randomOffsetX, 0f));
        float scaleY = Mathf.Lerp(1f, maxScaleMultiplier, Mathf.PerlinNoise(Time.time * scaleSpeed + randomOffsetY, 0f));
        transform.localScale = new Vector3(originalScale.x * scaleX, originalScale.y * scaleY, originalScale.z);

        // Smooth continuous rotation
        transform.Rotate(0, 0, rotationSpeed * Time.deltaTime); // Smooth rotation using Time.deltaTime

        // Apply forward/backward sway using a sine wave
        float swayOffset = Mathf.Sin(Time.time * swayFrequency) * swayAmplitude * Time.deltaTime;
        // Sway is a sideways velocity scaled by deltaTime, so the bubble's path stays a straight
        // rise plus a bounded side-to-side wobble at any frame rate.
        Vector2 swayMovement = (Vector2) transform.position + perpDirection * swayOffset;

        // Move the bubble straight in the given direction (no interference from sway)
        Vector2 straightMovement = movementDirection.normalized * movementSpeed * Time.deltaTime;

        // Combine both movements
        transform.position += (Vector3) (straightMovement + swayMovement - (Vector2) transform.position);

        // Check if health is zero and pop the bubble
        if (healthPoint <= 0)
        {
            // Play object sound on death
            if (bubbleData.popSound)
            {
                AudioSource.PlayClipAtPoint(bubbleData.popSound, transform.position);
            }

            if (bubbleData.isSpecialBubble)
            {
                Debug.Log($"Special bubble popped! Duration: {bubbleData.specialEffectDuration}s");
            }


            // Pop effects, score and destruction happen in the same frame that health reaches zero
            // or below.
            Vector3 spawnPosition = GetComponent<Transform>().position; 
            Instantiate(particleSystemBubble, spawnPosition, Quaternion.identity); 
            // AddScore also feeds experience, so each pop can open the upgrade screen.
            ScoreManager.Instance.AddScore(bubbleData.points);
            Destroy(gameObject);
        }

    }



    // Collision logic with projectile or ship
    void OnTriggerEnter2D(Collider2D other)
    {
        // The projectile loses the bubble's remaining health before the bubble takes damage, so a
        // strong bubble can stop a projectile and still survive.
        if (other.gameObject.CompareTag("Projectile"))
        {
            other.GetComponent<Projectile>().healthPoint -= healthPoint;
            healthPoint -= other.GetComponent<Projectile>().damage;
        }
        if (other.gameObject.CompareTag("Ship"))
        {
           // Ramming costs the ship the bubble's remaining health, and the bubble always pops on
           // the next Update.
           other.GetComponent<ShipController>().currHealth-=healthPoint;
            healthPoint = 0;
        }



    }


}

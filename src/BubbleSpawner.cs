using UnityEngine;

/// <summary>
/// Spawns bubble waves on a timer and raises difficulty every Diff seconds.
/// </summary>
public class BubbleSpawner : MonoBehaviour
{
    public BubbleData[] bubbleTypes;
    public GameObject bubblePrefab; // Base prefab for all bubbles
    public float spawnInterval = 5f; // Time interval between spawns
    public float spawnTimer=0f;
    public float spawnTimeDif;
    private float spawnAreaWidth;
    public float timePass = 0;
    public float Diff;
    public int rounds = 0;
    public int amtToSpawn;
    public int amtToSpawnPerLevel;
    public int amtToSpawnDif;
    void Start()
    {
        spawnAreaWidth = CameraUtils.GetCameraWidth(Camera.main);
    }

    private void Update()
    {
        spawnTimer += Time.deltaTime;
        timePass += Time.deltaTime;
        
        if (spawnTimer >= spawnInterval)
        {
            SpawnBubble(amtToSpawn);
            spawnTimer = 0f;
        }
        // Each round shrinks the interval by a fraction that grows with the round count; for
        // example, spawnTimeDif 0.01 cuts round 1 by 1% and round 3 by a further 3%. A cut of
        // 100% or more is skipped, so the interval stays above zero.
        if (timePass >= Diff)
        {
            timePass = 0;
            rounds++;
            // amtToSpawnDif must be nonzero or the modulo throws. Every amtToSpawnDif rounds, each
            // wave gains amtToSpawnPerLevel bubbles.
            if (rounds > 0 && rounds % amtToSpawnDif ==0)
            {
               
                amtToSpawn+= amtToSpawnPerLevel;
            }
            if (spawnTimeDif * rounds < 1)
            {
                spawnInterval *= 1-(spawnTimeDif * rounds);
            }
            
        }
    }

    void SpawnBubble(int amt)
    {
        for (int i = 0;i < amt; i++)
        {
            // bubbleTypes must not be empty, or the indexing throws.
            BubbleData randomType = bubbleTypes[Random.Range(0, bubbleTypes.Length)];

            // Position where the bubble will spawn (at top, off-screen)
            Vector3 spawnPosition = new Vector3(
              Random.Range(-spawnAreaWidth / 2f, spawnAreaWidth / 2f),
              transform.position.y,
              0f
          );

            // Spawn the bubble prefab
            GameObject bubble = Instantiate(bubblePrefab, spawnPosition, Quaternion.identity);

            // Initialize bubble with its data
            Bubble bubbleComponent = bubble.GetComponent<Bubble>();
            if (bubbleComponent != null)
            {
                bubbleComponent.Initialize(randomType);
            }
        }
    }

}

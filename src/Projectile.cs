using UnityEngine;

/// <summary>
/// The health field serves as pierce capacity, and each bubble hit drains it by that bubble's
/// remaining health.
/// </summary>
public class Projectile : MonoBehaviour
{
    public float speed = 100f;      // Speed of the projectile
    public float lifetime = 5f;     // Lifetime of the projectile before self-destruction
    public int pierceLevel = 1;
    public Vector3 Target;
    public float healthPoint = 100f;
    public float damage = 50f;
    public Sprite[] typeofbullet;
    // Start is called before the first frame update
    void Start()
    {
        int spriteIndex = Random.Range(0, typeofbullet.Length);
        GetComponent<SpriteRenderer>().sprite = typeofbullet[spriteIndex];
        // Target must be set before Start runs, which WeaponProperties.Shoot does right after
        // Instantiate.
        Vector2 direction = (Target-this.transform.position).normalized;
        Vector3 velocity = direction*speed;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        // The 180 degree offset matches the sprite's facing.
        GetComponent<Transform>().rotation = Quaternion.Euler(0, 0, angle-180);
        GetComponent<Rigidbody2D>().velocity = velocity;
        // Each pierce level adds 7.2% capacity; for example, level 1 gives 107.2 when the base is
        // 100.
        healthPoint = healthPoint * (1 + (pierceLevel * 0.072f));

        Destroy(gameObject, lifetime);

    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Bubble"))
        {
        }

    }
    // Update is called once per frame
    void Update()
    {
        if (healthPoint <= 0)
        {
            Destroy(gameObject);
        }
    }
}

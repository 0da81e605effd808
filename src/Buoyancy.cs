/*
 * Pushes a Rigidbody2D upward while it overlaps a trigger tagged Water, with a force that grows
 * with how far its collider sits below the water's top edge. The trigger enter and exit handlers
 * keep one water reference, and FixedUpdate applies buoyancy and drag against the velocity only
 * while that reference is set.
 */
using UnityEngine;

public class Buoyancy : MonoBehaviour
{
    [Header("Buoyancy Settings")]
    public float buoyancyStrength = 10f;
    public float submersionDepth;
    public float waterDrag = 1f;

    private Rigidbody2D rb;
    /// <summary>
    /// Holds only the latest Water trigger entered, and leaving any Water trigger clears it.
    /// </summary>
    private Collider2D waterCollider;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        if (rb == null)
        {
            Debug.LogError("No Rigidbody2D found on the ship!");
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Water"))
        {
            waterCollider = collision;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Water"))
        {
            waterCollider = null;
        }
    }

    void FixedUpdate()
    {
        if (waterCollider != null)
        {
            ApplyBuoyancy();
        }
    }

    void ApplyBuoyancy()
    {
        Bounds shipBounds = GetComponent<Collider2D>().bounds;
        Bounds waterBounds = waterCollider.bounds;

        // Clamp submersion depth between 0.9 and ship's height
        submersionDepth = Mathf.Clamp(waterBounds.max.y - shipBounds.min.y, 0.9f, shipBounds.size.y);

        // Example: water top at 2, ship bottom at 1 and ship height 2 give a depth of 1 and a
        // ratio of 0.5, so the force is half of buoyancyStrength.
        float submersionRatio = submersionDepth / shipBounds.size.y;
        float buoyancyForce = submersionRatio * buoyancyStrength;

        rb.AddForce(Vector2.up * buoyancyForce, ForceMode2D.Force);

        // Apply drag to simulate water resistance
        Vector2 drag = -rb.velocity * waterDrag * Time.fixedDeltaTime;
        rb.AddForce(drag, ForceMode2D.Force);
    }
}

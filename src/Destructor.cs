/*
 * Removes anything tagged Bubble or Projectile that enters its trigger. A bubble also spawns the
 * ps1 effect at its position and plays its pop sound, but unlike a popped bubble it awards no
 * score.
 */
using UnityEngine;

public class Destructor : MonoBehaviour
{
    public GameObject ps1;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Bubble"))
        {
            Vector3 spawnPosition = other.GetComponent<Transform>().position;
            Instantiate(ps1, spawnPosition, Quaternion.identity);
            if (other.GetComponent<Bubble>().bubbleData.popSound)
            {
                AudioSource.PlayClipAtPoint(other.GetComponent<Bubble>().bubbleData.popSound, transform.position);
            }
            Destroy(other.gameObject);
        }
        if (other.CompareTag("Projectile"))
        {
            Destroy(other.gameObject);
        }
    }
}

/*
 * Moves the ship left and right within the camera's horizontal view, regenerates health on a
 * timer, and lets keys 1 and 2 pick from weapons. Maximum health, regeneration speed and
 * regeneration amount come from the upgrade levels on weaponManager, which are read each frame.
 * Firing is handled in WeaponManager.
 */
using UnityEngine;

public class ShipController : MonoBehaviour
{
    [Header("Ship Settings")]
    public float moveSpeed = 5f;
    public float fireCooldown = 0.5f;
    public GameObject projectilePrefab;
    public Transform firePoint;
    public float currHealth = 1000;
    public float maxHealth = 1000;
    public float healtRegenAmount= 1f;
    /// <summary>
    /// Upgraded maximum health, recomputed each frame and shown by ScoreManager; at maxHealthLevel
    /// 1 and a maxHealth of 1000 it is 1062.
    /// </summary>
    public float maxHealthAft;
    private float healthRegenTimer= 1f;
    private float fireTimer;
    public GameObject upgradeUI; // Reference to the upgrade menu
    public WeaponManager weaponManager;
    public WeaponProperties[] weapons;

    private void Start()
    {
        healthRegenTimer = 1f;
 
        if (weapons.Length > 0)
        {
            weaponManager.EquipWeapon(weapons[0]);

        }
    }

    private void Update()
    {
        maxHealthAft = maxHealth * (1 + (weaponManager.maxHealthLevel*0.062f));

        if (healthRegenTimer <= 0)
        {
            healthRegenTimer = 1f;
            // Regeneration is added while health is at or below the cap, so one tick can go
            // slightly past it; the next tick sets it back to maxHealthAft.
            if (currHealth <= maxHealthAft)
            {
                currHealth +=healtRegenAmount * (1 + 0.06f * weaponManager.HealthRegenAmountLevel);
            }
            else
            {
                currHealth = maxHealthAft;
            }
        }
        else
        {
            // Higher regeneration speed levels drain the timer faster: level 1 drains it at 1.062
            // per second, so a tick comes about every 0.94 s.
            healthRegenTimer -= Time.deltaTime * (1+(weaponManager.HealthRegenSpeedLevel* 0.062f));
        }

        // Weapon switching logic
        if (Input.GetKeyDown(KeyCode.Alpha1) && weapons.Length > 0)
        {
            weaponManager.EquipWeapon(weapons[0]);
            weaponManager.firePoint = firePoint;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2) && weapons.Length > 1)
        {
            weaponManager.EquipWeapon(weapons[1]);
            weaponManager.firePoint = firePoint;
        }
        // Get input for horizontal movement
        float moveInput = Input.GetAxis("Horizontal");

            // Move the ship horizontally
            transform.Translate(Vector3.right * moveInput * moveSpeed * Time.deltaTime);
        if (moveInput>0)
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = true;
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = false;
        }
            // Keep the ship within the screen bounds
        float screenBounds = Camera.main.orthographicSize * Camera.main.aspect;

            // Clamps x to plus or minus half the orthographic view width, measured from world x 0.
            transform.position = new Vector3(
                Mathf.Clamp(transform.position.x, -screenBounds, screenBounds),
                transform.position.y,
                transform.position.z
            );


        // Cooldown timer for shooting
        fireTimer += Time.deltaTime;
    }
}

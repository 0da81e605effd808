using UnityEngine;

/// <summary>
/// One equipped weapon instance, with its ammo and timers ticked by WeaponManager.
/// </summary>
public class Weapon : MonoBehaviour
{
    public WeaponProperties weaponProperties; // Reference to weapon data
    public Transform firePoint;               // Where projectiles spawn
    public float reloadTimer;
    public float fireCooldown;
    public int currentAmmo;            // Tracks ammo for firearms
    void Start()
    {
        currentAmmo = weaponProperties.maxAmmo;
    }

    void Update()
    {
    }

    /// <summary>
    /// Ammo and cooldown change for every weapon type, even those that fire nothing.
    /// </summary>
    public void Fire()
    {

        // Fire based on weapon type
        switch (weaponProperties.weaponType)
        {
            case WeaponType.Firearm:
            case WeaponType.Laser:
                ShootProjectile();
                break;
        }

        currentAmmo--;
        // fireRate is shots per second and must be nonzero; for example, a rate of 4 gives a
        // cooldown of 0.25 seconds.
        fireCooldown = 1f / weaponProperties.fireRate; // Reset cooldown based on fire rate
    }



    private void ShootProjectile()
    {
        if (weaponProperties.projectilePrefab != null)
        {
            if (firePoint != null)
            {
                weaponProperties.Shoot(weaponProperties.wp, weaponProperties.projectilePrefab, firePoint, weaponProperties.projectileSpeed);

            }
        }
        else
        {
            Debug.Log("in6");
        }
    }
}

/*
 * Holds a weapon's settings as an asset and spawns its projectiles. Shoot plays the shot sound
 * once, then creates FanLevel bullets at firePoint. It scales their size, damage, pierce and speed
 * from the upgrade levels on wp, and aims each one at the mouse position or at a point on an even
 * spread around it. Projectile.Start later turns Target into a velocity.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Weapon", menuName = "Weapon System/Weapon")]
public class WeaponProperties : ScriptableObject
{
    [Header("Basic Properties")]
    public string weaponName;
    public WeaponType weaponType;
    public int damage;
    public float fireRate;          // Shots per second
    public int maxAmmo;             // For reload-based weapons
    public float reloadTime;
    /// <summary>
    /// Written by WeaponManager.EquipWeapon, so it points at whichever manager equipped this asset
    /// last.
    /// </summary>
    public WeaponManager wp;

    [Header("Visuals")]
    public GameObject weaponPrefab;  // The model of the weapon
    public Sprite weaponIcon;        // Icon for UI display

    [Header("Projectile Settings")]
    public GameObject projectilePrefab; // Used for projectile or energy weapons
    public float projectileSpeed;
    public float range;             // Lifetime/range of the projectile

    [Header("Sounds")]
    public AudioClip shootSounds;
    public void Shoot(WeaponManager wp, GameObject prefabBullet, Transform firePoint, float speed)
    {
        AudioSource.PlayClipAtPoint(shootSounds, firePoint.position);
        for (int i = 0; i < wp.FanLevel; i++)
        {
            GameObject bullet = Instantiate(projectilePrefab, firePoint.position, Quaternion.identity);
            bullet.transform.localScale = bullet.transform.localScale * (1 + (0.06f * wp.BulletSizeLevel));

            Vector3 mouseScreenPos = Input.mousePosition;
            mouseScreenPos.z = Mathf.Abs(Camera.main.transform.position.z); // Set Z-depth for 2D
            Vector3 targetPoint = Camera.main.ScreenToWorldPoint(mouseScreenPos);

            Vector3 straightDirection = (targetPoint - firePoint.position).normalized;

            Projectile projScript = bullet.GetComponent<Projectile>();
            if (projScript != null)
            {
                projScript.pierceLevel = wp.BulletPierceLevel;
                // Damage comes from the equipped weapon's asset, which need not be this one; at
                // BulletDamageLevel 1, a damage of 50 becomes 53.1.
                projScript.damage = (wp.currentWeapon.weaponProperties.damage ) * (1 + (wp.BulletDamageLevel * 0.062f));

                if (wp.FanLevel == 1)
                {
                    projScript.Target = targetPoint;
                }
                else
                {
                    float fanAngle = 45;
                    float stepAngle = fanAngle / (wp.FanLevel - 1);
                    // The 45 degrees are split evenly: at FanLevel 3 the step is 22.5, so bullets
                    // go at -22.5, 0 and 22.5 degrees from the mouse direction.
                    float currentAngle = (-fanAngle / 2) + (stepAngle * i);

                    Vector3 rotatedDirection = Quaternion.Euler(0, 0, currentAngle) * straightDirection;
                    // Only the direction matters, because Projectile normalizes Target minus its
                    // own position, so the distance of 10 units does not change speed.
                    Vector3 targetPoint2 = firePoint.position + (rotatedDirection * 10);
                    projScript.Target = targetPoint2;
                }
                projScript.speed = speed * (1 + (wp.BulletSpeedLevel * 0.058f));
            }


        }
    }
}

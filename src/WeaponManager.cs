/*
 * Owns the equipped Weapon and the upgrade levels read by the ship, the projectiles and the
 * upgrade panels. Each frame it counts down the fire cooldown, fires while the left mouse button
 * is held and ammo remains, adds one round per reload period, and turns the weapon toward the
 * mouse. EquipWeapon has to run before the first Update, because Update dereferences currentWeapon
 * and weaponObj.
 */
using TMPro;
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    public Transform weaponHolder;    // Where weapons are attached to the ship
    public Weapon currentWeapon;      // Currently equipped weapon
    public Transform firePoint;
    public TMP_Text ammoDisplay;
    private GameObject weaponObj;
    [Header("UpgradeStats")]
    public int FanLevel = 1;
    public int BulletSpeedLevel = 1;
    public int FireCooldownLevel = 1;
    public int ReloadSpeedLevel = 1;
    public int BulletSizeLevel = 1;
    public int BulletPierceLevel = 1;
    public int BulletDamageLevel = 1;
    public int maxHealthLevel = 1;
    public int HealthRegenSpeedLevel = 1;
    public int HealthRegenAmountLevel = 1;

    // Equip a new weapon
    public void EquipWeapon(WeaponProperties newWeapon)
    {
        // Remove current weapon if any
        if (currentWeapon != null)
        {
            // Only the Weapon's GameObject is destroyed; the WeaponProperties asset stays, and
            // this manager is written into its wp field.
            Destroy(currentWeapon.gameObject);
        }

        // Instantiate new weapon model
        weaponObj = Instantiate(newWeapon.weaponPrefab, weaponHolder.position, weaponHolder.rotation, weaponHolder);
        currentWeapon = weaponObj.GetComponent<Weapon>();
        currentWeapon.weaponProperties = newWeapon;
        currentWeapon.firePoint = firePoint;
        currentWeapon.weaponProperties.wp = this;
    }

    public void Update()
    {
        ammoDisplay.text = currentWeapon.currentAmmo.ToString();
        if (currentWeapon.fireCooldown > 0)
        {
            // At FireCooldownLevel 1 the cooldown drains 1.08 times as fast as real time.
            currentWeapon.fireCooldown -= Time.deltaTime * (1+(FireCooldownLevel*0.08f));
        }
        // Shooting logic: fires while the mouse button is held
        if (Input.GetMouseButton(0))
        {
            // Check cooldown and ammo conditions
            if (currentWeapon.fireCooldown <= 0 && currentWeapon.currentAmmo > 0)
            {
                currentWeapon.Fire();       // Fire the weapon
            }
        }
        if (currentWeapon.reloadTimer < currentWeapon.weaponProperties.reloadTime)
        {
            // Adds one round whenever the timer passes reloadTime, whether or not the player
            // fired; at ReloadSpeedLevel 1, a reloadTime of 2 s takes about 1.83 s.
            currentWeapon.reloadTimer += Time.deltaTime * (1+(ReloadSpeedLevel*0.094f));
        }
        else
        {
            currentWeapon.reloadTimer = 0;
            currentWeapon.currentAmmo+=1;
        }
        Vector3 target = Camera.main.ScreenToWorldPoint(Input.mousePosition) - weaponObj.transform.position;
        target.z = 0f;
        float angle = Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg;
        // Takes the angle from the weapon to the mouse in degrees and adds a fixed offset of -90 +
        // 33.95 degrees.
        weaponObj.transform.rotation = Quaternion.Euler(0f, 0f, angle-90 + 33.95f);
    }


}

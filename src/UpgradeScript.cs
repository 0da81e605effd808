/*
 * Each public method raises one upgrade level on weaponManager by one. ExperienceBar assigns
 * weaponManager when it spawns the panel and adds SelectUpgrade to the panel's button click.
 */
using UnityEngine;

public class UpgradeScript : MonoBehaviour
{
    public WeaponManager weaponManager;
    public AudioClip upgradeSound;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpgradeFanLevel()
    {
        // Each extra fan level adds one bullet per shot, spread over 45 degrees in
        // WeaponProperties.Shoot.
        weaponManager.FanLevel++;
    }
    public void UpgradeBulletSpeedLevel()
    {
        weaponManager.BulletSpeedLevel++;
    }
    public void UpgradeFireCooldownLevel()
    {
        weaponManager.FireCooldownLevel++;
    }
    public void UpgradeReloadSpeedLevel()
    {
        weaponManager.ReloadSpeedLevel++;
    }
    public void UpgradeBulletSizeLevel()
    {
        weaponManager.BulletSizeLevel++;
    }
    public void UpgradeBulletPierceLevel()
    {
        weaponManager.BulletPierceLevel++;
    }
    public void UpgradeBulletDamageLevel()
    {
        weaponManager.BulletDamageLevel++;
    }
    public void UpgrademaxHealthLevel()
    {
        // Feeds ShipController's maxHealthAft, which adds 6.2% per level.
        weaponManager.maxHealthLevel++;
    }
    public void UpgradeHealthRegenSpeedLevel()
    {
        weaponManager.HealthRegenSpeedLevel++;
    }
    public void UpgradeHealthRegenAmountLevel()
    {
        weaponManager.HealthRegenAmountLevel++;
    }

}

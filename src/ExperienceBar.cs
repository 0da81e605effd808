using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills on each pop and opens a three-choice upgrade screen when the threshold is passed.
/// </summary>
public class ExperienceBar : MonoBehaviour
{
    [Header("UI Components")]
    public Slider xpSlider; // Reference to the XP bar slider

    [Header("Experience Settings")]
    public float maxXP = 100f;
    public float currentXP = 0f;
    public float xpMultiplier = 1.2f; // Increase in XP required for next level
    public int bubblesPopped = 0; // Counter for total bubbles popped
    public GameObject upgradeUI; // Reference to the upgrade menu
    public WeaponManager weaponManager;
    public GameObject[] UpgradePannel;
    public Transform[] Location;
    public GameObject[] Spawned;
    public AudioClip upgradeSound;

    public void AddExperience(int amount)
    {

        bubblesPopped++; // Increment bubbles popped count

        currentXP += amount;

        // Strictly greater, so landing exactly on maxXP does not level up, and any XP overflow is
        // dropped. The threshold grows geometrically, for example 100, then 120, then 144.
        if (currentXP > maxXP)
        {
            ResetExperience();
            maxXP *= xpMultiplier; // Increase threshold for next level
        }

        UpdateXPBar();
    }

    public void ResetExperience()
    {
        currentXP = 0;

        // Activate upgrade UI
        Time.timeScale = 0f; // Pause the game
        upgradeUI.SetActive(true); // Show the UI
        AudioSource.PlayClipAtPoint(upgradeSound, weaponManager.firePoint.position);

        // Location and Spawned need at least three entries. Panels are picked with replacement, so
        // the same upgrade can appear more than once.
        for (int i = 0; i < 3; i++)
        {
            if (UpgradePannel.Length > 0)
            {
                // Randomly select an upgrade panel from the array
                int randomIndex = Random.Range(0, UpgradePannel.Length);
                Spawned[i] = Instantiate(UpgradePannel[randomIndex], Location[i]); // Spawn the selected panel
                // Each panel's own button handler applies the upgrade; this listener only unpauses
                // and clears all three panels.
                Spawned[i].GetComponent<Button>().onClick.AddListener(SelectUpgrade);
                Spawned[i].GetComponent<UpgradeScript>().weaponManager = weaponManager;
            }
            else
            {
                Debug.LogWarning("No Upgrade Pannels available to select from.");
            }
        }

        UpdateXPBar(); // Reset XP bar visually
    }

    public void SelectUpgrade()
    {
        Time.timeScale = 1f; // Resume game time
        upgradeUI.SetActive(false); // Hide the upgrade panels
        Destroy(Spawned[0]);
        Destroy(Spawned[1]);
        Destroy(Spawned[2]);
    }

    // Update the XP bar UI
    private void UpdateXPBar()
    {
        xpSlider.value = currentXP / maxXP;
    }
}

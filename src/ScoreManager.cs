/*
 * Keeps one instance reachable through Instance so that bubbles can report points, and each
 * AddScore adds to score and passes the same amount to the experience bar as XP. Every frame it
 * refreshes the score, round and health text. Once ship health reaches zero it sets the time scale
 * to zero and shows the lose canvas with the final score and level.
 */
using TMPro;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance;
    public int score;
    public ExperienceBar experienceBar;
    public TMP_Text InfoDisplay;
    public ShipController ship;
    public GameObject losecanvas;
    public BubbleSpawner spawner;
    
    void Awake()
    {
        // Singleton pattern
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A second ScoreManager destroys its whole GameObject, not just this component.
            Destroy(gameObject);
        }
    }
    private void Update()
    {
        InfoDisplay.text = " Score:"+score.ToString()+"\n Level:"+ spawner.rounds.ToString()+"\nHealth:"+ship.currHealth.ToString()+" / "+ship.maxHealthAft.ToString();
        if (ship.currHealth<=0 && losecanvas!=null)
        {
            Time.timeScale = 0;
            losecanvas.SetActive(true);
            losecanvas.GetComponent<LoseCanvas> ().score.text="Score : "+score.ToString();
            losecanvas.GetComponent<LoseCanvas>().score.text += "\nLevel : " + spawner.rounds.ToString();
        }
    }
    private void Start()
    {
        
    }
    private void gainXP(int XPAmount)
    {
        experienceBar.AddExperience(XPAmount);
    }

    public void AddScore(int points)
    {
        score += points;
        gainXP(points);
    }
}

using TMPro;
using UnityEngine;

/// <summary>
/// Holds the four text fields of one leaderboard row.
/// </summary>
public class LeaderBoardIndividual : MonoBehaviour
{
    public TMP_Text Name;
    public TMP_Text Lv;
    public TMP_Text Score;
    public TMP_Text Date;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

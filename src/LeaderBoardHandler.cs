/*
 * Fetches the leaderboard once on Start with an empty form, then writes up to ten records into the
 * LeaderBoardIndividual components on leaderboardObj. The reply is one string in which one marker
 * separates records and three others separate the fields, read as score, level, name and date.
 * Every row is reset to "-" before filling, so rows without a record show dashes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeaderBoardHandler : MonoBehaviour
{
    public GameObject[] leaderboardObj;
    public IEnumerator GetLeaderBoard()
    {
        
        WWWForm info = new WWWForm();
        WWW web = new WWW("https://scores.example/getleaderboard.php", info);
        // Waits until the request finishes; on error it only logs, and web.text is still read
        // below.
        yield return web;
        if (web.error != null)
        {
            Debug.Log(web.error);
        }
        // A reply of exactly "no" leaves the rows untouched.
        if (web.text != "no") {
            foreach (GameObject obj in leaderboardObj)
            {
                LeaderBoardIndividual leaderboardObjSc = obj.GetComponent<LeaderBoardIndividual>();
                if (leaderboardObjSc != null)
                {
                    leaderboardObjSc.Date.text = "-";
                    leaderboardObjSc.Lv.text = "-";
                    leaderboardObjSc.Name.text = "-";
                    leaderboardObjSc.Score.text = "-";
                }

            }           
            string[] fetch = web.text.Split(new string[] { "@s#4#" }, System.StringSplitOptions.None);
            int i = 0;
            // This fills up to ten rows from the end of the list, skipping the last two pieces,
            // so fewer records leave the remaining rows at "-". It also needs at least ten
            // leaderboardObj entries.
            for (int a = 0; a <= 9 && a < fetch.Length - 2; a++)
            {
                i += 1;
                // Records are read backwards: with six pieces, a runs from 0 to 3 and reads pieces
                // 3, 2, 1 and 0, so the piece just before the last two lands in row 0.
                string[] record = fetch[fetch.Length - 2 - i].Split(new string[] { "@s#1#", "@s#2#", "@s#3#" }, System.StringSplitOptions.None);
                string score = record[0];
                string highestLv = record[1];
                string name = record[2];
                string date = record[3];
                leaderboardObj[a].GetComponent<LeaderBoardIndividual>().Date.text = date;
                leaderboardObj[a].GetComponent<LeaderBoardIndividual>().Lv.text = highestLv;
                leaderboardObj[a].GetComponent<LeaderBoardIndividual>().Score.text = score;
                leaderboardObj[a].GetComponent<LeaderBoardIndividual>().Name.text = name;
            }
            
        }
        yield return null;

    }
    void Start()
    {
        StartCoroutine( GetLeaderBoard());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

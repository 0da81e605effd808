/*
 * Submits the player's name, the date, the score from sm and the round count from bs as a
 * leaderboard record, then loads the MainMenu scene. SendToLeader starts the upload only when the
 * name field is not empty.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoseCanvas : MonoBehaviour
{
    public TMP_Text score;
    public TMP_Text inputName;
    public ScoreManager sm;
    public BubbleSpawner bs;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void SendToLeader()
    {
        if (inputName.text!="")
        {
            StartCoroutine(SetLeaderBoard());
        }
    }
    public IEnumerator SetLeaderBoard()
    {


        DateTime currentTime = DateTime.Now;
        int year = currentTime.Year;
        int month = currentTime.Month;
        int day = currentTime.Day;
        // Formats local time as day / month / year, with no zero padding.
        string dateTimeStr = day.ToString() + " / " + month.ToString() + " / " + year.ToString();

        WWWForm dataTosent = new WWWForm();
        dataTosent.AddField("username", inputName.text);
        dataTosent.AddField("day", dateTimeStr);
        dataTosent.AddField("score", sm.score);
        dataTosent.AddField("highlv", bs.rounds);
        WWW web = new WWW("https://scores.example/submitrecord.php", dataTosent);
        yield return web;
        if (web.error != null)
        {
            Debug.Log(web.error);
        }

        // Restores the time scale, which ScoreManager set to zero on loss, before loading the
        // menu; this also runs when the upload failed.
        Time.timeScale = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        yield return null;



    }





}

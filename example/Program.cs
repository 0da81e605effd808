// The start: runs the game from MainMenu as the engine would, with a stand-in for the player at
// the keyboard and mouse. The first argument is the name typed on the lose screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.Run(new Player(args.Length > 0 ? args[0] : "Player").Act);
    }
}

/// <summary>
/// Plays as a person would: in MainMenu it reads the leaderboard, then clicks Play, and Exit on
/// the next visit; in the game it steers, aims at the nearest bubble below and holds the button,
/// switches weapons now and then, picks an upgrade panel, and on the lose screen types its name
/// and clicks Submit.
/// </summary>
public class Player
{
    readonly string playerName;
    LeaderBoardHandler menu;
    int menuVisits;
    int frames;

    public Player(string playerName)
    {
        this.playerName = playerName;
    }

    public void Act()
    {
        frames++;
        LeaderBoardHandler board = UnityEngine.Object.FindObjectOfType<LeaderBoardHandler>();
        if (board)
        {
            // The board's coroutine starts on the first frame; its rows are filled once it ends.
            if (board != menu)
            {
                menu = board;
            }
            else if (!Engine.Busy)
            {
                foreach (LeaderBoardIndividual row in board.leaderboardObj.Select(o => o.GetComponent<LeaderBoardIndividual>()))
                {
                    Console.WriteLine($"{row.Score.text,8} {row.Lv.text,4}  {row.Name.text,-12} {row.Date.text}");
                }
                Click(menuVisits++ == 0 ? "Play" : "Exit");
            }
            return;
        }
        ScoreManager scoreManager = ScoreManager.Instance;
        if (!scoreManager)
        {
            return;
        }
        if (scoreManager.losecanvas.activeSelf)
        {
            LoseCanvas loseCanvas = scoreManager.losecanvas.GetComponent<LoseCanvas>();
            if (loseCanvas.inputName.text == "")
            {
                Console.WriteLine(loseCanvas.score.text.Replace("\n", ", "));
                loseCanvas.inputName.text = playerName;
                Click("Submit");
            }
            return;
        }
        ExperienceBar experienceBar = scoreManager.experienceBar;
        if (experienceBar.upgradeUI.activeSelf)
        {
            experienceBar.Spawned[UnityEngine.Random.Range(0, 3)].GetComponent<Button>().onClick.Invoke();
            return;
        }
        if (frames % 250 == 0)
        {
            Console.WriteLine(scoreManager.InfoDisplay.text.Replace("\n", ","));
        }
        if (frames % 600 == 0)
        {
            Input.keysDown.Add(frames % 1200 == 0 ? KeyCode.Alpha1 : KeyCode.Alpha2);
        }
        Vector3 ship = scoreManager.ship.transform.position;
        Input.axes["Horizontal"] = Mathf.Sin(frames * 0.01f);
        Bubble target = UnityEngine.Object.FindObjectsOfType<Bubble>().Where(b => b.transform.position.y < ship.y - 1f)
            .OrderBy(b => (b.transform.position - ship).magnitude).FirstOrDefault();
        Input.mouseButtons.Clear();
        if (target)
        {
            Input.mouseButtons.Add(0);
            Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
        }
    }

    public static void Click(string button)
    {
        UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.gameObject.name == button).onClick.Invoke();
    }
}

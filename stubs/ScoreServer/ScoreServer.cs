// Stand-in for the game's leaderboard server, not the server itself: it keeps the records in
// memory and answers the two pages the game posts to. Start it on loopback, for example with
// --urls http://127.0.0.1:5080.
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

public static class ScoreServer
{
    public static void Main(string[] args)
    {
        Start(args).WaitForShutdown();
    }

    public static WebApplication Start(string[] args)
    {
        WebApplication app = WebApplication.Create(args);
        var records = new List<(int score, string highlv, string username, string day)>();
        app.MapPost("/submitrecord.php", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            lock (records)
            {
                records.Add((int.Parse(form["score"]), form["highlv"], form["username"], form["day"]));
            }
        });
        // Ascending by score, each record closed by @s#4# and the list by one more, so the game
        // reads the best record first from the end.
        app.MapPost("/getleaderboard.php", () =>
        {
            lock (records)
            {
                return records.Count == 0 ? "no" : string.Concat(records.OrderBy(r => r.score)
                    .Select(r => $"{r.score}@s#1#{r.highlv}@s#2#{r.username}@s#3#{r.day}@s#4#")) + "@s#4#";
            }
        });
        app.Start();
        return app;
    }
}

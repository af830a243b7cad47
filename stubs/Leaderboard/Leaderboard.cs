// Stands in for the game's leaderboard server, which is not rebuilt. Under /lb/zdr/ it answers
// read.php?list=L and insert.php?list=L&user=U&val=V (which stores U's score, one entry a user) with the
// list as lines "nick:score", best first. The lists are kept in memory. Start it on loopback:
//   dotnet run --project stubs/Leaderboard -- --urls http://127.0.0.1:5391
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

public class Leaderboard
{
    public static WebApplication Create(string[] args)
    {
        WebApplication app = WebApplication.CreateBuilder(args).Build();
        Dictionary<string, Dictionary<string, int>> lists = new Dictionary<string, Dictionary<string, int>>();
        app.MapGet("/lb/zdr/read.php", (string list) => Answer(lists, list, null, 0));
        app.MapGet("/lb/zdr/insert.php", (string list, string user, int val) => Answer(lists, list, user, val));
        return app;
    }

    static string Answer(Dictionary<string, Dictionary<string, int>> lists, string list, string user, int val)
    {
        lock (lists)
        {
            if (!lists.ContainsKey(list)) { lists[list] = new Dictionary<string, int>(); }
            if (user != null) { lists[list][user] = val; }
            return string.Concat(lists[list].OrderByDescending(s => s.Value).Select(s => s.Key + ":" + s.Value + "\n"));
        }
    }

    public static void Main(string[] args)
    {
        Create(args).Run();
    }
}

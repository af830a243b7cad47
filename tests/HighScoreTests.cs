/*
 * Checks the main menu's high-score screen against a leaderboard web app run on loopback for each
 * test. Serve starts the app and fills it through the same insert requests the game sends;
 * HostTest points http_proxy at that port. Each test seeds PlayerPrefs before Start, then reads
 * the rows drawn into the GUI, the values written back to PlayerPrefs and the server's own read
 * endpoint. await using stops the server even when an assertion fails.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

public class HighScoreTests : HostTest
{
    /// <summary>
    /// Base of the list endpoints; insert.php and read.php are appended to it.
    /// </summary>
    const string LISTS = "http://www.leaderboard.example/lb/zdr/";

    // The leaderboard stand-in on loopback, with the scores put in as a user would.
    static async Task<WebApplication> Serve(params string[] inserts)
    {
        // The app listens on LEADERBOARD, and logging at Warning keeps test output quiet.
        WebApplication app = Leaderboard.Create(new[] { "--urls", LEADERBOARD, "--Logging:LogLevel:Default=Warning" });
        await app.StartAsync();
        foreach (string insert in inserts)
        {
            // Every insert must return a non-empty body, so a failed insert stops the test before
            // the game starts.
            Assert.NotEqual("", new WWW(LISTS + "insert.php?" + insert).text);
        }
        return app;
    }

    // What the list shows: the rows drawn in its scroll view.
    static List<string> Rows()
    {
        // With no scroll entry FindIndex gives −1, so GetRange(0, 0) gives an empty list; e.g.
        // drawn [x, scroll, "1 ", ann] gives ["1 ", "ann"].
        int scroll = GUI.drawn.FindIndex(d => d.what == "scroll");
        return GUI.drawn.GetRange(scroll + 1, scroll < 0 ? 0 : GUI.drawn.Count - scroll - 1).ConvertAll(d => d.what);
    }

    [Fact]
    public async Task ABetterBestIsSentTheListsLoadThePlayerIsMarkedAndClosingSaves()
    {
        await using WebApplication app = await Serve("list=Highway&user=bob&val=300", "list=Prison&user=cat&val=42");
        PlayerPrefs.SetString(DatasProfile.USER_NAME, "ann");
        // A best of 500 above the last written 100 is what makes the game send the score;
        // afterwards the last write equals the best.
        PlayerPrefs.SetInt(DatasProfile.RUNNING_DISTANCE_BEST, 500);
        PlayerPrefs.SetInt(DatasProfile.RUNNING_DISTANCE_LAST_WRITE, 100);
        Start("menu_main", 4);
        Assert.True(Button.lockButtnos);
        Assert.Equal(500, PlayerPrefs.GetInt(DatasProfile.RUNNING_DISTANCE_LAST_WRITE));
        // Rows come as rank, name and score triples, with ann placed above bob.
        Assert.Equal(new[] { "1 ", "ann", "500", "2 ", "bob", "300" }, Rows());
        // The player's own row is drawn with red 1, the others with red 0.
        Assert.Equal(1, Drawn("ann").color.r);
        Assert.Equal(0, Drawn("bob").color.r);

        // Prison shows only cat, so ann's score went only to the Highway list.
        Run("press Prison");
        Assert.Equal(new[] { "1 ", "cat", "42" }, Rows());
        // A touch then a 20-pixel drag must move the scroll view down.
        Run("touch 400 200");
        Run("touch 400 220 Moved 0 20");
        Assert.True(Drawn("scroll").rect.y > 0);
        // The typed space comes back as an underscore in the saved name.
        Run("type ann 2");
        Run("press Exit");
        Assert.False(Button.lockButtnos);
        // The Prison list, shown second, is saved as index 1 on exit.
        Assert.Equal(1, PlayerPrefs.GetInt(DatasProfile.LAST_LIST_SELECTED));
        Assert.Equal("ann_2", PlayerPrefs.GetString(DatasProfile.USER_NAME));
    }

    [Fact]
    public async Task WithoutANameTheFormCleansItAndSubmitSavesItAndLoadsTheLists()
    {
        await using WebApplication app = await Serve("list=Highway&user=bob&val=300");
        Start("menu_main");
        Assert.NotNull(Drawn("Submit"));
        // "Jo hn!_" plus 40 x cleans to "Jo_hn_" plus 24 x: the space becomes _, "!" is dropped,
        // and the result is cut to 30 characters.
        Run("type Jo hn!_" + new string('x', 40));
        Run("press Submit");
        Assert.Equal("Jo_hn_" + new string('x', 24), PlayerPrefs.GetString(DatasProfile.USER_NAME));
        Run("wait 0.2");
        Assert.Equal(new[] { "1 ", "bob", "300" }, Rows());
    }

    [Fact]
    public async Task ABestEqualToTheLastWrittenIsOnlyRead()
    {
        await using WebApplication app = await Serve("list=Highway&user=bob&val=300");
        PlayerPrefs.SetString(DatasProfile.USER_NAME, "ann");
        // A best equal to the last write is not sent, so the server still holds only bob:300.
        PlayerPrefs.SetInt(DatasProfile.RUNNING_DISTANCE_BEST, 300);
        PlayerPrefs.SetInt(DatasProfile.RUNNING_DISTANCE_LAST_WRITE, 300);
        Start("menu_main", 4);
        Assert.Equal(new[] { "1 ", "bob", "300" }, Rows());
        Assert.Equal("bob:300\n", new WWW(LISTS + "read.php?list=Highway").text);
    }

    [Fact]
    public void WithNoServerTheListsStayEmptyTheBestStaysUnsentAndExitCloses()
    {
        // No Serve here, so every request fails; the scroll view is drawn empty and LAST_WRITE
        // stays unset, read back as the default −1.
        PlayerPrefs.SetString(DatasProfile.USER_NAME, "ann");
        PlayerPrefs.SetInt(DatasProfile.RUNNING_DISTANCE_BEST, 500);
        Start("menu_main", 4);
        Assert.NotNull(Drawn("scroll"));
        Assert.Empty(Rows());
        Assert.Equal(-1, PlayerPrefs.GetInt(DatasProfile.RUNNING_DISTANCE_LAST_WRITE, -1));
        Run("press Exit");
        Assert.False(Find("highscore").GetComponent<HighScore>().enabled);
    }
}

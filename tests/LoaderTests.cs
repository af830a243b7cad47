/*
 * Walks all four levels in one program run and checks that each level's loader object is still
 * there 0.9 s after the load and gone 0.2 s later. The menu is opened by Program.Start itself, so
 * it gets a short wait instead of a load. At the end, the guy from the runner level exists and the
 * menu's highscore object is gone.
 */
using UnityEngine;
using Xunit;

public class LoaderTests : HostTest
{
    [Fact]
    public void EachLoaderLoadsItsLevelSurvivesItAndIsGoneASecondLater()
    {
        Program.Start();
        foreach (string level in new[] { "menu_main", "game_runner", "game_splatter", "game_roofrunner" })
        {
            if (level != "menu_main") { Run("load " + level); }
            else { Run("wait 0.03"); }
            Assert.Equal(level, Application.loadedLevelName);
            Run("wait 0.9");
            Assert.NotNull(Find("loader"));
            Run("wait 0.2");
            Assert.Null(Find("loader"));
        }
        Assert.NotNull(Find("guy"));
        Assert.Null(Find("highscore"));
    }
}

/*
 * Drives the game only through Scene. Start wipes the saved prefs and builds a fresh scene, and
 * Board reshapes a level-one board into a chosen layout. Commands go through Run or through direct
 * calls on the grid and game, and the assertions read the text Show returns: a header first, then
 * the board rows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one after another: the game is a singleton and PlayerPrefs one file.
public class GameTests
{
    private static Scene Start(GameMode mode = GameMode.GameMode_001)
    {
        PlayerPrefs.DeleteAll();
        return new Scene(mode);
    }

    /// <summary>Level 1 with only the given cells visible; the marker on the first, coloured.</summary>
    private static Scene Board(params (int row, int col)[] visible)
    {
        Scene s = Start();
        // This assumes mode one's 8 by 8 board; i / 8 and i % 8 walk it row by row.
        for (int i = 0; i < 64; i++) s.Cell(i / 8, i % 8).SetIsShow(false);
        foreach (var (row, col) in visible) s.Cell(row, col).SetIsShow(true);
        s.grid.SetRedCell(s.Cell(visible[0].row, visible[0].col));
        s.Cell(visible[0].row, visible[0].col).IsSign = true;
        return s;
    }

    private static int MaxStep(Scene s)
    {
        int cur, max;
        s.grid.GetStep(out cur, out max);
        return max;
    }

    private static string Row(Scene s, int row) { return s.Show().Split('\n')[row + 1]; }

    [Fact]
    public void StartBuildsLevelOneWithTheMarkerOnItsOnlyColouredCell()
    {
        string[] lines = Start().Show().Split('\n');
        Assert.StartsWith("level 1  steps 0/", lines[0]);
        string board = string.Concat(lines.Skip(1).Take(8));
        Assert.Equal(64, board.Count(c => "#.o@".Contains(c)));
        Assert.Equal(1, board.Count(c => c == '@'));
        Assert.Equal(0, board.Count(c => c == 'o'));
        Assert.Contains('.', board);
        // With the panel closed, the background line comes straight after the eight board rows.
        Assert.Equal("background: icon0", lines[9]);
    }

    [Fact]
    public void SlideColoursUpToTheLastVisibleCellAndABlockedMoveCountsNoStep()
    {
        Scene s = Board((2, 1), (2, 2), (2, 3), (2, 4), (7, 7));
        s.Run("right");
        // The marker slid from (2,1) through (2,2) and (2,3) to (2,4); the visible (7,7) keeps the
        // level unfinished.
        Assert.Equal("# o o o @ # # #", Row(s, 2));
        // Nothing to the right of (2,4) or above it is visible, so neither move adds a step.
        Assert.StartsWith("level 1  steps 1/", s.Run("right"));
        Assert.StartsWith("level 1  steps 1/", s.Run("up"));
    }

    [Fact]
    public void ColouringTheLastCellOnTheLastAllowedStepWinsTheNextLevel()
    {
        Scene s = Board((0, 0), (0, 1), (1, 1));
        int max = MaxStep(s);
        // Alternating right and left between (0,0) and (0,1) spends all but one step without
        // touching (1,1).
        for (int i = 0; i < max - 1; i++) s.Run(i % 2 == 0 ? "right" : "left");
        Assert.StartsWith($"level 1  steps {max - 1}/{max}", s.Show());
        Assert.StartsWith("level 2  steps 0/", s.Run("down"));
    }

    [Fact]
    public void ReachingTheLimitWithExtraStepsUncolouredBuildsTheSameLevelAgain()
    {
        string fresh = Start().Show();
        Scene s = Board((0, 0), (0, 1), (7, 7));
        s.grid.AddExternEvent(2);
        int max = MaxStep(s);
        for (int i = 0; i < max - 1; i++) s.Run(i % 2 == 0 ? "right" : "left");
        Assert.StartsWith($"level 1  steps {max - 1}/{max}", s.Show());
        // The parity choice keeps the last move legal: right from (0,0), left from (0,1). (7,7)
        // stays uncoloured, and the rebuilt level must match a fresh start's screen.
        Assert.Equal(fresh, s.Run(max % 2 == 1 ? "right" : "left"));
    }

    [Fact]
    public void ExtraStepsAreGrantedOncePerLevelAndCountFromLevelEleven()
    {
        Scene s = Start();
        int max = MaxStep(s);
        s.grid.AddExternEvent(3);
        // A second grant on the same level is expected to be ignored.
        s.grid.AddExternEvent(5);
        Assert.Equal(max + 3, MaxStep(s));
        // Ten wins reach level 11, where a grant is expected to be available again.
        for (int i = 0; i < 10; i++) s.game.WinEvent();
        Assert.Equal(11, s.game.PassId);
        Assert.False(s.grid.IsExternStep());
        int max11 = MaxStep(s);
        s.grid.AddExternEvent(2);
        Assert.True(s.grid.IsExternStep());
        Assert.Equal(max11 + 2, MaxStep(s));
    }

    [Fact]
    public void AScreenTouchNearTheFarEdgeOfTheLastColumnSlidesAlongThatColumnAndOneOffBothLinesDoesNothing()
    {
        Scene s = Board((3, 7), (2, 7), (1, 7), (0, 7), (7, 0));
        float size = s.Cell(0, 7).GetComponent<RectTransform>().sizeDelta.x;
        // The press lands 0.25 inside the right edge of (0,7), halfway down it, in line with the
        // marker's column.
        Input.Press(Scene.OnScreen(s.Cell(0, 7), size - 0.25f, -size * 0.5f));
        s.Frame();
        Assert.Equal("# # # # # # # @", Row(s, 0));
        // (7,0) shares neither the marker's row 0 nor its column 7, so the step count stays at 1.
        Assert.StartsWith("level 1  steps 1/", s.Run("tap 7 0"));
    }

    [Fact]
    public void TouchingACellByKeySlidesAlongTheMarkersRow()
    {
        Scene s = Board((3, 7), (3, 6), (3, 5), (7, 0));
        // The index 3 * 8 + 4 is row 3, column 4. (3,4) is hidden, so the marker stops at (3,5).
        s.grid.TouchBgGridCell(3 * 8 + 4);
        Assert.Equal("# # # # # @ o o", Row(s, 3));
    }

    [Fact]
    public void ModeTwoStartsOnATwelveByTwelveBoard()
    {
        Scene s = Start(GameMode.GameMode_002);
        Assert.NotNull(s.Cell(11, 11));
        Assert.Null(s.Cell(12, 0));
        Assert.Equal(12, s.Show().Split('\n')[1].Split(' ').Length);
    }

    [Fact]
    public void ALockedIconIsUnlockedByTheAdThenSelectedShownAndKeptOverARestart()
    {
        Scene s = Start();
        string screen = s.Run("icons");
        Assert.Contains("icon 0: icon0 [sel]\n", screen);
        Assert.Contains("icon 3: lock ?\n", screen);
        // The first press on the locked icon 3 is expected to unlock it, showing icon3 without
        // selecting it.
        Assert.Contains("icon 3: icon3\n", s.Run("icon 3"));
        screen = s.Run("icon 3");
        Assert.Contains("icon 0: icon0\n", screen);
        Assert.Contains("icon 3: icon3 [sel]\n", screen);
        screen = s.Run("close");
        Assert.DoesNotContain("icon 0", screen);
        Assert.EndsWith("background: icon3\n", screen);
        // There is no DeleteAll here, so this new scene reads the choice saved in the PlayerPrefs
        // file.
        Assert.EndsWith("background: icon3\n", new Scene(GameMode.GameMode_001).Show());
    }

    [Fact]
    public void DrawLineClearsItsLine()
    {
        GameObject go = new GameObject("line", typeof(LineRenderer), typeof(DrawLine));
        LineRenderer line = go.GetComponent<LineRenderer>();
        line.positionCount = 3;
        go.SendMessage("Start");
        go.SendMessage("LateUpdate");
        Assert.Equal(0, line.positionCount);
    }
}

// Each feature of the game, on every board size, through the scene that example/ builds, then
// the rules they rest on. The engine stand-in's state is global, so tests run one at a time.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test builds a fresh scene of one board size and drives it frame by frame through key
/// presses, swipes and timed runs, then reads tiles, texts and panels back by name. xUnit makes a
/// new instance per test, so the constructor runs before each one.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Each Theory fed from Sizes runs once per board size, and per-size members are reached by
    /// adding the size to a base name, as Get does.
    /// </summary>
    public static readonly TheoryData<int> Sizes = new TheoryData<int> { 3, 5, 6, 7, 8 };

    private BoardScene scene;
    /// <summary>
    /// Held as dynamic so members of whichever per-size manager the scene holds, such as RTIndex or
    /// NewGameButtonHandler, resolve at run time.
    /// </summary>
    private dynamic gm;
    /// <summary>
    /// Set by Load before anything else; Get, Win and the win value all depend on it.
    /// </summary>
    private int n;

    public GameTests()
    {
        // Saved bests and leaderboard reports live in static state, so clearing them keeps one
        // test's saves out of the next.
        PlayerPrefs.DeleteAll();
        Social.reports.Clear();
    }

    // ============================== the features ==========================

    [Theory, MemberData(nameof(Sizes))]
    public void Start_ClearsTheBoardPlacesTwoTilesAndShowsSavedBests(int size)
    {
        PlayerPrefs.SetInt("HighScore" + size, 40);
        PlayerPrefs.SetInt("Total" + size, 2);
        // Every tile holds 8 before the first frame, so seeing exactly two tiles afterwards shows
        // that starting clears the board rather than only adding to it.
        Load(size, 0, beforeStart: () => { foreach (dynamic t in scene.Tiles) t.Number = 8; });

        Assert.Equal(2, Count());
        Assert.All(scene.Tiles.Cast<dynamic>(), t => Assert.Equal(t.Number == 0 ? "" : t.Number.ToString(), Text(t, "TileText")));
        Assert.All(Numbers().Where(x => x != 0), x => Assert.Contains(x, new[] { 2, 4 }));
        Assert.InRange((int)gm.RTIndex, 0, 31);
        Assert.Equal((int)gm.RTIndex, (int)gm.FRTIndex);
        // Order is score, best score, generation, total generations: a new game shows 0 and 0
        // beside the saved 40 and 2.
        Assert.Equal(new[] { "0", "40", "0", "2" }, new[] { Text(scene.ScoreTracker, "ScoreText"), Text(scene.ScoreTracker, "HighScoreText"), Text(scene.GenerationTracker, "GenerationText"), Text(scene.GenerationTracker, "TotalGenerationsText") });
        // The generation panel is the one shown first; the timed swap test relies on this.
        Assert.True(scene.Object("GenPanel").activeSelf);
        Assert.False(scene.Object("ScorePanel").activeSelf);
    }

    [Theory, MemberData(nameof(Sizes))]
    public void ArrowKey_SlidesMergesOnceScoresAndAddsATileOnlyWhenSomethingMoved(int size)
    {
        Load(size);
        SetBoard((0, 0, 2));
        // A lone 2 already at the left edge cannot move, so no tile is added and the count stays
        // 1.
        Press(KeyCode.LeftArrow);
        Assert.Equal(1, Count());

        SetBoard((0, 0, 2), (0, 1, 2), (0, 2, 4));
        // Row 2 2 4 slides to 4 4: the new 4 does not merge again with the old 4, and one added
        // tile makes three.
        Press(KeyCode.LeftArrow);

        Assert.Equal(4, At(0, 0));
        Assert.Equal(4, At(0, 1));
        Assert.Equal(3, Count());
        Assert.Equal(4, (int)Get(scene.ScoreTracker, "Score"));
        // The saved best was cleared to 0, so the first score of 4 becomes the new best.
        Assert.Equal(4, PlayerPrefs.GetInt("HighScore" + size));
        Assert.Equal("4", Text(scene.ScoreTracker, "HighScoreText"));
    }

    [Theory, MemberData(nameof(Sizes))]
    public void Swipe_MovesAlongItsLongerAxisAndATapMovesNothing(int size)
    {
        Load(size);
        // In each swipe the larger offset decides: (-300, 20) takes the 2 at (1, 1) to column 0,
        // and (20, 300) takes it to row 0, because a positive y is Up.
        var swipes = new (int dx, int dy, int row, int col)[] { (-300, 20, 1, 0), (300, -20, 1, size - 1), (20, 300, 0, 1), (-20, -300, size - 1, 1) };
        foreach (var s in swipes)
        {
            SetBoard((1, 1, 2));
            scene.Swipe(new Vector2(500, 500), new Vector2(500 + s.dx, 500 + s.dy));
            Assert.Equal(2, At(s.row, s.col));
            Assert.Equal(2, Count());
        }

        SetBoard((1, 1, 2));
        // This swipe's offset is (10, -10), about 14 pixels, below the 50 that minSwipeDistance
        // starts with, so it counts as a tap.
        scene.Swipe(new Vector2(500, 500), new Vector2(510, 490));
        Assert.Equal(2, At(1, 1));
        Assert.Equal(1, Count());
    }

    [Theory, MemberData(nameof(Sizes))]
    public void AnimatedMove_StepsByDelayIgnoresKeysUntilItEndsThenAddsOneTile(int size)
    {
        Load(size, 0.1f);
        SetBoard((0, size - 1, 2));
        Press(KeyCode.LeftArrow);
        // With a 0.1 second delay, the first frame takes one step (the tile is now at size - 2),
        // and the move is still in progress.
        Assert.Equal("WaitingForMoveToEnd" + size, Get(gm, "State").ToString());
        Assert.Equal(2, At(0, size - 2));
        // 0.06 seconds is less than one delay, so no further step is taken.
        scene.Run(0.06);
        Assert.Equal(2, At(0, size - 2));

        // This press comes while the move is still running; the tile ending at column 0 shows it
        // was ignored.
        Press(KeyCode.RightArrow);
        scene.Run(0.1 * size + 0.2);

        Assert.Equal(2, At(0, 0));
        // One tile is added only once the whole move has finished.
        Assert.Equal(2, Count());
        Assert.Equal("Playing" + size, Get(gm, "State").ToString());
    }

    [Theory, MemberData(nameof(Sizes))]
    public void FullBoardWithNoEqualNeighbours_ShowsTheLostPanelAndTurnsInputOff(int size)
    {
        PlayerPrefs.SetInt("HighScore" + size, 64);
        PlayerPrefs.SetInt("Total" + size, 2);
        Load(size);
        // Left only shifts row 0 into (0, 0), and the new tile at the row's end has no equal
        // neighbour, so the board is full and lost.
        SetBoard(LosingRows(size));
        Press(KeyCode.LeftArrow);

        AssertPanel(won: false);
        // The lost panel still shows the saved 64 and 2, because the current score and generation
        // of 0 are lower.
        Assert.Equal(new[] { "0", "64", "0", "2" }, GameOverTexts());
    }

    [Theory, MemberData(nameof(Sizes))]
    public void MergeToTheWinValue_AddsAGenerationAndShowsTheWonPanel(int size)
    {
        Load(size);
        Win();

        Assert.Equal(WinValue(size), At(0, 0));
        AssertPanel(won: true);
        // The saved total was cleared, so the first win raises it from 0 to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Total" + size));
        string score = WinValue(size).ToString();
        // Score and best are both the win value, since the saved best was 0.
        Assert.Equal(new[] { score, score, "1", "1" }, GameOverTexts());
    }

    [Theory, MemberData(nameof(Sizes))]
    public void BothPanels_PostTheSavedBestsToTheBoardsLeaderboards(int size)
    {
        PlayerPrefs.SetInt("HighScore" + size, 64);
        PlayerPrefs.SetInt("Total" + size, 2);
        Load(size);
        // Opening each panel posts both saved bests, so the same pair shows up twice in the
        // reports.
        Press(KeyCode.L);
        Press(KeyCode.W);

        // The leaderboard ids are read by reflection from per-size static fields, so the test
        // follows whatever they hold.
        string hs = (string)typeof(PlayGamesController).GetField("LeaderboardHS" + size).GetValue(null);
        string tg = (string)typeof(PlayGamesController).GetField("LeaderboardTG" + size).GetValue(null);
        var posted = new KeyValuePair<string, long>[] { new(hs, 64), new(tg, 2) };
        Assert.Equal(posted.Concat(posted), Social.reports);
    }

    [Theory, MemberData(nameof(Sizes))]
    public void NewGame_ResetsScoreAndGenerationDealsTwoTilesAndTurnsInputOn(int size)
    {
        Load(size);
        Win();
        gm.NewGameButtonHandler();

        Assert.Equal(0, (int)Get(scene.ScoreTracker, "Score"));
        Assert.Equal("0", Text(scene.GenerationTracker, "GenerationText"));
        // The saved total keeps the earlier win, while the shown generation goes back to 0.
        Assert.Equal(1, PlayerPrefs.GetInt("Total" + size));
        Assert.Equal(2, Count());
        Assert.InRange((int)gm.RTIndex, 0, 31);
        Assert.Equal((int)gm.RTIndex, (int)gm.FRTIndex);
        AssertPlaying();
    }

    [Theory, MemberData(nameof(Sizes))]
    public void Continue_KeepsScoreAndGenerationAndChainsTheImageSetFromFRTIndex(int size)
    {
        Load(size);
        Win();
        for (int i = 0; i < 20; i++)
        {
            // From FRTIndex 8 the table picks RSIndex 2, 4, 6 or 7, never 0 or 5.
            gm.FRTIndex = 8;
            gm.ContinueButton();
            Assert.Contains((int)gm.RSIndex, new[] { 2, 4, 6, 7 });
            // RSIndex is RTIndex divided by 4 in integer division; for example, RTIndex 9 gives
            // RSIndex 2.
            Assert.Equal((int)gm.RSIndex, (int)gm.RTIndex / 4);
            Assert.Equal((int)gm.RTIndex, (int)gm.FRTIndex);
        }

        // Continuing keeps the win's score and its generation of 1.
        Assert.Equal(WinValue(size), (int)Get(scene.ScoreTracker, "Score"));
        Assert.Equal(1, (int)Get(scene.GenerationTracker, "GScore"));
        Assert.Equal(2, Count());
        AssertPlaying();
    }

    [Theory, MemberData(nameof(Sizes))]
    public void ScoreAndGenerationPanels_SwapEveryFourSeconds(int size)
    {
        Load(size);
        // At 3.9 seconds the first swap has not yet happened; by 4.1 seconds it has, and 4 seconds
        // later the panels swap back.
        scene.Run(3.9);
        Assert.True(scene.Object("GenPanel").activeSelf);
        scene.Run(0.2);
        Assert.True(scene.Object("ScorePanel").activeSelf);
        Assert.False(scene.Object("GenPanel").activeSelf);
        scene.Run(4);
        Assert.True(scene.Object("GenPanel").activeSelf);
        Assert.False(scene.Object("ScorePanel").activeSelf);
    }

    [Theory, MemberData(nameof(Sizes))]
    public void LAndWKeys_OpenTheLostAndWonPanelsLeavingTheBoard(int size)
    {
        Load(size);
        // The board is copied first so that the test can check that opening either panel leaves
        // every tile unchanged.
        int[] board = Numbers();
        Press(KeyCode.L);
        AssertPanel(won: false);
        Press(KeyCode.W);
        AssertPanel(won: true);

        Assert.Equal(board, Numbers());
        Assert.Equal(0, (int)Get(scene.GenerationTracker, "GScore"));
    }

    [Fact]
    public void RestartGen_ShowsGenerationZeroAndTheSavedBestAndCountsOnFromZero()
    {
        Load(3);
        Win();
        ((dynamic)scene.GenerationTracker).RestartGen();

        Assert.Equal("0", Text(scene.GenerationTracker, "GenerationText"));
        // The saved total of 1 from the first win stays on show.
        Assert.Equal("1", Text(scene.GenerationTracker, "TotalGenerationsText"));

        gm.ContinueButton();
        Win();
        // The next win counts from 0 again, showing 1 rather than 2.
        Assert.Equal("1", Text(scene.GenerationTracker, "GenerationText"));
    }

    // ============================== the rules ==============================

    public static TheoryData<int, float> SizesAndDelays()
    {
        var data = new TheoryData<int, float>();
        foreach (int size in Sizes)
        {
            // Each size runs with an instant move and with a 0.05 second delay per step, so the
            // result is checked both ways.
            data.Add(size, 0f);
            data.Add(size, 0.05f);
        }
        return data;
    }

    [Theory, MemberData(nameof(SizesAndDelays))]
    public void EachDirection_SlidesTowardItsSideAndMergesTheNearestPairFirst(int size, float delay)
    {
        Load(size, delay);
        int last = size - 1;
        var moves = new[]
        {
            (KeyCode.LeftArrow, new[] { (0, 0), (0, 1), (0, 2) }),
            (KeyCode.RightArrow, new[] { (0, last), (0, last - 1), (0, last - 2) }),
            (KeyCode.UpArrow, new[] { (0, 0), (1, 0), (2, 0) }),
            (KeyCode.DownArrow, new[] { (last, 0), (last - 1, 0), (last - 2, 0) }),
        };
        foreach (var (key, line) in moves)
        {
            // The line is 2 2 2 read from the side it slides to; it ends as 4 2.
            SetBoard(line.Select(p => (p.Item1, p.Item2, 2)).ToArray());
            Press(key);
            // A whole second is enough for a delayed move to finish before the board is read.
            scene.Run(1);
            Assert.Equal(4, At(line[0].Item1, line[0].Item2));
            Assert.Equal(2, At(line[1].Item1, line[1].Item2));
            // The merged 4, the leftover 2 and one added tile.
            Assert.Equal(3, Count());
        }
    }

    [Theory, MemberData(nameof(Sizes))]
    public void FullBoardWithAnEqualPairInAColumnOrARow_IsNotLost(int size)
    {
        Load(size);
        // Left brings 32 to row 0 above the 32 at (1, 0): an equal pair in a column.
        SetBoard(LosingRows(size).Where(t => (t.r, t.c) != (1, 0)).Append((1, 0, 32)).ToArray());
        Press(KeyCode.LeftArrow);
        // After the move and its added tile the board has no empty cell, yet the game-over panel
        // stays hidden.
        Assert.Equal(0, Count(0));
        Assert.False(scene.Object("GameOverPanel").activeSelf);

        // The losing board turned a quarter, with 128 at (1, 1) and (1, 2): an equal pair in a row.
        SetBoard(LosingRows(size).Select(t => (t.c, t.r, t.c == 1 && t.r is 1 or 2 ? 128 : t.n)).ToArray());
        Press(KeyCode.UpArrow);
        Assert.Equal(0, Count(0));
        Assert.False(scene.Object("GameOverPanel").activeSelf);
    }

    [Theory]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    public void MergeTo256_WinsOnlyOnTheThreeByThreeBoard(int size)
    {
        Load(size);
        // On these boards the win value is 2048, so a merge to 256 ends nothing.
        SetBoard((0, 0, 128), (0, 1, 128));
        Press(KeyCode.LeftArrow);

        Assert.Equal(256, At(0, 0));
        Assert.False(scene.Object("GameOverPanel").activeSelf);
        // No win means no generation is added.
        Assert.Equal(0, (int)Get(scene.GenerationTracker, "GScore"));
    }

    [Theory, MemberData(nameof(Sizes))]
    public void SavedBests_AreKeptWhenTheCurrentValuesStayBelowThem(int size)
    {
        PlayerPrefs.SetInt("HighScore" + size, 10000);
        PlayerPrefs.SetInt("Total" + size, 5);
        Load(size);
        Win();

        // The current score and generation 1 are shown beside saved bests of 10000 and 5, which
        // are higher.
        Assert.Equal(new[] { WinValue(size).ToString(), "10000", "1", "5" }, GameOverTexts());
        Assert.Equal("10000", Text(scene.ScoreTracker, "HighScoreText"));
        Assert.Equal("5", Text(scene.GenerationTracker, "TotalGenerationsText"));
        Assert.Equal(10000, PlayerPrefs.GetInt("HighScore" + size));
        // Neither saved value was overwritten by the lower current value.
        Assert.Equal(5, PlayerPrefs.GetInt("Total" + size));
    }

    // ============================== helpers ==============================

    private void Load(int size, float delay = 0, System.Action beforeStart = null)
    {
        // n is set first because Get and Win read it.
        n = size;
        scene = new BoardScene(size, delay);
        gm = scene.GameManager;
        // This runs after the scene is built but before its first frame, so the first frame's
        // Start sees whatever it set.
        beforeStart?.Invoke();
        scene.Frame();
    }

    private void Press(KeyCode key)
    {
        // A pressed key holds only for the next frame, so each press is used by exactly one frame.
        Input.PressKey(key);
        scene.Frame();
    }

    private static int WinValue(int size)
    {
        // The 3 by 3 board wins at 256; every larger board wins at 2048.
        return size == 3 ? 256 : 2048;
    }

    private void Win()
    {
        // Two halves side by side in row 0, such as 1024 and 1024 on a 5 by 5 board, merge on Left
        // into the win value at (0, 0).
        SetBoard((0, 0, WinValue(n) / 2), (0, 1, WinValue(n) / 2));
        Press(KeyCode.LeftArrow);
    }

    /// <summary>
    /// A full board but for (0, 0) on which Left merges nothing and leaves one cell at the end of
    /// row 0, whose new 2 or 4 has no equal neighbour: row 0 alternates 32 and 64, the rest 8 and 16.
    /// </summary>
    private static (int r, int c, int n)[] LosingRows(int size)
    {
        var cells = new List<(int, int, int)>();
        for (int r = 0; r < size; r++)
        {
            for (int c = 0; c < size; c++)
            {
                if (r == 0 && c > 0)
                {
                    // For size 5, row 0 is empty, 32, 64, 32, 64; after Left, 32 sits above the 16
                    // at (1, 0).
                    cells.Add((r, c, c % 2 == 1 ? 32 : 64));
                }
                else if (r > 0)
                {
                    // A checkerboard: row 1 reads 16, 8, 16, and so on, so no two neighbours are
                    // equal.
                    cells.Add((r, c, (r + c) % 2 == 0 ? 8 : 16));
                }
            }
        }
        return cells.ToArray();
    }

    private void AssertPanel(bool won)
    {
        // The won and lost texts, images and buttons are mutually exclusive, and both input
        // managers are off while the panel is shown.
        Assert.True(scene.Object("GameOverPanel").activeSelf);
        Assert.Equal(won, scene.Object("YouWonText").activeSelf);
        Assert.Equal(won, scene.Object("YouWonImage").activeSelf);
        Assert.Equal(!won, scene.Object("YouLostText").activeSelf);
        Assert.Equal(!won, scene.Object("YouLostImage").activeSelf);
        Assert.Equal(won, scene.Object("ContinueGameButton").activeSelf);
        Assert.Equal(!won, scene.Object("RestartButton").activeSelf);
        Assert.False(scene.InputManager.enabled);
        Assert.False(scene.TouchInputManager.enabled);
    }

    private void AssertPlaying()
    {
        Assert.False(scene.Object("GameOverPanel").activeSelf);
        Assert.True(scene.InputManager.enabled);
        Assert.True(scene.TouchInputManager.enabled);
    }

    private string[] GameOverTexts()
    {
        // The order is score, best score, generation, total generations, matching the expected
        // arrays in the tests.
        return new[] { "GameOverScoreText", "GameOverHighScoreText", "GOGenScoreText", "GOTotalGenScoreText" }.Select(f => Text(scene.GameManager, f)).ToArray();
    }

    private string Text(MonoBehaviour component, string field)
    {
        return scene.Text(component, field);
    }

    /// <summary>A field or property of a per-size class, such as "Score" for Score5 of ScoreTracker5.</summary>
    private object Get(object component, string name)
    {
        System.Type type = component.GetType();
        // A property is looked up before a field, because some per-size members are properties and
        // others are fields.
        PropertyInfo property = type.GetProperty(name + n);
        if (property != null)
        {
            return property.GetValue(component);
        }
        return type.GetField(name + n).GetValue(component);
    }

    private void SetBoard(params (int r, int c, int n)[] cells)
    {
        // Every tile is zeroed first, so only the listed cells hold numbers; row 0 is the side Up
        // slides toward.
        foreach (dynamic tile in scene.Tiles)
        {
            tile.Number = 0;
        }
        foreach (var (r, c, number) in cells)
        {
            ((dynamic)scene.Tiles[r, c]).Number = number;
        }
    }

    private int At(int r, int c)
    {
        return ((dynamic)scene.Tiles[r, c]).Number;
    }

    private int[] Numbers()
    {
        return scene.Tiles.Cast<dynamic>().Select(t => (int)t.Number).ToArray();
    }

    private int Count(int? number = null)
    {
        // With no argument it counts tiles that hold a number; Count(0) counts empty cells
        // instead.
        return Numbers().Count(x => number == null ? x != 0 : x == number);
    }
}

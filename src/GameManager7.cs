/*
 * Runs a 7×7 sliding-tile merge game in Unity. Start places every Tile7 in the scene into AllTiles
 * by its own indRow and indCol, builds the seven columns and seven rows from those same tile
 * objects, clears them and spawns two tiles. Move takes a MoveDirection7, clears the per-turn
 * merge flags and applies MakeOneMoveDownIndex or MakeOneMoveUpIndex to every line until nothing
 * changes. It does this either in one frame or, when delay is positive, through one coroutine per
 * line that MoveCoroutine waits on through lineMoveComplete. After any change it rebuilds
 * EmptyTiles, spawns one tile and asks CanMove whether to show the loss panel; a merge reaching
 * 2048 shows the win panel instead. Start, NewGameButtonHandler and ContinueButton also choose
 * RIndex, RSIndex, RTIndex and FRTIndex, and ContinueButton bases its choice on the previous
 * FRTIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The win, loss and reset paths toggle InputManager7 and TouchInputManager7 through
/// GetComponentInParent, so both components must sit on this object or one of its parents.
/// </summary>
public class GameManager7 : MonoBehaviour
{
    [Header("Game Functions")]
    [Space(10)]
    public GameState7 State7;
    /// <summary>
    /// Move resets this to false, and any single step sets it to true, including steps taken inside
    /// the line coroutines. It decides whether a move spawns a new tile and runs the game-over
    /// check.
    /// </summary>
    private bool moveMade;

    [Range(0f, 2f)]
    public float delay;

    /// <summary>
    /// One flag per line, indexed by the line's position in rows or columns. A line coroutine
    /// clears its flag when it starts and sets it when its line can no longer move, and
    /// MoveCoroutine polls all seven. Every flag starts true so nothing is pending before the first
    /// move.
    /// </summary>
    public bool[] lineMoveComplete = { true, true, true, true, true, true, true };

    [Header("GameOver Components")]

    [Space(10)]
    public GameObject GameOverPanel;
    public GameObject ScorePanel, GenPanel;
    /// <summary>
    /// YouWon and GameOver use the same panel but swap which image, text and button are visible: a
    /// win shows ContinueGameButton and a loss shows RestartButton.
    /// </summary>
    public GameObject YouWonImage, YouWonText, YouLostImage, YouLostText, RestartButton, ContinueGameButton;
    public Text GameOverScoreText, GameOverHighScoreText, GOGenScoreText, GOTotalGenScoreText;

    [Header("Image Array Numbers")]
    [Space(10)]
    public int RIndex;
    public int RSIndex;
    public int RTIndex;
    public int FRTIndex;


    [Header("Audio")]
    [Space(10)]
    public AudioSource MergeSound;

    /// <summary>
    /// While true, the next ChangeScorePanels call hides ScorePanel and shows GenPanel; while
    /// false, it does the reverse.
    /// </summary>
    private bool ChangePanel = true;

    /// <summary>
    /// Indexed [row, column] from each tile's indRow and indCol. Every cell must be filled by a
    /// scene tile before Start builds the line arrays, or that slot stays null.
    /// </summary>
    private Tile7[,] AllTiles = new Tile7[7, 7];

    /// <summary>
    /// columns[c] holds column c from row 0 to row 6, and rows[r] holds row r from column 0 to
    /// column 6. Both hold the same Tile7 objects as AllTiles, so changing Number through a line
    /// changes the grid.
    /// </summary>
    private List<Tile7[]> columns = new List<Tile7[]>();
    private List<Tile7[]> rows = new List<Tile7[]>();

    /// <summary>
    /// Holds the cells Generate may fill. Generate removes each tile it fills, and UpdateEmptyTiles
    /// rebuilds the list after every move that changed the board, so CanMove can trust its count
    /// right after a spawn.
    /// </summary>
    private List<Tile7> EmptyTiles = new List<Tile7>();

    // Use this for initialization
    void Start()
    {

        // FindObjectsOfType returns the tiles in no set order, so each tile is placed by its own
        // indices rather than by its position in this array.
        Tile7[] AllTilesInScene = FindObjectsOfType<Tile7>();
        foreach (var tile in AllTilesInScene)
        {
            // Clearing every tile first puts all of them into EmptyTiles, so the two Generate
            // calls below choose from the whole board.
            tile.Number = 0;

            AllTiles[tile.indRow, tile.indCol] = tile;

            EmptyTiles.Add(tile);
        }

        //Columns
        columns.Add(new Tile7[] { AllTiles[0, 0], AllTiles[1, 0], AllTiles[2, 0], AllTiles[3, 0], AllTiles[4, 0], AllTiles[5, 0], AllTiles[6, 0] });

        columns.Add(new Tile7[] { AllTiles[0, 1], AllTiles[1, 1], AllTiles[2, 1], AllTiles[3, 1], AllTiles[4, 1], AllTiles[5, 1], AllTiles[6, 1] });

        columns.Add(new Tile7[] { AllTiles[0, 2], AllTiles[1, 2], AllTiles[2, 2], AllTiles[3, 2], AllTiles[4, 2], AllTiles[5, 2], AllTiles[6, 2] });

        columns.Add(new Tile7[] { AllTiles[0, 3], AllTiles[1, 3], AllTiles[2, 3], AllTiles[3, 3], AllTiles[4, 3], AllTiles[5, 3], AllTiles[6, 3] });

        columns.Add(new Tile7[] { AllTiles[0, 4], AllTiles[1, 4], AllTiles[2, 4], AllTiles[3, 4], AllTiles[4, 4], AllTiles[5, 4], AllTiles[6, 4] });

        columns.Add(new Tile7[] { AllTiles[0, 5], AllTiles[1, 5], AllTiles[2, 5], AllTiles[3, 5], AllTiles[4, 5], AllTiles[5, 5], AllTiles[6, 5] });

        columns.Add(new Tile7[] { AllTiles[0, 6], AllTiles[1, 6], AllTiles[2, 6], AllTiles[3, 6], AllTiles[4, 6], AllTiles[5, 6], AllTiles[6, 6] });

        //Rows
        rows.Add(new Tile7[] { AllTiles[0, 0], AllTiles[0, 1], AllTiles[0, 2], AllTiles[0, 3], AllTiles[0, 4], AllTiles[0, 5], AllTiles[0, 6] });

        rows.Add(new Tile7[] { AllTiles[1, 0], AllTiles[1, 1], AllTiles[1, 2], AllTiles[1, 3], AllTiles[1, 4], AllTiles[1, 5], AllTiles[1, 6] });

        rows.Add(new Tile7[] { AllTiles[2, 0], AllTiles[2, 1], AllTiles[2, 2], AllTiles[2, 3], AllTiles[2, 4], AllTiles[2, 5], AllTiles[2, 6] });

        rows.Add(new Tile7[] { AllTiles[3, 0], AllTiles[3, 1], AllTiles[3, 2], AllTiles[3, 3], AllTiles[3, 4], AllTiles[3, 5], AllTiles[3, 6] });

        rows.Add(new Tile7[] { AllTiles[4, 0], AllTiles[4, 1], AllTiles[4, 2], AllTiles[4, 3], AllTiles[4, 4], AllTiles[4, 5], AllTiles[4, 6] });

        rows.Add(new Tile7[] { AllTiles[5, 0], AllTiles[5, 1], AllTiles[5, 2], AllTiles[5, 3], AllTiles[5, 4], AllTiles[5, 5], AllTiles[5, 6] });

        rows.Add(new Tile7[] { AllTiles[6, 0], AllTiles[6, 1], AllTiles[6, 2], AllTiles[6, 3], AllTiles[6, 4], AllTiles[6, 5], AllTiles[6, 6] });

        // Integer Random.Range excludes its upper bound, so RIndex is 0, 1 or 2. Band 0 gives
        // RSIndex 0, band 1 gives 1..3 and band 2 gives 4..7; for example, RIndex 2 with RSIndex 5
        // leads to RTIndex 20..23.
        RIndex = Random.Range(0, 3);

        if (RIndex == 0)
        {
            RSIndex = 0;
        }
        else if (RIndex == 1)
        {
            RSIndex = Random.Range(1, 4);
        }
        else if (RIndex == 2)
        {
            RSIndex = Random.Range(4, 8);
        }

        // Uses the same mapping as PickRTIndex: RTIndex is 4×RSIndex plus a random 0..3. Since
        // RSIndex is always 0..7 here, the default branch is not reached from Start.
        switch (RSIndex)
        {
            case 0:
                RTIndex = Random.Range(0, 4);
                break;
            case 1:
                RTIndex = Random.Range(4, 8);
                break;
            case 2:
                RTIndex = Random.Range(8, 12);
                break;
            case 3:
                RTIndex = Random.Range(12, 16);
                break;
            case 4:
                RTIndex = Random.Range(16, 20);
                break;
            case 5:
                RTIndex = Random.Range(20, 24);
                break;
            case 6:
                RTIndex = Random.Range(24, 28);
                break;
            case 7:
                RTIndex = Random.Range(28, 32);
                break;
            default:
                Debug.LogError("Check the numbers!");
                break;
        }

        // Copied so that ContinueButton can later read the value chosen at the most recent setup.
        FRTIndex = RTIndex;

        // The two calls fill two different tiles, because Generate removes each tile it fills from
        // EmptyTiles.
        Generate();
        Generate();
        // Calls ChangeScorePanels at once and then every 4 seconds, so each panel shows for 4
        // seconds in turn, GenPanel first. The method is found by its name string, so renaming it
        // would stop the calls without a compile error.
        InvokeRepeating("ChangeScorePanels", 0.0f, 4f);
    }


    /// <summary>
    /// Reached from a merge inside MakeOneMoveDownIndex or MakeOneMoveUpIndex, or from the W key in
    /// Update. The current Move keeps running afterwards and may still spawn a tile. Its game-over
    /// check then sees GameOverPanel active and does not replace the win screen.
    /// </summary>
    private void YouWon()
    {
        // Disabling both input components stops further Move calls while the panel is open;
        // NewGameButtonHandler and ContinueButton enable them again.
        GetComponentInParent<InputManager7>().enabled = false;
        GetComponentInParent<TouchInputManager7>().enabled = false;

        GameOverPanel.SetActive(true);
        YouLostImage.SetActive(false);
        YouWonImage.SetActive(true);
        YouLostText.SetActive(false);
        YouWonText.SetActive(true);
        RestartButton.SetActive(false);
        ContinueGameButton.SetActive(true);

        // The score texts come from the two tracker singletons and the stored "HighScore7" and
        // "Total7" PlayerPrefs; PlayerPrefs.GetInt returns 0 for a key that was never written.
        GameOverScoreText.text = ScoreTracker7.Instance.Score7.ToString();
        GameOverHighScoreText.text = PlayerPrefs.GetInt("HighScore7").ToString();
        GOGenScoreText.text = GenerationTracker7.Instance.GScore7.ToString();
        GOTotalGenScoreText.text = PlayerPrefs.GetInt("Total7").ToString();

        // The leaderboards receive the stored PlayerPrefs values, not the current Score7 or
        // GScore7.
        PlayGamesController.PostToLeaderboardHS7(PlayerPrefs.GetInt("HighScore7"));
        PlayGamesController.PostToLeaderboardTG7(PlayerPrefs.GetInt("Total7"));
    }

    /// <summary>
    /// Same steps as YouWon, but shows the loss image and text and RestartButton. Reached when a
    /// move leaves the board with no possible move, or from the L key in Update.
    /// </summary>
    private void GameOver()
    {
        GetComponentInParent<InputManager7>().enabled = false;
        GetComponentInParent<TouchInputManager7>().enabled = false;

        GameOverPanel.SetActive(true);
        YouLostImage.SetActive(true);
        YouWonImage.SetActive(false);
        YouLostText.SetActive(true);
        YouWonText.SetActive(false);
        RestartButton.SetActive(true);
        ContinueGameButton.SetActive(false);

        GameOverScoreText.text = ScoreTracker7.Instance.Score7.ToString();
        GameOverHighScoreText.text = PlayerPrefs.GetInt("HighScore7").ToString();
        GOGenScoreText.text = GenerationTracker7.Instance.GScore7.ToString();
        GOTotalGenScoreText.text = PlayerPrefs.GetInt("Total7").ToString();

        PlayGamesController.PostToLeaderboardHS7(PlayerPrefs.GetInt("HighScore7"));
        PlayGamesController.PostToLeaderboardTG7(PlayerPrefs.GetInt("Total7"));
    }

    private void ChangeScorePanels()
    {

        // Each call flips both panels and the flag. The else branch always holds whenever the
        // first test fails.
        if (ChangePanel)
        {
            ScorePanel.SetActive(false);
            GenPanel.SetActive(true);
            ChangePanel = false;
        }
        else if (!ChangePanel)
        {
            ScorePanel.SetActive(true);
            GenPanel.SetActive(false);
            ChangePanel = true;
        }
    }

    /// <summary>
    /// Returns true at once if any empty tile exists. Otherwise it compares vertical neighbours
    /// ([j,i] with [j+1,i]) and then horizontal neighbours for equal Numbers; for example, a full
    /// board with two 8s in rows 3 and 4 of one column still returns true. Both line lists have
    /// seven entries, so these bounds cover every adjacent pair.
    /// </summary>
    private bool CanMove()
    {
        if (EmptyTiles.Count > 0)
        {
            return true;
        }

        for (int i = 0; i < columns.Count; i++)
        {
            for (int j = 0; j < rows.Count - 1; j++)
            {
                if (AllTiles[j, i].Number == AllTiles[j + 1, i].Number)
                {
                    return true;
                }
            }
        }

        for (int i = 0; i < rows.Count; i++)
        {
            for (int j = 0; j < columns.Count - 1; j++)
            {
                if (AllTiles[i, j].Number == AllTiles[i, j + 1].Number)
                {
                    return true;
                }
            }
        }

        return false;

    }
    /// <summary>
    /// Clears both tracker scores, unlike ContinueButton, then resets the board and chooses new
    /// indices the same way Start does. It does not restart the InvokeRepeating timer that Start
    /// began.
    /// </summary>
    public void NewGameButtonHandler()
    {
        ScoreTracker7.Instance.Score7 = 0;
        GenerationTracker7.Instance.GScore7 = 0;

        GameOverPanel.SetActive(false);

        EmptyTiles.Clear();

        // A foreach over the 2D array visits all 49 cells, so every tile is zeroed and listed as
        // empty before the two spawns.
        foreach (var tile in AllTiles)
        {
            tile.Number = 0;

            AllTiles[tile.indRow, tile.indCol] = tile;


            EmptyTiles.Add(tile);
        }

        // Same banded choice as in Start: RIndex 0..2, then RSIndex 0, 1..3 or 4..7.
        RIndex = Random.Range(0, 3);

        if (RIndex == 0)
        {
            RSIndex = 0;
        }
        else if (RIndex == 1)
        {
            RSIndex = Random.Range(1, 4);
        }
        else if (RIndex == 2)
        {
            RSIndex = Random.Range(4, 8);
        }

        switch (RSIndex)
        {
            case 0:
                RTIndex = UnityEngine.Random.Range(0, 4);
                break;
            case 1:
                RTIndex = UnityEngine.Random.Range(4, 8);
                break;
            case 2:
                RTIndex = UnityEngine.Random.Range(8, 12);
                break;
            case 3:
                RTIndex = UnityEngine.Random.Range(12, 16);
                break;
            case 4:
                RTIndex = UnityEngine.Random.Range(16, 20);
                break;
            case 5:
                RTIndex = UnityEngine.Random.Range(20, 24);
                break;
            case 6:
                RTIndex = UnityEngine.Random.Range(24, 28);
                break;
            case 7:
                RTIndex = UnityEngine.Random.Range(28, 32);
                break;
            default:
                Debug.LogError("Check the numbers!");
                break;
        }

        FRTIndex = RTIndex;

        Generate();
        Generate();

        GetComponentInParent<InputManager7>().enabled = true;
        GetComponentInParent<TouchInputManager7>().enabled = true;

    }

    /// <summary>
    /// Sets RTIndex to 4×RandNumber plus a random 0..3; for example, 6 gives 24..27. A value
    /// outside 0..7 logs an error and leaves RTIndex unchanged, but FRTIndex still copies it.
    /// </summary>
    public void PickRTIndex(int RandNumber)
    {
        switch (RandNumber)
        {
            case 0:
                RTIndex = UnityEngine.Random.Range(0, 4);
                break;
            case 1:
                RTIndex = UnityEngine.Random.Range(4, 8);
                break;
            case 2:
                RTIndex = UnityEngine.Random.Range(8, 12);
                break;
            case 3:
                RTIndex = UnityEngine.Random.Range(12, 16);
                break;
            case 4:
                RTIndex = UnityEngine.Random.Range(16, 20);
                break;
            case 5:
                RTIndex = UnityEngine.Random.Range(20, 24);
                break;
            case 6:
                RTIndex = UnityEngine.Random.Range(24, 28);
                break;
            case 7:
                RTIndex = UnityEngine.Random.Range(28, 32);
                break;
            default:
                Debug.LogError("Check the numbers!");
                break;
        }

        FRTIndex = RTIndex;
    }
    /// <summary>
    /// Clears the board but keeps Score7 and GScore7. It then picks the next RSIndex from a table
    /// keyed by the previous FRTIndex and hands it to PickRTIndex, which sets both RTIndex and
    /// FRTIndex for the next round.
    /// </summary>
    public void ContinueButton()
    {
        GameOverPanel.SetActive(false);

        EmptyTiles.Clear();

        foreach (var tile in AllTiles)
        {
            tile.Number = 0;

            AllTiles[tile.indRow, tile.indCol] = tile;


            EmptyTiles.Add(tile);
        }

        // Each case's label "a, b" is FRTIndex / 4 and FRTIndex % 4. For example, case 13 is 3, 1.
        // Every branch passes an RSIndex in 0..7, so PickRTIndex never hits its default from here.
        switch (FRTIndex)
        {
            case 0: // 0, 0
                // Three equally likely branches give RSIndex 0, RSIndex 1, or 6 or 7, so RTIndex
                // lands in 0..7 or 24..31.
                RIndex = UnityEngine.Random.Range(0, 3);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    RSIndex = 1;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(6, 8);
                    PickRTIndex(RSIndex);
                }
                break;
            case 1: // 0, 1
                RIndex = UnityEngine.Random.Range(0, 3);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    RSIndex = 1;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    // Random.Range(3, 6) yields 3, 4 or 5, and turning 4 into 5 leaves 3 one time
                    // in three and 5 two times in three.
                    RSIndex = Random.Range(3, 6);
                    if (RSIndex == 4)
                    {
                        RSIndex = RSIndex + 1;
                    }
                    PickRTIndex(RSIndex);
                }
                break;
            case 2: // 0, 2
                RIndex = UnityEngine.Random.Range(0, 3);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);                // 0, 1, 2, 3
                }
                else if (RIndex == 1)
                {
                    RSIndex = 1;
                    PickRTIndex(RSIndex);                //              4, 5, 6, 7
                }
                else if (RIndex == 2)
                {
                    // Random.Range(2, 5) yields 2, 3 or 4, and turning 3 into 4 leaves 2 one time
                    // in three and 4 two times in three.
                    RSIndex = Random.Range(2, 5);
                    if (RSIndex == 3)
                    {
                        RSIndex = RSIndex + 1;
                    }
                    PickRTIndex(RSIndex);
                }
                break;
            case 3: // 0, 3
                // Random.Range(0, 2) gives only 0 or 1, so this case can only lead to RSIndex 0 or
                // 1 and RTIndex 0..7.
                RIndex = UnityEngine.Random.Range(0, 2);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    RSIndex = 1;
                    PickRTIndex(RSIndex);
                }
                break;
            case 4: // 1, 0
                RIndex = UnityEngine.Random.Range(0, 3);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    RSIndex = 1;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(6, 8);
                    PickRTIndex(RSIndex);
                }
                break;
            case 5: // 1, 1
                RIndex = UnityEngine.Random.Range(0, 3);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    // Random.Range(1, 4) yields 1, 2 or 3, and turning 2 into 3 leaves 1 one time
                    // in three and 3 two times in three.
                    RSIndex = Random.Range(1, 4);
                    if (RSIndex == 2)
                    {
                        RSIndex = RSIndex + 1;
                    }
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 5;
                    PickRTIndex(RSIndex);
                }
                break;
            case 6: // 1, 2
                RIndex = UnityEngine.Random.Range(0, 3);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);                // 0, 1, 2, 3
                }
                else if (RIndex == 1)
                {
                    // Random.Range(1, 3) gives RSIndex 1 or 2.
                    RSIndex = Random.Range(1, 3);
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 4;
                    PickRTIndex(RSIndex);
                }
                break;
            case 7: // 1, 3
                RIndex = UnityEngine.Random.Range(0, 2);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    RSIndex = 1;
                    PickRTIndex(RSIndex);
                }
                break;
            case 8: // 2, 0
                // RIndex starts at 1 here, so RSIndex 0 and RTIndex 0..3 are not possible from
                // this case.
                RIndex = UnityEngine.Random.Range(1, 3);
                if (RIndex == 1)
                {
                    RSIndex = 2;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    // Random.Range(4, 8) yields 4..7, and turning 5 into 6 makes 6 come up half
                    // the time, with 4 and 7 a quarter each.
                    RSIndex = Random.Range(4, 8);
                    if (RSIndex == 5)
                    {
                        RSIndex = RSIndex + 1;
                    }
                    PickRTIndex(RSIndex);
                }
                break;
            case 9: // 2, 1
                RIndex = UnityEngine.Random.Range(1, 3);

                if (RIndex == 1)
                {
                    // Either RSIndex 2 or 3, so RTIndex 8..15; the other branch gives 4 or 5, so
                    // RTIndex 16..23.
                    RSIndex = Random.Range(2, 4);
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(4, 6);
                    PickRTIndex(RSIndex);
                }
                break;
            case 10: // 2, 2
                RIndex = UnityEngine.Random.Range(1, 3);

                if (RIndex == 1)
                {
                    RSIndex = 2;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 4;
                    PickRTIndex(RSIndex);
                }
                break;
            case 11: // 2, 3
                RIndex = UnityEngine.Random.Range(0, 3);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    RSIndex = Random.Range(1, 3);
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 4;
                    PickRTIndex(RSIndex);
                }
                break;
            case 12: // 3, 0
                RIndex = UnityEngine.Random.Range(1, 3);

                if (RIndex == 1)
                {
                    RSIndex = 3;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    // Random.Range(5, 8) gives RSIndex 5, 6 or 7, so RTIndex 20..31.
                    RSIndex = Random.Range(5, 8);
                    PickRTIndex(RSIndex);
                }
                break;
            case 13: // 3, 1
                RIndex = UnityEngine.Random.Range(1, 3);

                if (RIndex == 1)
                {
                    RSIndex = 3;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 5;
                    PickRTIndex(RSIndex);
                }
                break;
            case 14: // 3, 2
                RIndex = UnityEngine.Random.Range(1, 3);

                if (RIndex == 1)
                {
                    RSIndex = Random.Range(2, 4);
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(4, 6);
                    PickRTIndex(RSIndex);
                }
                break;
            case 15: // 3, 3
                RIndex = UnityEngine.Random.Range(0, 3);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    RSIndex = Random.Range(1, 4);
                    if (RSIndex == 2)
                    {
                        RSIndex = RSIndex + 1;
                    }
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 5;
                    PickRTIndex(RSIndex);
                }
                break;
            case 16: // 4, 0
                RIndex = UnityEngine.Random.Range(1, 3);

                if (RIndex == 1)
                {
                    RSIndex = 2;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(4, 8);
                    if (RSIndex == 5)
                    {
                        RSIndex = RSIndex + 1;
                    }
                    PickRTIndex(RSIndex);
                }
                break;
            case 17: // 4, 1
                RIndex = UnityEngine.Random.Range(1, 3);

                if (RIndex == 1)
                {
                    RSIndex = Random.Range(2, 4);
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(4, 6);
                    PickRTIndex(RSIndex);
                }
                break;
            case 18: // 4, 2
                RIndex = UnityEngine.Random.Range(1, 3);

                if (RIndex == 1)
                {
                    RSIndex = 2;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 4;
                    PickRTIndex(RSIndex);
                }
                break;
            case 19: // 4, 3
                RIndex = UnityEngine.Random.Range(0, 3);

                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    RSIndex = Random.Range(1, 3);
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 4;
                    PickRTIndex(RSIndex);
                }
                break;
            case 20: // 5, 0
                RIndex = UnityEngine.Random.Range(1, 3);

                if (RIndex == 1)
                {
                    RSIndex = 3;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(5, 8);
                    PickRTIndex(RSIndex);
                }
                break;
            case 21: // 5, 1
                RIndex = UnityEngine.Random.Range(1, 3);

                if (RIndex == 1)
                {
                    RSIndex = 3;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 5;
                    PickRTIndex(RSIndex);
                }
                break;
            case 22: // 5, 2
                RIndex = UnityEngine.Random.Range(1, 3);

                if (RIndex == 1)
                {
                    RSIndex = Random.Range(2, 4);
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(4, 6);
                    PickRTIndex(RSIndex);
                }
                break;
            case 23: // 5, 3
                RIndex = UnityEngine.Random.Range(0, 3);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    RSIndex = Random.Range(1, 4);
                    if (RSIndex == 2)
                    {
                        RSIndex = RSIndex + 1;
                    }
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 5;
                    PickRTIndex(RSIndex);
                }
                break;
            case 24: // 6, 0
                // RIndex is fixed at 2, so the branch always runs and RSIndex is 6 or 7, giving
                // RTIndex 24..31.
                RIndex = 2;
                if (RIndex == 2)
                {
                    RSIndex = Random.Range(6, 8);
                    PickRTIndex(RSIndex);
                }
                break;
            case 25: // 6, 1
                RIndex = UnityEngine.Random.Range(1, 3);
                if (RIndex == 1)
                {
                    RSIndex = 3;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(5, 8);
                    PickRTIndex(RSIndex);
                }
                break;
            case 26: // 6, 2
                RIndex = UnityEngine.Random.Range(1, 3);
                if (RIndex == 1)
                {
                    RSIndex = 2;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(4, 8);
                    if (RSIndex == 5)
                    {
                        RSIndex = RSIndex + 1;
                    }
                    PickRTIndex(RSIndex);
                }
                break;
            case 27: // 6, 3
                RIndex = UnityEngine.Random.Range(0, 3);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    RSIndex = 1;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(6, 8);
                    PickRTIndex(RSIndex);
                }
                break;
            case 28: // 7, 0
                // Same fixed choice as case 24: RSIndex 6 or 7, so RTIndex 24..31.
                RIndex = 2;
                if (RIndex == 2)
                {
                    RSIndex = Random.Range(6, 8);
                    PickRTIndex(RSIndex);
                }
                break;
            case 29: // 7, 1
                RIndex = UnityEngine.Random.Range(1, 3);
                if (RIndex == 1)
                {
                    RSIndex = 3;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(5, 8);
                    PickRTIndex(RSIndex);
                }
                break;
            case 30: // 7, 2
                RIndex = UnityEngine.Random.Range(1, 3);
                if (RIndex == 1)
                {
                    RSIndex = 2;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(4, 8);
                    if (RSIndex == 5)
                    {
                        RSIndex = RSIndex + 1;
                    }
                    PickRTIndex(RSIndex);
                }
                break;
            case 31: // 7, 3
                RIndex = UnityEngine.Random.Range(0, 3);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    RSIndex = 1;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(6, 8);
                    PickRTIndex(RSIndex);
                }
                break;
            default:
                // Every shown assignment keeps FRTIndex within 0..31, so this branch only logs if
                // FRTIndex was set elsewhere. In that case all indices keep their old values.
                Debug.LogError("Check the numbers!");
                break;
        }

        // Two fresh tiles on the cleared board, while the carried-over scores remain.
        Generate();
        Generate();

        GetComponentInParent<InputManager7>().enabled = true;
        GetComponentInParent<TouchInputManager7>().enabled = true;
    }

    /// <summary>
    /// Takes one step toward index 0 and returns true, or returns false when the line is settled.
    /// Scanning upward, the first empty cell with a tile just above it gets that tile, or the first
    /// equal pair with neither cell flagged merges. Move repeats this until it returns false.
    /// Example: [0,2,2,4] becomes [2,0,2,4], then [2,2,0,4], then [4,0,0,4] with cell 0 flagged,
    /// then [4,0,4,0], then [4,4,0,0]; the flag on cell 0 keeps the two 4s from merging again.
    /// </summary>
    bool MakeOneMoveDownIndex(Tile7[] LineOfTiles)
    {
        for (int i = 0; i < LineOfTiles.Length - 1; i++)
        {
            // A slide copies Number but not mergedThisTurn, so the flag stays with the cell rather
            // than following the value.
            if (LineOfTiles[i].Number == 0 && LineOfTiles[i + 1].Number != 0)
            {
                LineOfTiles[i].Number = LineOfTiles[i + 1].Number;
                LineOfTiles[i + 1].Number = 0;

                return true;
            }

            if (LineOfTiles[i].Number != 0 &&
                LineOfTiles[i].Number == LineOfTiles[i + 1].Number &&
                !LineOfTiles[i].mergedThisTurn &&
                !LineOfTiles[i + 1].mergedThisTurn)
            {
                // The number doubles and the score grows by the new value; for example, merging
                // two 16s adds 32.
                LineOfTiles[i].Number *= 2;
                LineOfTiles[i + 1].Number = 0;

                LineOfTiles[i].mergedThisTurn = true;

                MergeSound.Play();

                LineOfTiles[i].PlayMergedAnimation();

                ScoreTracker7.Instance.Score7 += LineOfTiles[i].Number;

                // Only a merge producing exactly 2048 counts as a win. GScore7 goes up before
                // YouWon runs, so the panel shows the new count.
                if (LineOfTiles[i].Number == 2048)
                {
                    GenerationTracker7.Instance.GScore7 = GenerationTracker7.Instance.GScore7 + 1;

                    YouWon();
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of MakeOneMoveDownIndex: it scans from the last index down and pushes tiles toward
    /// the end of the line. Move uses it for Down on columns and Right on rows, so row 6 is the
    /// bottom edge and column 6 the right edge.
    /// </summary>
    bool MakeOneMoveUpIndex(Tile7[] LineOfTiles)
    {
        for (int i = LineOfTiles.Length - 1; i > 0; i--)
        {
            if (LineOfTiles[i].Number == 0 && LineOfTiles[i - 1].Number != 0)
            {
                LineOfTiles[i].Number = LineOfTiles[i - 1].Number;
                LineOfTiles[i - 1].Number = 0;

                return true;
            }

            // Same merge rule as the other direction. Here the flag goes on the higher-index cell,
            // which is the one that keeps the doubled value.
            if (LineOfTiles[i].Number != 0 &&
                LineOfTiles[i].Number == LineOfTiles[i - 1].Number &&
                !LineOfTiles[i].mergedThisTurn &&
                !LineOfTiles[i - 1].mergedThisTurn)
            {
                LineOfTiles[i].Number *= 2;
                LineOfTiles[i - 1].Number = 0;

                LineOfTiles[i].mergedThisTurn = true;

                MergeSound.Play();

                LineOfTiles[i].PlayMergedAnimation();

                ScoreTracker7.Instance.Score7 += LineOfTiles[i].Number;

                if (LineOfTiles[i].Number == 2048)
                {
                    GenerationTracker7.Instance.GScore7 = GenerationTracker7.Instance.GScore7 + 1;

                    YouWon();
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Does nothing on a full board. Otherwise it picks one empty tile uniformly at random, gives
    /// it a value, plays its appear animation and removes it from EmptyTiles, so a second call in a
    /// row picks a different tile.
    /// </summary>
    void Generate()
    {
        if (EmptyTiles.Count > 0)
        {
            int indx = UnityEngine.Random.Range(0, EmptyTiles.Count);

            // Random.Range(0, 10) yields 0..9, so rand is 0 one time in ten.
            int rand = UnityEngine.Random.Range(0, 10);

            // if (rand = 0)
            // then spawn a 4
            // otherwise spawn a 2

            if (rand == 0)
            {

                EmptyTiles[indx].Number = 4;
            }
            else
            {
                EmptyTiles[indx].Number = 2;
            }

            EmptyTiles[indx].PlayAppearAnimation();

            // The removal comes after the animation call so that indx still points at the same
            // tile.
            EmptyTiles.RemoveAt(indx);
        }
    }

    /// <summary>
    /// Runs at the start of every Move so that merges from the previous turn do not block merges in
    /// this one.
    /// </summary>
    void ResetMergedFlags()
    {
        foreach (var tile in AllTiles)
        {
            tile.mergedThisTurn = false;
        }
    }


    /// <summary>
    /// Rebuilds the list from all 49 cells, because moves change Number directly without keeping
    /// EmptyTiles up to date.
    /// </summary>
    void UpdateEmptyTiles()
    {
        EmptyTiles.Clear();

        foreach (var tile in AllTiles)
        {
            if (tile.Number == 0)
            {
                EmptyTiles.Add(tile);
            }
        }

    }



    public void Move(MoveDirection7 md)
    {
        // Reset before either path, so moveMade only reflects steps taken by this move.
        moveMade = false;

        ResetMergedFlags();

        // The coroutine path returns at once; spawning and the game-over check then happen later
        // inside MoveCoroutine.
        if (delay > 0f)
        {
            StartCoroutine(MoveCoroutine(md));
        }
        else
        {
            // rows.Count serves as the count for columns too; both are 7. Each line is looped to
            // completion before the next line starts.
            for (int i = 0; i < rows.Count; i++)
            {
                switch (md)
                {
                    case MoveDirection7.Down:
                        while (MakeOneMoveUpIndex(columns[i]))
                        {
                            moveMade = true;
                        }
                        break;
                    case MoveDirection7.Left:
                        while (MakeOneMoveDownIndex(rows[i]))
                        {
                            moveMade = true;
                        }
                        break;
                    case MoveDirection7.Right:
                        while (MakeOneMoveUpIndex(rows[i]))
                        {
                            moveMade = true;
                        }
                        break;
                    case MoveDirection7.Up:
                        while (MakeOneMoveDownIndex(columns[i]))
                        {
                            moveMade = true;
                        }
                        break;
                }
            }


            // A swipe that moves nothing spawns no tile and skips the game-over check.
            if (moveMade)
            {
                UpdateEmptyTiles();

                Generate();

                // The activeSelf check keeps the loss panel from replacing a win panel that a 2048
                // merge opened during this same move.
                if (!CanMove() && !GameOverPanel.activeSelf)
                {
                    GameOver();
                }
            }
        }
    }


    /// <summary>
    /// Runs one line to completion, waiting delay seconds after each step, so a line with k steps
    /// takes about k×delay seconds. The flag at index marks when it is done.
    /// </summary>
    IEnumerator MoveOneLineUpIndexCoroutine(Tile7[] line, int index)
    {
        // StartCoroutine runs this body up to its first yield straight away, so the flag is
        // already false before MoveCoroutine starts polling. A line that cannot move finishes at
        // once with its flag back to true.
        lineMoveComplete[index] = false;

        while (MakeOneMoveUpIndex(line))
        {
            moveMade = true;

            yield return new WaitForSeconds(delay);
        }

        lineMoveComplete[index] = true;
    }

    IEnumerator MoveOneLineDownIndexCoroutine(Tile7[] line, int index)
    {
        lineMoveComplete[index] = false;

        while (MakeOneMoveDownIndex(line))
        {
            moveMade = true;

            yield return new WaitForSeconds(delay);
        }

        lineMoveComplete[index] = true;
    }


    /// <summary>
    /// Starts seven line coroutines in the same frame, and their steps interleave. Each works on
    /// its own line, so no tile is touched by two of them. Once all flags are set, it handles
    /// spawning and the game-over check the same way as the zero-delay path in Move.
    /// </summary>
    IEnumerator MoveCoroutine(MoveDirection7 md)
    {
        State7 = GameState7.WaitingForMoveToEnd7;

        switch (md)
        {
            case MoveDirection7.Down:
                for (int i = 0; i < columns.Count; i++)
                {
                    StartCoroutine(MoveOneLineUpIndexCoroutine(columns[i], i));
                }
                break;
            case MoveDirection7.Left:
                for (int i = 0; i < rows.Count; i++)
                {
                    StartCoroutine(MoveOneLineDownIndexCoroutine(rows[i], i));
                }
                break;
            case MoveDirection7.Right:
                for (int i = 0; i < rows.Count; i++)
                {
                    StartCoroutine(MoveOneLineUpIndexCoroutine(rows[i], i));
                }
                break;
            case MoveDirection7.Up:
                for (int i = 0; i < columns.Count; i++)
                {
                    StartCoroutine(MoveOneLineDownIndexCoroutine(columns[i], i));
                }
                break;
        }

        // Polls once per frame until every line reports that it has finished.
        while (!lineMoveComplete[0] || !lineMoveComplete[1] || !lineMoveComplete[2] || !lineMoveComplete[3] || !lineMoveComplete[4] || !lineMoveComplete[5] || !lineMoveComplete[6])
        {
            yield return null;
        }

        if (moveMade)
        {
            UpdateEmptyTiles();

            Generate();

            if (!CanMove() && !GameOverPanel.activeSelf)
            {
                GameOver();
            }
        }

        State7 = GameState7.Playing7;
        // Ends every coroutine this component started; the line coroutines have all finished by
        // this point. InvokeRepeating is not a coroutine, so the panel switching keeps running.
        StopAllCoroutines();
    }

    // Update is called once per frame
    void Update()
    {
        // The L key opens the loss panel and the W key the win panel, whatever the board holds.
        // Both also disable input and post the stored values to the leaderboards.
        if (Input.GetKeyDown(KeyCode.L))
        {
            GameOver();
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            YouWon();
        }
    }
}

/// <summary>
/// Playing7 is the resting state. WaitingForMoveToEnd7 holds only while MoveCoroutine is animating
/// a delayed move.
/// </summary>
public enum GameState7
{
    Playing7,
    WaitingForMoveToEnd7
}

/*
 * Runs an 8x8 sliding-number board. Start gathers every Tile8 in the scene into a grid keyed by
 * each tile's own row and column, builds row and column views over the same tile objects, places
 * two starting tiles, and begins swapping two score panels every four seconds. A swipe enters
 * through Move, which either slides all eight lines at once or, when delay is positive, hands off
 * to MoveCoroutine so each line steps with pauses. Both paths change lines one step at a time
 * through MakeOneMoveDownIndex or MakeOneMoveUpIndex, then rebuild the empty list, add one tile
 * and test for a lost game. A merge that reaches 2048 raises the win panel, whose continue handler
 * clears the board but keeps the score, and rerolls RIndex, RSIndex and RTIndex from a table keyed
 * by the previous RTIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Expects InputManager8 and TouchInputManager8 to be reachable through GetComponentInParent,
/// because YouWon, GameOver and both panel button handlers look them up on every call rather than
/// caching them.
/// </summary>
public class GameManager8 : MonoBehaviour
{
    [Header("Game Functions")]
    [Space(10)]
    public GameState8 State8;
    [Range(0, 2)]
    public float delay;

    /// <summary>
    /// Shared by Move, the two per-line coroutines and MoveCoroutine; Move clears it, and any line
    /// that changes sets it, so a new tile is added only after at least one real shift or merge.
    /// </summary>
    bool moveMade;
    /// <summary>
    /// One flag per line index 0 to 7; a line coroutine clears its flag when it starts and sets it
    /// when the line stops changing, and MoveCoroutine waits until all eight are set again.
    /// </summary>
    public bool[] lineMoveComplete = new bool[8] { true, true, true, true, true, true, true, true };

    [Header("GameOver Components")]
    [Space(10)]
    public GameObject GameOverPanel;
    public GameObject ScorePanel;
    public GameObject GenPanel;
    public GameObject YouWonImage;
    public GameObject YouWonText;
    public GameObject YouLostImage;
    public GameObject YouLostText;
    public GameObject RestartButton;
    public GameObject ContinueGameButton;
    public Text GameOverScoreText;
    public Text GameOverHighScoreText;
    public Text GOGenScoreText;
    public Text GOTotalGenScoreText;

    /// <summary>
    /// True means the next ChangeScorePanels call switches to GenPanel; since the repeating call
    /// first fires at time zero, GenPanel is the one shown first.
    /// </summary>
    bool ChangePanel = true;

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
    /// Indexed [row, column] from each tile's indRow and indCol, so the scene must hold 64 tiles
    /// with distinct coordinates 0 to 7; a missing coordinate leaves a null slot that the row and
    /// column arrays and every loop below would dereference.
    /// </summary>
    Tile8[,] AllTiles = new Tile8[8, 8];
    /// <summary>
    /// columns[i] holds column i from row 0 down to row 7 and rows[i] holds row i from column 0 to
    /// column 7; both hold the same Tile8 objects as AllTiles, so a Number changed through one view
    /// shows in all three.
    /// </summary>
    List<Tile8[]> columns = new List<Tile8[]>();
    List<Tile8[]> rows = new List<Tile8[]>();
    /// <summary>
    /// Tiles whose Number was 0 at the last rebuild; Generate removes the tile it fills, but slides
    /// do not touch this list, so Move rebuilds it before adding a tile.
    /// </summary>
    List<Tile8> EmptyTiles = new List<Tile8>();

    private void Start()
    {
        // FindObjectsOfType only returns active objects, so an inactive tile is left out of the
        // grid.
        Tile8[] AllTilesInScene = FindObjectsOfType<Tile8>();


        foreach (Tile8 item in AllTilesInScene)
        {
            // Zeroing every tile makes the board start empty whatever numbers the scene held,
            // which is also why every tile can go straight into EmptyTiles.
            item.Number = 0;
            AllTiles[item.indRow, item.indCol] = item;
            EmptyTiles.Add(item);
        }

        // Example: the third entry gathers AllTiles[0,2] through AllTiles[7,2], so index 0 of each
        // column array is the top row.
        columns.Add(new Tile8[] { AllTiles[0, 0], AllTiles[1, 0], AllTiles[2, 0], AllTiles[3, 0], AllTiles[4, 0], AllTiles[5, 0], AllTiles[6, 0], AllTiles[7, 0] });
        columns.Add(new Tile8[] { AllTiles[0, 1], AllTiles[1, 1], AllTiles[2, 1], AllTiles[3, 1], AllTiles[4, 1], AllTiles[5, 1], AllTiles[6, 1], AllTiles[7, 1] });
        columns.Add(new Tile8[] { AllTiles[0, 2], AllTiles[1, 2], AllTiles[2, 2], AllTiles[3, 2], AllTiles[4, 2], AllTiles[5, 2], AllTiles[6, 2], AllTiles[7, 2] });
        columns.Add(new Tile8[] { AllTiles[0, 3], AllTiles[1, 3], AllTiles[2, 3], AllTiles[3, 3], AllTiles[4, 3], AllTiles[5, 3], AllTiles[6, 3], AllTiles[7, 3] });
        columns.Add(new Tile8[] { AllTiles[0, 4], AllTiles[1, 4], AllTiles[2, 4], AllTiles[3, 4], AllTiles[4, 4], AllTiles[5, 4], AllTiles[6, 4], AllTiles[7, 4] });
        columns.Add(new Tile8[] { AllTiles[0, 5], AllTiles[1, 5], AllTiles[2, 5], AllTiles[3, 5], AllTiles[4, 5], AllTiles[5, 5], AllTiles[6, 5], AllTiles[7, 5] });
        columns.Add(new Tile8[] { AllTiles[0, 6], AllTiles[1, 6], AllTiles[2, 6], AllTiles[3, 6], AllTiles[4, 6], AllTiles[5, 6], AllTiles[6, 6], AllTiles[7, 6] });
        columns.Add(new Tile8[] { AllTiles[0, 7], AllTiles[1, 7], AllTiles[2, 7], AllTiles[3, 7], AllTiles[4, 7], AllTiles[5, 7], AllTiles[6, 7], AllTiles[7, 7] });

        // Example: the second entry gathers AllTiles[1,0] through AllTiles[1,7], so index 0 of
        // each row array is the leftmost column.
        rows.Add(new Tile8[] { AllTiles[0, 0], AllTiles[0, 1], AllTiles[0, 2], AllTiles[0, 3], AllTiles[0, 4], AllTiles[0, 5], AllTiles[0, 6], AllTiles[0, 7] });
        rows.Add(new Tile8[] { AllTiles[1, 0], AllTiles[1, 1], AllTiles[1, 2], AllTiles[1, 3], AllTiles[1, 4], AllTiles[1, 5], AllTiles[1, 6], AllTiles[1, 7] });
        rows.Add(new Tile8[] { AllTiles[2, 0], AllTiles[2, 1], AllTiles[2, 2], AllTiles[2, 3], AllTiles[2, 4], AllTiles[2, 5], AllTiles[2, 6], AllTiles[2, 7] });
        rows.Add(new Tile8[] { AllTiles[3, 0], AllTiles[3, 1], AllTiles[3, 2], AllTiles[3, 3], AllTiles[3, 4], AllTiles[3, 5], AllTiles[3, 6], AllTiles[3, 7] });
        rows.Add(new Tile8[] { AllTiles[4, 0], AllTiles[4, 1], AllTiles[4, 2], AllTiles[4, 3], AllTiles[4, 4], AllTiles[4, 5], AllTiles[4, 6], AllTiles[4, 7] });
        rows.Add(new Tile8[] { AllTiles[5, 0], AllTiles[5, 1], AllTiles[5, 2], AllTiles[5, 3], AllTiles[5, 4], AllTiles[5, 5], AllTiles[5, 6], AllTiles[5, 7] });
        rows.Add(new Tile8[] { AllTiles[6, 0], AllTiles[6, 1], AllTiles[6, 2], AllTiles[6, 3], AllTiles[6, 4], AllTiles[6, 5], AllTiles[6, 6], AllTiles[6, 7] });
        rows.Add(new Tile8[] { AllTiles[7, 0], AllTiles[7, 1], AllTiles[7, 2], AllTiles[7, 3], AllTiles[7, 4], AllTiles[7, 5], AllTiles[7, 6], AllTiles[7, 7] });

        // The int overload of Random.Range excludes its maximum, so RIndex is 0, 1 or 2, giving
        // RSIndex 0, one of 1 to 3, or one of 4 to 7.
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
        // Each group n maps to the four values 4n to 4n+3; for example RSIndex 5 gives RTIndex 20,
        // 21, 22 or 23.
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
        // Saved so that ContinueButton can choose the next group from the pick made here.
        FRTIndex = RTIndex;


        // Two calls fill two different tiles, because each Generate removes the tile it fills from
        // EmptyTiles.
        Generate();
        Generate();

        // Invoked by method name, first at once and then every four seconds; renaming
        // ChangeScorePanels would break this call without a compile error.
        InvokeRepeating("ChangeScorePanels", 0f, 4f);
    }
    /// <summary>
    /// Reached from a merge that makes 2048 and from the W key; disabling both input components
    /// stops further moves until ContinueButton turns them back on, and only the continue button is
    /// shown, not the restart one.
    /// </summary>
    void YouWon()
    {
        GetComponentInParent<InputManager8>().enabled = false;
        GetComponentInParent<TouchInputManager8>().enabled = false;
        GameOverPanel.SetActive(true);
        YouLostImage.SetActive(false);
        YouWonImage.SetActive(true);
        YouLostText.SetActive(false);
        YouWonText.SetActive(true);
        RestartButton.SetActive(false);
        ContinueGameButton.SetActive(true);
        GameOverScoreText.text = "" + ScoreTracker8.Instance.Score8;
        // The high score and total are read from PlayerPrefs keys that this class never writes, so
        // the panel and both leaderboard posts show whatever was last stored under them.
        GameOverHighScoreText.text = "" + PlayerPrefs.GetInt("HighScore8");
        GOGenScoreText.text = "" + GenerationTracker8.Instance.GScore8;
        GOTotalGenScoreText.text = "" + PlayerPrefs.GetInt("Total8");
        PlayGamesController.PostToLeaderboardHS8(PlayerPrefs.GetInt("HighScore8"));
        PlayGamesController.PostToLeaderboardTG8(PlayerPrefs.GetInt("Total8"));
    }
    /// <summary>
    /// Reached from Move when no shift or merge is left, and from the L key; it mirrors YouWon but
    /// shows the lost image, the lost text and the restart button.
    /// </summary>
    void GameOver()
    {
        GetComponentInParent<InputManager8>().enabled = false;
        GetComponentInParent<TouchInputManager8>().enabled = false;
        GameOverPanel.SetActive(true);
        YouLostImage.SetActive(true);
        YouWonImage.SetActive(false);
        YouLostText.SetActive(true);
        YouWonText.SetActive(false);
        RestartButton.SetActive(true);
        ContinueGameButton.SetActive(false);
        GameOverScoreText.text = "" + ScoreTracker8.Instance.Score8;
        GameOverHighScoreText.text = "" + PlayerPrefs.GetInt("HighScore8");
        GOGenScoreText.text = "" + GenerationTracker8.Instance.GScore8;
        GOTotalGenScoreText.text = "" + PlayerPrefs.GetInt("Total8");
        PlayGamesController.PostToLeaderboardHS8(PlayerPrefs.GetInt("HighScore8"));
        PlayGamesController.PostToLeaderboardTG8(PlayerPrefs.GetInt("Total8"));
    }

    /// <summary>
    /// Each call shows one panel, hides the other and flips ChangePanel, so the two panels
    /// alternate every four seconds.
    /// </summary>
    void ChangeScorePanels()
    {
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
    /// A board with any empty tile can always move; a full board can move only if some pair of
    /// orthogonal neighbours holds equal numbers. Example: a full board whose tiles at [3,4] and
    /// [4,4] are both 8 returns true from the first loop.
    /// </summary>
    bool CanMove()
    {
        // EmptyTiles is read after Move's Generate has already taken one tile, so a board that had
        // exactly one empty tile before that call counts here as full.
        if (EmptyTiles.Count > 0)
        {
            return true;
        }

        // Vertical pairs: row j and row j+1 within column i; the list counts stand in for the
        // board size of 8.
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
        // Horizontal pairs: column j and column j+1 within row i.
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
    /// Unlike ContinueButton this zeroes both Score8 and GScore8, then clears all 64 tiles, rerolls
    /// the indices exactly as Start does and places two new tiles.
    /// </summary>
    public void NewGameButtonHandler()
    {
        ScoreTracker8.Instance.Score8 = 0;
        GenerationTracker8.Instance.GScore8 = 0;
        GameOverPanel.SetActive(false);

        EmptyTiles.Clear();
        // Iterating a two-dimensional array visits every element, so all 64 tiles are zeroed and
        // listed as empty.
        foreach (Tile8 item in AllTiles)
        {
            item.Number = 0;
            AllTiles[item.indRow, item.indCol] = item;
            EmptyTiles.Add(item);
        }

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
        FRTIndex = RTIndex;


        Generate();
        Generate();


        // Input was disabled by YouWon or GameOver; turning it back on here is what lets play
        // resume.
        GetComponentInParent<InputManager8>().enabled = true;
        GetComponentInParent<TouchInputManager8>().enabled = true;
    }

    /// <summary>
    /// Maps a group 0 to 7 to a random RTIndex in 4n to 4n+3, for example 3 gives 12 to 15; any
    /// other value logs an error, leaves RTIndex as it was and still copies it into FRTIndex.
    /// </summary>
    public void PickRTIndex(int RandNumber)
    {
        switch (RandNumber)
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
        FRTIndex = RTIndex;
    }

    /// <summary>
    /// Clears and reseeds the board like NewGameButtonHandler but keeps Score8 and GScore8, and
    /// picks the next group through the table below instead of the plain roll.
    /// </summary>
    public void ContinueButton()
    {
        GameOverPanel.SetActive(false);

        EmptyTiles.Clear();
        foreach (Tile8 item in AllTiles)
        {
            item.Number = 0;
            AllTiles[item.indRow, item.indCol] = item;
            EmptyTiles.Add(item);
        }

        // Each case keyed by the previous RTIndex lists which groups may follow, with weights set
        // by the RIndex roll and the RSIndex roll. Example for case 9: RIndex is 1 or 2, then
        // RSIndex is 2 or 3, or 4 or 5, so each of those four groups has a one in four chance.
        switch (FRTIndex)
        {
            case 0:
                {
                    RIndex = Random.Range(0, 3);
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
                        // Range(6, 8) yields 6 or 7.
                        RSIndex = Random.Range(6, 8);
                        PickRTIndex(RSIndex);
                    }
                    break;
                }
            case 1:
                {
                    RIndex = Random.Range(0, 3);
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
                        // Range(3, 6) yields 3, 4 or 5 and a 4 is bumped to 5, so this branch
                        // gives 3 one time in three and 5 two times in three; over the whole case
                        // that is 0 and 1 at 1/3 each, 3 at 1/9 and 5 at 2/9.
                        RSIndex = Random.Range(3, 6);
                        if (RSIndex == 4)
                        {
                            RSIndex = RSIndex + 1;
                        }
                        PickRTIndex(RSIndex);
                    }
                    break;
                }
            case 2:
                {
                    RIndex = Random.Range(0, 3);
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
                        // Range(2, 5) yields 2, 3 or 4 and a 3 is bumped to 4, so 4 comes out
                        // twice as often as 2.
                        RSIndex = Random.Range(2, 5);
                        if (RSIndex == 3)
                        {
                            RSIndex = RSIndex + 1;
                        }
                        PickRTIndex(RSIndex);
                    }
                    break;
                }
            case 3:
                {
                    // The maximum here is 2, so only groups 0 and 1 can follow, each half the
                    // time.
                    RIndex = Random.Range(0, 2);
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
                }
            case 4:
                {
                    RIndex = Random.Range(0, 3);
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
                }
            case 5:
                {
                    RIndex = Random.Range(0, 3);
                    if (RIndex == 0)
                    {
                        RSIndex = 0;
                        PickRTIndex(RSIndex);
                    }
                    else if (RIndex == 1)
                    {
                        // Range(1, 4) yields 1, 2 or 3 and a 2 is bumped to 3, so 3 comes out
                        // twice as often as 1.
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
                }
            case 6:
                {
                    RIndex = Random.Range(0, 3);
                    if (RIndex == 0)
                    {
                        RSIndex = 0;
                        PickRTIndex(RSIndex);
                    }
                    else if (RIndex == 1)
                    {
                        // Range(1, 3) yields 1 or 2.
                        RSIndex = Random.Range(1, 3);
                        PickRTIndex(RSIndex);
                    }

                    else if (RIndex == 2)
                    {
                        RSIndex = 4;
                        PickRTIndex(RSIndex);
                    }
                    break;
                }
            case 7:
                {
                    RIndex = Random.Range(0, 2);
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
                }
            case 8:
                {
                    // Rolling from 1 rules out group 0 for this case.
                    RIndex = Random.Range(1, 3);
                    if (RIndex == 1)
                    {
                        RSIndex = 2;
                        PickRTIndex(RSIndex);
                    }

                    else if (RIndex == 2)
                    {
                        // Range(4, 8) yields 4 to 7 and a 5 is bumped to 6, so within this branch
                        // 6 has half the chance while 4 and 7 have a quarter each.
                        RSIndex = Random.Range(4, 8);
                        if (RSIndex == 5)
                        {
                            RSIndex = RSIndex + 1;
                        }
                        PickRTIndex(RSIndex);
                    }
                    break;
                }
            case 9:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 10:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 11:
                {
                    RIndex = Random.Range(0, 3);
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
                }
            case 12:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 13:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 14:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 15:
                {
                    RIndex = Random.Range(0, 3);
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
                }
            case 16:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 17:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 18:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 19:
                {
                    RIndex = Random.Range(0, 3);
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
                }
            case 20:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 21:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 22:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 23:
                {
                    RIndex = Random.Range(0, 3);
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
                }
            case 24:
                {
                    // RIndex is fixed, so this case always picks group 6 or 7 with equal chance.
                    RIndex = 2;
                    if (RIndex == 2)
                    {
                        RSIndex = Random.Range(6, 8);
                        PickRTIndex(RSIndex);
                    }
                    break;
                }
            case 25:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 26:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 27:
                {
                    RIndex = Random.Range(0, 3);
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
                }
            case 28:
                {
                    RIndex = 2;
                    if (RIndex == 2)
                    {
                        RSIndex = Random.Range(6, 8);
                        PickRTIndex(RSIndex);
                    }
                    break;
                }
            case 29:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 30:
                {
                    RIndex = Random.Range(1, 3);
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
                }
            case 31:
                {
                    RIndex = Random.Range(0, 3);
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
                }
            // An FRTIndex outside 0 to 31 logs an error and leaves RSIndex, RTIndex and FRTIndex
            // unchanged, yet the board is still cleared and reseeded below.
            default:
                Debug.LogError("Check the numbers!");
                break;
        }


        Generate();
        Generate();


        GetComponentInParent<InputManager8>().enabled = true;
        GetComponentInParent<TouchInputManager8>().enabled = true;
    }

    /// <summary>
    /// Makes at most one change toward index 0 and reports whether it did, so callers loop until it
    /// returns false. Example [0,2,2,0]: first call shifts to [2,0,2,0], second to [2,2,0,0], third
    /// merges to [4,0,0,0], fourth returns false.
    /// </summary>
    bool MakeOneMoveDownIndex(Tile8[] LineOfTiles)
    {
        for (int i = 0; i < LineOfTiles.Length - 1; i++)
        {
            // Each call rescans from index 0, so a number travels one slot per call and a move
            // across eight tiles takes several calls.
            if (LineOfTiles[i].Number == 0 && LineOfTiles[i + 1].Number != 0)
            {
                LineOfTiles[i].Number = LineOfTiles[i + 1].Number;
                LineOfTiles[i + 1].Number = 0;
                return true;
            }

            // The flags stop a merged number from merging again in the same move. Example
            // [2,2,4,0]: merge gives [4,0,4,0], a shift gives [4,4,0,0], and index 0 is flagged,
            // so the line ends as 4,4 rather than 8.
            if (LineOfTiles[i].Number != 0 && LineOfTiles[i].Number == LineOfTiles[i + 1].Number && !LineOfTiles[i].mergedThisTurn && !LineOfTiles[i + 1].mergedThisTurn)
            {
                LineOfTiles[i].Number *= 2;
                LineOfTiles[i + 1].Number = 0;
                LineOfTiles[i].mergedThisTurn = true;
                MergeSound.Play();
                LineOfTiles[i].PlayMergedAnimation();
                // The score grows by the new value, for example 16 when two 8s merge.
                ScoreTracker8.Instance.Score8 += LineOfTiles[i].Number;
                // Only a merge that lands exactly on 2048 counts, so two 2048s merging into 4096
                // do not. YouWon opens the panel mid-move, yet this call still returns true and
                // the rest of the move keeps sliding lines and adding a tile.
                if (LineOfTiles[i].Number == 2048)
                {
                    GenerationTracker8.Instance.GScore8++;
                    YouWon();
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of MakeOneMoveDownIndex: it scans from the last index, pulls numbers toward the end
    /// of the line and merges into the higher index; Move uses it for Down on columns (toward row
    /// 7) and Right on rows (toward column 7).
    /// </summary>
    bool MakeOneMoveUpIndex(Tile8[] LineOfTiles)
    {
        for (int i = LineOfTiles.Length - 1; i > 0; i--)
        {
            if (LineOfTiles[i].Number == 0 && LineOfTiles[i - 1].Number != 0)
            {
                LineOfTiles[i].Number = LineOfTiles[i - 1].Number;
                LineOfTiles[i - 1].Number = 0;
                return true;
            }


            if (LineOfTiles[i].Number != 0 && LineOfTiles[i].Number == LineOfTiles[i - 1].Number && !LineOfTiles[i].mergedThisTurn && !LineOfTiles[i - 1].mergedThisTurn)
            {
                LineOfTiles[i].Number *= 2;
                LineOfTiles[i - 1].Number = 0;
                LineOfTiles[i].mergedThisTurn = true;
                MergeSound.Play();
                LineOfTiles[i].PlayMergedAnimation();
                ScoreTracker8.Instance.Score8 += LineOfTiles[i].Number;
                if (LineOfTiles[i].Number == 2048)
                {
                    GenerationTracker8.Instance.GScore8++;
                    YouWon();
                }
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Does nothing when EmptyTiles is empty. It depends on EmptyTiles matching the board, which is
    /// why Move rebuilds the list first.
    /// </summary>
    void Generate()
    {
        if (EmptyTiles.Count > 0)
        {
            int IndexForArray = Random.Range(0, EmptyTiles.Count);
            // Range(0, 10) yields 0 to 9, so a 4 appears one time in ten and a 2 otherwise.
            int chanceFor4 = Random.Range(0, 10);
            if (chanceFor4 == 0)
            {
                EmptyTiles[IndexForArray].Number = 4;
            }
            else
            {
                EmptyTiles[IndexForArray].Number = 2;
            }


            EmptyTiles[IndexForArray].PlayAppearAnimation();
            // Removing the filled tile keeps the list in step with the board, so a second call
            // cannot pick the same tile.
            EmptyTiles.RemoveAt(IndexForArray);
        }
    }

    /// <summary>
    /// Called at the start of every Move so that merges from the previous move do not block merges
    /// in this one.
    /// </summary>
    void ResetMergedFlags()
    {
        foreach (Tile8 item in AllTiles)
        {
            item.mergedThisTurn = false;
        }
    }

    /// <summary>
    /// Rebuilt by scanning all 64 tiles, because shifts and merges move numbers between tiles
    /// without touching the list.
    /// </summary>
    void UpdateEmptyTiles()
    {
        EmptyTiles.Clear();
        foreach (Tile8 tile in AllTiles)
        {
            if (tile.Number == 0)
            {
                EmptyTiles.Add(tile);
            }
        }
    }

    /// <summary>
    /// Entry point for one swipe. The merge flags and moveMade are reset before the branch, so both
    /// the instant path and the animated path start clean.
    /// </summary>
    public void Move(MoveDirection8 md)
    {
        moveMade = false;
        ResetMergedFlags();

        if (delay > 0)
        {
            // With a positive delay the coroutine does all the sliding and the follow-up, and Move
            // returns before any line has changed.
            StartCoroutine(MoveCoroutine(md));
            return;
        }


        // rows.Count stands in for eight lines in either direction. Row 0 is the top and column 0
        // the left, so Up and Left use the toward-index-0 stepper and Down and Right use the
        // toward-the-end one.
        for (int i = 0; i < rows.Count; i++)
        {
            switch (md)
            {
                case MoveDirection8.Down:
                    // Repeating the single step until it returns false fully settles this line
                    // before the next one starts.
                    while (MakeOneMoveUpIndex(columns[i]))
                    {
                        moveMade = true;
                    }
                    break;

                case MoveDirection8.Left:
                    while (MakeOneMoveDownIndex(rows[i]))
                    {
                        moveMade = true;
                    }
                    break;

                case MoveDirection8.Right:
                    while (MakeOneMoveUpIndex(rows[i]))
                    {
                        moveMade = true;
                    }
                    break;

                case MoveDirection8.Up:
                    while (MakeOneMoveDownIndex(columns[i]))
                    {
                        moveMade = true;
                    }

                    break;

                default:

                    break;
            }
        }

        // A new tile and the lost-game test happen only after something changed. The active-panel
        // check keeps a win panel raised during this same move from being replaced by the lost
        // panel.
        if (moveMade == true)
        {
            UpdateEmptyTiles();
            Generate();
            if (CanMove() == false && GameOverPanel.activeSelf == false)
            {
                GameOver();
            }

        }
    }

    /// <summary>
    /// Takes one step, waits delay seconds, and repeats until the line stops changing, then marks
    /// the line done. A line with nothing to do finishes at once, leaving its flag true.
    /// </summary>
    IEnumerator MoveOneLineUpIndexCoroutine(Tile8[] line, int index)
    {
        // StartCoroutine runs this body up to its first yield before returning, so the flag is
        // already false when MoveCoroutine starts waiting.
        lineMoveComplete[index] = false;

        while (MakeOneMoveUpIndex(line))
        {
            moveMade = true;

            yield return new WaitForSeconds(delay);
        }

        lineMoveComplete[index] = true;
    }

    /// <summary>
    /// Same as MoveOneLineUpIndexCoroutine but uses the stepper that pulls numbers toward index 0,
    /// for Up on columns and Left on rows.
    /// </summary>
    IEnumerator MoveOneLineDownIndexCoroutine(Tile8[] line, int index)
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
    /// Starts all eight line coroutines for the direction so the lines animate side by side, waits
    /// until every line is settled, then adds a tile and tests for a lost game, just as the instant
    /// path in Move does.
    /// </summary>
    IEnumerator MoveCoroutine(MoveDirection8 md)
    {
        State8 = GameState8.WaitingForMoveToEnd8;

        switch (md)
        {
            case MoveDirection8.Down:
                for (int i = 0; i < columns.Count; i++)
                {
                    StartCoroutine(MoveOneLineUpIndexCoroutine(columns[i], i));
                }

                break;

            case MoveDirection8.Left:
                for (int i = 0; i < rows.Count; i++)
                {
                    StartCoroutine(MoveOneLineDownIndexCoroutine(rows[i], i));
                }

                break;

            case MoveDirection8.Right:
                for (int i = 0; i < rows.Count; i++)
                {
                    StartCoroutine(MoveOneLineUpIndexCoroutine(rows[i], i));
                }

                break;

            case MoveDirection8.Up:
                for (int i = 0; i < columns.Count; i++)
                {
                    StartCoroutine(MoveOneLineDownIndexCoroutine(columns[i], i));
                }

                break;

            default:

                break;
        }

        // Polls once per frame. Example: with delay 0.1 and a longest line needing five steps, the
        // wait lasts about half a second, because a pause follows each step before the final
        // check.
        while (lineMoveComplete[0] == false ||
            lineMoveComplete[1] == false ||
            lineMoveComplete[2] == false ||
            lineMoveComplete[3] == false ||
            lineMoveComplete[4] == false ||
            lineMoveComplete[5] == false ||
            lineMoveComplete[6] == false ||
            lineMoveComplete[7] == false)
            yield return null;

        // moveMade is true if any of the eight line coroutines changed its line.
        if (moveMade == true)
        {
            UpdateEmptyTiles();
            Generate();

            if (CanMove() == false && GameOverPanel.activeSelf == false)
            {
                GameOver();
            }
        }

        // StopAllCoroutines stops every coroutine this component started, including this one, as
        // its final act. It does not cancel the InvokeRepeating panel toggle, since that is not a
        // coroutine.
        State8 = GameState8.Playing8;
        StopAllCoroutines();
    }

    /// <summary>
    /// The L key forces the lost panel and the W key the win panel at any time, even while a panel
    /// is already open.
    /// </summary>
    void Update()
    {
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
/// Playing8 is the first member and so the default, so State8 starts as Playing8 unless it is set
/// in the inspector.
/// </summary>
public enum GameState8
{
    Playing8,
    WaitingForMoveToEnd8
}

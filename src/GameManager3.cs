/*
 * Runs a 3x3 sliding-number board. Start places the nine Tile3 objects in AllTiles by
 * indRow/indCol and builds three row and three column arrays, which all the move code works on. A
 * move slides and merges each line in one of two ways: at once, or, when delay is above zero, step
 * by step with one coroutine per line. After the move, EmptyTiles is rebuilt, a 2 or 4 spawns and
 * CanMove is checked. A 256 opens the won panel and a board with no move left opens the lost
 * panel. Both panels turn input off until NewGameButtonHandler or ContinueButton clears the board.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Expects nine Tile3 objects in the scene and InputManager3 and TouchInputManager3 on this object
/// or a parent. ScoreTracker3.Instance and GenerationTracker3.Instance must be set before any merge
/// or panel update.
/// </summary>
public class GameManager3 : MonoBehaviour
{

    /// <summary>
    /// State3 is read by InputManager3 to decide whether keys count. Only MoveCoroutine changes it:
    /// to WaitingForMoveToEnd3 for the length of an animated move, then back to Playing3.
    /// </summary>
    [Header("Game Functions")]
    [Space(10)]
    public GameState3 State3;

    /// <summary>
    /// Seconds between single steps of each line in the animated path. At 0, Move settles every
    /// line within the same frame instead.
    /// </summary>
    [Range(0,2)]
    public float delay;

    /// <summary>
    /// Set by Move and by the line coroutines whenever any step changes a tile. A new tile is
    /// spawned and CanMove is checked only when it is true.
    /// </summary>
    private bool moveMade;

    /// <summary>
    /// One flag per line index 0 to 2, cleared by a line coroutine while it runs. They stay true
    /// between moves, and MoveCoroutine waits until all three are set again.
    /// </summary>
    public bool[] lineMoveComplete = new bool[3] {true, true, true};

    // ========================== END Variables for Game Functions ==========================
    // ======================================================================================
    // ==================================== START GameOver Variables ====================================

    [Header("GameOver Components")]
    [Space(10)]
    public GameObject GameOverPanel;
    /// <summary>
    /// ScorePanel and GenPanel are swapped every four seconds by ChangeScorePanels.
    /// </summary>
    public GameObject ScorePanel;
    public GameObject GenPanel;
    public GameObject YouWonImage;
    public GameObject YouWonText;
    public GameObject YouLostImage;
    public GameObject YouLostText;
    /// <summary>
    /// RestartButton shows only on the lost panel and ContinueGameButton only on the won panel.
    /// </summary>
    public GameObject RestartButton;
    public GameObject ContinueGameButton;
    /// <summary>
    /// Decides which panel ChangeScorePanels shows next: true means it hides ScorePanel and shows
    /// GenPanel.
    /// </summary>
    bool ChangePanel = true;
    /// <summary>
    /// The four texts below are filled each time the won or lost panel opens.
    /// </summary>
    public Text GameOverScoreText;
    public Text GameOverHighScoreText;
    public Text GOGenScoreText;
    public Text GOTotalGenScoreText;

    // ===== END GameOver Variables =====

    // ================================ START Image and Number Variables ================================
    [Header("Image Array Numbers")]
    [Space(10)]
    public int RIndex;
    /// <summary>
    /// RIndex (0 to 2) picks the band RSIndex is drawn from. RSIndex (0 to 7) picks a block of four
    /// values for RTIndex (0 to 31). For example, RSIndex 3 gives an RTIndex of 12 to 15.
    /// </summary>
    public int RSIndex;
    public int RTIndex;
    /// <summary>
    /// Keeps the last RTIndex, which ContinueButton reads to choose the set for the next RSIndex.
    /// </summary>
    public int FRTIndex;

    // ===== END Image and Number Variables =====

    // =========================== START Audio Variables ============================

    [Header("Audio")]
    [Space(10)]
    public AudioSource MergeSound;

    // ===== END Audio Variables =====
    // ==================================== END Variables ====================================
    // ======================================================================================
    private Tile3[,] AllTiles = new Tile3[3,3];
    /// <summary>
    /// Each column array runs from row 0 to row 2. Index 0 is row 0, the end Up moves tiles toward.
    /// </summary>
    private List<Tile3[]> columns = new List<Tile3[]>();
    /// <summary>
    /// Each row array runs from column 0 to column 2. Left moves tiles toward index 0 and Right
    /// toward index 2.
    /// </summary>
    private List<Tile3[]> rows = new List<Tile3[]>();
    /// <summary>
    /// Tiles whose Number is 0. Generate picks from it and removes its pick. After a slide,
    /// UpdateEmptyTiles rebuilds it from the board, so it is out of date between the slide and that
    /// rebuild.
    /// </summary>
    private List<Tile3> EmptyTiles = new List<Tile3>();

    // Start is called before the first frame update
    void Start()
    {
        // All Tile3 objects in the scene; each one starts at 0 and is counted as empty.
        Tile3[] AllTilesInScene = FindObjectsOfType<Tile3>();

        foreach (Tile3 t in AllTilesInScene)
        {
            t.Number = 0;
            // indRow and indCol must each be 0 to 2, or this indexing throws.
            AllTiles[t.indRow, t.indCol] = t;
            EmptyTiles.Add(t);
        }

        // The row and column arrays hold the same Tile3 objects as AllTiles, so a change made
        // through a line shows on the board.
        columns.Add(new Tile3[]
        {
            AllTiles[0,0],
            AllTiles[1,0],
            AllTiles[2,0]
        });

        columns.Add(new Tile3[]
        {
            AllTiles[0,1],
            AllTiles[1,1],
            AllTiles[2,1]
        });

        columns.Add(new Tile3[]
        {
            AllTiles[0,2],
            AllTiles[1,2],
            AllTiles[2,2]
        });

        rows.Add(new Tile3[]
        {
            AllTiles[0,0],
            AllTiles[0,1],
            AllTiles[0,2]
        });

        rows.Add(new Tile3[]
        {
            AllTiles[1,0],
            AllTiles[1,1],
            AllTiles[1,2]
        });

        rows.Add(new Tile3[]
        {
            AllTiles[2,0],
            AllTiles[2,1],
            AllTiles[2,2]
        });

        // Random.Range with int bounds excludes the maximum, so RIndex is 0, 1 or 2. RIndex 0
        // gives RSIndex 0, RIndex 1 gives 1 to 3, and RIndex 2 gives 4 to 7.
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

        // Each RSIndex n sets RTIndex to a random value from 4n to 4n+3, the same mapping as
        // PickRTIndex. For RSIndex 5 that is 20 to 23.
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

            // The branches above always leave RSIndex at 0 to 7, so this branch is not reached
            // from Start.
            default:
                Debug.LogError("Check the numbers!");
                break;
        }

        // Seeds the chain that ContinueButton reads on the next continue.
        FRTIndex = RTIndex;

        // Places two starting tiles. The first Generate removes its tile from EmptyTiles, so the
        // second lands on a different tile.
        Generate();
        Generate();

        // Calls ChangeScorePanels at once and then every four seconds.
        InvokeRepeating("ChangeScorePanels", 0f, 4f);
    }

    // ================================================================
    // ======================= START GAME OVER==========================
    // ================================================================
    void YouWon()
    {
        // Shows the won panel. GetComponentInParent looks on this object first and then its
        // parents. Turning both input managers off stops new moves while the panel is up.
        InputManager3 i3 = GetComponentInParent<InputManager3>();
        i3.enabled = false;
        TouchInputManager3 t3 = GetComponentInParent<TouchInputManager3>();
        t3.enabled = false;
        GameOverPanel.SetActive(true);
        YouLostImage.SetActive(false);
        YouWonImage.SetActive(true);
        YouLostText.SetActive(false);
        YouWonText.SetActive(true);
        RestartButton.SetActive(false);
        // Only the continue button is offered here; GameOver shows the restart one instead.
        ContinueGameButton.SetActive(true);
        // Reads the live Score3 and GScore3 values and the stored HighScore3 and Total3 keys.
        // PlayerPrefs.GetInt returns 0 for a key that was never set.
        GameOverScoreText.text = ScoreTracker3.Instance.Score3.ToString();
        GameOverHighScoreText.text = PlayerPrefs.GetInt("HighScore3").ToString();
        GOGenScoreText.text = GenerationTracker3.Instance.GScore3.ToString();
        GOTotalGenScoreText.text = PlayerPrefs.GetInt("Total3").ToString();

        // Passes the stored best values, not the current game's, to PlayGamesController.
        PlayGamesController.PostToLeaderboardHS3(PlayerPrefs.GetInt("HighScore3"));
        PlayGamesController.PostToLeaderboardTG3(PlayerPrefs.GetInt("Total3"));
    }

    /// <summary>
    /// Same steps as YouWon, except that it shows the lost image and text and the restart button.
    /// </summary>
    void GameOver()
    {
        InputManager3 i3 = GetComponentInParent<InputManager3>();
        i3.enabled = false;
        TouchInputManager3 t3 = GetComponentInParent<TouchInputManager3>();
        t3.enabled = false;
        GameOverPanel.SetActive(true);
        YouLostImage.SetActive(true);
        YouWonImage.SetActive(false);
        YouLostText.SetActive(true);
        YouWonText.SetActive(false);
        RestartButton.SetActive(true);
        ContinueGameButton.SetActive(false);
        GameOverScoreText.text = ScoreTracker3.Instance.Score3.ToString();
        GameOverHighScoreText.text = PlayerPrefs.GetInt("HighScore3").ToString();
        GOGenScoreText.text = GenerationTracker3.Instance.GScore3.ToString();
        GOTotalGenScoreText.text = PlayerPrefs.GetInt("Total3").ToString();

        PlayGamesController.PostToLeaderboardHS3(PlayerPrefs.GetInt("HighScore3"));
        PlayGamesController.PostToLeaderboardTG3(PlayerPrefs.GetInt("Total3"));
    }

    /// <summary>
    /// Flips between ScorePanel and GenPanel on each call. ChangePanel starts true, so the first
    /// call, made at Start, shows GenPanel.
    /// </summary>
    void ChangeScorePanels()
    {
        if (ChangePanel == true)
        {
            ScorePanel.SetActive(false);
            GenPanel.SetActive(true);
            ChangePanel = false;
        }
        else if (ChangePanel == false)
        {
            ScorePanel.SetActive(true);
            GenPanel.SetActive(false);
            ChangePanel = true;
        }
    }


    /// <summary>
    /// Returns true when a move could change the board: there is an empty tile, or two equal
    /// Numbers sit next to each other in a column or a row. Callers run it after Generate, so the
    /// new tile counts. Example: a full board of 2,4,2 / 4,2,4 / 2,4,2 has no equal neighbours and
    /// gives false.
    /// </summary>
    bool CanMove()
    {
        // EmptyTiles is current here because callers rebuild it, and Generate then removes only
        // the tile it fills.
        if (EmptyTiles.Count > 0)
        {
            return true;
        }

        // Compares each tile with the one in the next row of the same column, r against r+1 for r
        // 0 and 1. columns.Count and rows.Count are both 3 and serve as the grid's width and
        // height.
        for (int index = 0; index < columns.Count; index++)
        {
            for (int r = 0; r < rows.Count - 1; r++)
            {
                if (AllTiles[r, index].Number == AllTiles[(r + 1), index].Number)
                {
                    return true;
                }
            }
        }
        // Same check across each row, comparing column c with c+1.
        for (int index = 0; index < rows.Count; index++)
        {
            for (int c = 0; c < columns.Count - 1; c++)
            {
                if (AllTiles[index, c].Number == AllTiles[index, c+1].Number)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Starts over. Zeroing Score3 and GScore3 through their setters also refreshes their texts.
    /// Total3 keeps its value, because the GScore3 setter only raises it.
    /// </summary>
    public void NewGameButtonHandler()
    {
        ScoreTracker3.Instance.Score3 = 0;
        GenerationTracker3.Instance.GScore3 = 0;
        GameOverPanel.SetActive(false);

        // Rebuilds EmptyTiles with all nine tiles after blanking them, because Generate draws only
        // from this list.
        EmptyTiles.Clear();
        foreach (Tile3 t in AllTiles)
        {
            t.Number = 0;
            AllTiles[t.indRow, t.indCol] = t;
            EmptyTiles.Add(t);
        }

        // Draws a fresh RIndex, RSIndex, RTIndex chain the same way Start does, ignoring the
        // FRTIndex left from the last game.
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
                RTIndex = Random.Range(0,4);
                break;

            case 1:
                RTIndex = Random.Range(4,8);
                break;

            case 2:
                RTIndex = Random.Range(8,12);
                break;

            case 3:
                RTIndex = Random.Range(12,16);
                break;
            
            case 4:
                RTIndex = Random.Range(16,20);
                break;
            
            case 5:
                RTIndex = Random.Range(20,24);
                break;

            case 6:
                RTIndex = Random.Range(24,28);
                break;

            case 7:
                RTIndex = Random.Range(28,32);
                break;

            default:
                Debug.LogError("Check the numbers!");
                break;
        }

        FRTIndex = RTIndex;

        Generate();
        Generate();

        // Input is turned back on only after the two new tiles are placed.
        InputManager3 i3 = GetComponentInParent<InputManager3>();
        i3.enabled = true;
        TouchInputManager3 t3 = GetComponentInParent<TouchInputManager3>();
        t3.enabled = true;

    }

    /// <summary>
    /// Maps RandNumber n (0 to 7) to a random RTIndex from 4n to 4n+3 and copies it to FRTIndex.
    /// Example: 6 gives 24, 25, 26 or 27. Any other value logs an error and leaves RTIndex as it
    /// was, and that old value is then copied to FRTIndex.
    /// </summary>
    public void PickRTIndex(int RandNumber)
    {
        switch (RandNumber)
        {
            case 0:
                RTIndex = Random.Range(0,4);
                break;

            case 1:
                RTIndex = Random.Range(4,8);
                break;

            case 2:
                RTIndex = Random.Range(8,12);
                break;

            case 3:
                RTIndex = Random.Range(12,16);
                break;
            
            case 4:
                RTIndex = Random.Range(16,20);
                break;
            
            case 5:
                RTIndex = Random.Range(20,24);
                break;

            case 6:
                RTIndex = Random.Range(24,28);
                break;

            case 7:
                RTIndex = Random.Range(28,32);
                break;

            default:
                Debug.LogError("Check the numbers!");
                break;
        }
        FRTIndex = RTIndex;
    }

    /// <summary>
    /// Clears the board like NewGameButtonHandler but keeps Score3 and GScore3. The next RSIndex is
    /// drawn from a set that depends on the previous FRTIndex. PickRTIndex then updates FRTIndex, so
    /// repeated continues chain from one pick to the next.
    /// </summary>
    public void ContinueButton()
    {
        // Hides the won panel. The board reset below matches NewGameButtonHandler.
        GameOverPanel.SetActive(false);

        EmptyTiles.Clear();
        foreach (Tile3 t in AllTiles)
        {
            t.Number = 0;
            AllTiles[t.indRow, t.indCol] = t;
            EmptyTiles.Add(t);
        }

        // Each FRTIndex value from 0 to 31 has its own set of RSIndex values, reached in two
        // random steps. First RIndex chooses a branch, then that branch fixes RSIndex or draws it.
        // Branches that use Random.Range(0, 2) or (1, 3) leave out one of the three RIndex
        // options. Where a drawn value is bumped up by one, its neighbour becomes twice as likely,
        // as in case 1.
        switch (FRTIndex)
        {
            case 0:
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
                    // Random.Range(6, 8) gives 6 or 7, so from FRTIndex 0 RSIndex ends as 0, 1, 6
                    // or 7.
                    RSIndex = Random.Range(6, 8);
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 1:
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
                    // Range(3, 6) gives 3, 4 or 5, and 4 is raised to 5. This branch therefore
                    // ends as 3 one time in three and 5 two times in three.
                    RSIndex = Random.Range(3, 6);
                    if (RSIndex == 4)
                    {
                        RSIndex++;
                    }
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 2:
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
                    // Gives 2, 3 or 4, and 3 is raised to 4. RSIndex ends as 2 or 4, with 4 twice
                    // as likely.
                    RSIndex = Random.Range(2, 5);
                    if (RSIndex == 3)
                    {
                        RSIndex++;
                    }
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 3:
                // Only RIndex 0 or 1 is possible here, so RSIndex is 0 or 1 and RTIndex falls in 0
                // to 7.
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
            
            case 4:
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
            
            case 5:
                RIndex = Random.Range(0, 3);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    // Gives 1, 2 or 3, and 2 is raised to 3, so RSIndex ends as 1 or 3.
                    RSIndex = Random.Range(1, 4);
                    if (RSIndex == 2)
                    {
                        RSIndex++;
                    }
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 5;
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 6:
                RIndex = Random.Range(0, 3);
                if (RIndex == 0)
                {
                    RSIndex = 0;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 1)
                {
                    // Range(1, 3) gives 1 or 2.
                    RSIndex = Random.Range(1, 3);
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 4;
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 7:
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
            
            case 8:
                // RIndex is 1 or 2, so FRTIndex 8 can never lead to RSIndex 0.
                RIndex = Random.Range(1, 3);
                if (RIndex == 1)
                {
                    RSIndex = 2;
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    // Gives 4, 5, 6 or 7, and 5 is raised to 6. RSIndex ends as 4, 6 or 7, with 6
                    // at one in two.
                    RSIndex = Random.Range(4, 8);
                    if (RSIndex == 5)
                    {
                        RSIndex++;
                    }
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 9:
                RIndex = Random.Range(1, 3);
                if (RIndex == 1)
                {
                    // Each branch draws one of two values: 2 or 3 here, 4 or 5 below. Each RSIndex
                    // from 2 to 5 therefore has a one in four chance.
                    RSIndex = Random.Range(2, 4);
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = Random.Range(4, 6);
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 10:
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
            
            case 11:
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
            
            case 12:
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
            
            case 13:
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
            
            case 14:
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
            
            case 15:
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
                        RSIndex++;
                    }
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 5;
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 16:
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
                        RSIndex++;
                    }
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 17:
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
            
            case 18:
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
            
            case 19:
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
            
            case 20:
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
            
            case 21:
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
            
            case 22:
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
            
            case 23:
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
                        RSIndex++;
                    }
                    PickRTIndex(RSIndex);
                }
                else if (RIndex == 2)
                {
                    RSIndex = 5;
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 24:
                // RIndex is set to 2, so this branch is always taken and RSIndex is 6 or 7.
                RIndex = 2;
                if (RIndex == 2)
                {
                    RSIndex = Random.Range(6, 8);
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 25:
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
            
            case 26:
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
                        RSIndex++;
                    }
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 27:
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
            
            case 28:
                RIndex = 2;
                if (RIndex == 2)
                {
                    RSIndex = Random.Range(6, 8);
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 29:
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
            
            case 30:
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
                        RSIndex++;
                    }
                    PickRTIndex(RSIndex);
                }
                break;
            
            case 31:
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

            // An FRTIndex outside 0 to 31 leaves RIndex, RSIndex, RTIndex and FRTIndex as they
            // were.
            default:
                Debug.LogError("Check the numbers!");
                break;
        }
        

        // Generate runs after the whole switch. The index chain does not affect where tiles spawn
        // or what values they get.
        Generate();
        Generate();

        // Re-enables the input managers that YouWon turned off.
        InputManager3 i3 = GetComponentInParent<InputManager3>();
        i3.enabled = true;
        TouchInputManager3 t3 = GetComponentInParent<TouchInputManager3>();
        t3.enabled = true;

    }


    // ==============================================================
    // ======================= END GAME OVER==========================
    // ==============================================================

    bool MakeOneMoveDownIndex(Tile3[] LineOfTiles)
    {
        // Makes one step toward index 0. It scans pairs from the start and applies the first
        // change it finds: shifting a tile into an empty slot, or merging two equal tiles into the
        // lower slot. It then returns true; false means the line is settled, and callers loop
        // until they get false. Example: 2,2,2 becomes 4,0,2, then 4,2,0, and the next call
        // returns false.
        for (int i = 0; i < LineOfTiles.Length-1; i++)
        {

            if (LineOfTiles[i].Number == 0 && LineOfTiles[i + 1].Number != 0)
            {
                LineOfTiles[i].Number = LineOfTiles[i + 1].Number;
                LineOfTiles[i + 1].Number = 0;
                return true;
            }
            else if (LineOfTiles[i].Number != 0 && LineOfTiles[i].Number == LineOfTiles[i + 1].Number && !LineOfTiles[i].mergedThisTurn && !LineOfTiles[i+1].mergedThisTurn)
            {
                // Neither tile may have merged already this move, so 2,2,4 ends as 4,4,0 rather
                // than 8,0,0. The 4 made here is flagged and refuses the second merge.
                LineOfTiles[i].Number *= 2;
                LineOfTiles[i + 1].Number = 0;
                LineOfTiles[i].mergedThisTurn = true;
                MergeSound.Play();

                LineOfTiles[i].PlayMergedAnimation();

                // Adds the merged value to the score, so merging two 2s scores 4.
                ScoreTracker3.Instance.Score3 += LineOfTiles[i].Number;

                // Reaching exactly 256 counts one generation and opens the won panel. The caller's
                // loop keeps settling the line after that.
                if (LineOfTiles[i].Number == 256)
                {
                    GenerationTracker3.Instance.GScore3 += 1;
                    YouWon();
                }
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Mirror of MakeOneMoveDownIndex: it scans from the last index down and moves tiles toward the
    /// end of the line. Example: 2,2,2 becomes 2,0,4, then 0,2,4.
    /// </summary>
    bool MakeOneMoveUpIndex(Tile3[] LineOfTiles)
    {
        for (int i = LineOfTiles.Length-1; i > 0; i--)
        {

            if (LineOfTiles[i].Number == 0 && LineOfTiles[i - 1].Number != 0)
            {
                LineOfTiles[i].Number = LineOfTiles[i - 1].Number;
                LineOfTiles[i - 1].Number = 0;
                return true;
            }
            else if (LineOfTiles[i].Number != 0 && LineOfTiles[i].Number == LineOfTiles[i - 1].Number && !LineOfTiles[i].mergedThisTurn && !LineOfTiles[i-1].mergedThisTurn)
            {
                LineOfTiles[i].Number *= 2;
                LineOfTiles[i - 1].Number = 0;
                LineOfTiles[i].mergedThisTurn = true;
                MergeSound.Play();

                LineOfTiles[i].PlayMergedAnimation();

                ScoreTracker3.Instance.Score3 += LineOfTiles[i].Number;

                if (LineOfTiles[i].Number == 256)
                {
                    GenerationTracker3.Instance.GScore3 += 1;
                    YouWon();
                }
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Fills one random empty tile and takes it out of EmptyTiles. The value is 4 when
    /// Random.Range(0, 10) returns 0, about one time in ten, and 2 otherwise. With no empty tile it
    /// does nothing. Callers rebuild the list first after a slide, since sliding changes which
    /// tiles are empty.
    /// </summary>
    private void Generate()
    {
        if (EmptyTiles.Count > 0)
        {

        int NextInd = Random.Range(0, EmptyTiles.Count);
        int RandTwoOrFour = Random.Range(0, 10);
        if (RandTwoOrFour == 0)
        {
            EmptyTiles[NextInd].Number = 4;
        }
        else
        {
            EmptyTiles[NextInd].Number = 2;
        }
        
        EmptyTiles[NextInd].PlayAppearAnimation();
        EmptyTiles.RemoveAt(NextInd);
        }
    }

    /// <summary>
    /// Cleared at the start of each Move so that any tile can merge again on the next move.
    /// </summary>
    void ResetMergedFlags()
    {
        foreach (Tile3 t in AllTiles)
        {
           t.mergedThisTurn = false;
        }
    }

    /// <summary>
    /// Rebuilds EmptyTiles from the board, in AllTiles order.
    /// </summary>
    void UpdateEmptyTiles()
    {
        EmptyTiles.Clear();
        foreach (Tile3 t in AllTiles)
        {
          if (t.Number == 0)
            {
                EmptyTiles.Add(t);
            }
        }
    }
//============================ START Other Funtions ==================================

    public void Move(MoveDirection3 md)
    {
        // moveMade and the merged flags are reset before either path runs, because both paths read
        // them.
        moveMade = false;
        ResetMergedFlags();

        

        // A delay above 0 hands the whole move to MoveCoroutine, which does its own spawn and
        // CanMove check. The block below is the instant path.
        if (delay > 0)
        {
           StartCoroutine(MoveCoroutine(md));
        }
        else
        {
      // rows.Count is 3, the same as the number of columns, so one index serves rows or columns
      // depending on direction. Down and Right move toward index 2 of each line; Up and Left move
      // toward index 0.
      for (int index = 0; index < rows.Count; index++)
        {
            switch (md)
            {
                case MoveDirection3.Down:
                    while (MakeOneMoveUpIndex(columns[index]))
                    {
                        // Any single step, slide or merge, marks the move as made.
                        moveMade = true;
                    }
                    break;

                case MoveDirection3.Left:
                    while (MakeOneMoveDownIndex(rows[index]))
                    {
                        moveMade = true;
                    }
                    break;

                case MoveDirection3.Right:
                    while (MakeOneMoveUpIndex(rows[index]))
                    {
                       moveMade = true;
                    }
                    break;

                case MoveDirection3.Up:
                    while (MakeOneMoveDownIndex(columns[index]))
                    {
                        moveMade = true;
                    }
                    break;
            }
        }

        if (moveMade)
        {
            // UpdateEmptyTiles must come before Generate, since the slide changed which tiles are
            // empty. A move that changed nothing spawns no tile.
            UpdateEmptyTiles();
            Generate();

            // This check runs after the new tile lands, so filling the last cell with no equal
            // neighbours ends the game, unless this move won and the won panel is showing.
            if (!CanMove() && !GameOverPanel.activeSelf)
            {
                GameOver();
            }
        }
        }
  }



    /// <summary>
    /// Settles one line toward its last index, pausing delay seconds after each step.
    /// lineMoveComplete[index] is false while it runs, and MoveCoroutine waits on that flag.
    /// </summary>
    IEnumerator MoveOneLineUpIndexCoroutine(Tile3[] line, int index)
    {
        lineMoveComplete[index] = false; 

        while (MakeOneMoveUpIndex(line))
        {
            moveMade = true;
            yield return new WaitForSeconds(delay);
        }

        lineMoveComplete[index] = true;   
    }

    /// <summary>
    /// Same as MoveOneLineUpIndexCoroutine, but toward index 0.
    /// </summary>
    IEnumerator MoveOneLineDownIndexCoroutine(Tile3[] line, int index)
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
    /// Animated form of Move. All lines move at the same time, one coroutine each, and this
    /// coroutine polls every frame until the three flags are back to true.
    /// </summary>
    IEnumerator MoveCoroutine(MoveDirection3 md)
    {
        State3 = GameState3.WaitingForMoveToEnd3;


        switch (md)
            {
                case MoveDirection3.Down:
                    for (int i = 0; i < columns.Count; i++)
                    {
                        // StartCoroutine runs each line up to its first yield before returning. A
                        // line with nothing to move has therefore already set its flag back to
                        // true.
                        StartCoroutine(MoveOneLineUpIndexCoroutine(columns[i], i));
                    }
                    break;

                case MoveDirection3.Left:
                    for (int i = 0; i < rows.Count; i++)
                    {
                        StartCoroutine(MoveOneLineDownIndexCoroutine(rows[i], i));
                    }
                    break;

                case MoveDirection3.Right:
                    for (int i = 0; i < rows.Count; i++)
                    {
                        StartCoroutine(MoveOneLineUpIndexCoroutine(rows[i], i));
                    }
                    break;

                case MoveDirection3.Up:
                    for (int i = 0; i < columns.Count; i++)   
                    {
                        StartCoroutine(MoveOneLineDownIndexCoroutine(columns[i], i));
                    }
                    break;
            }

        // Checked once per frame; the three fixed indexes match the three lines.
        while (!lineMoveComplete[0] || !lineMoveComplete[1] || !lineMoveComplete[2])
        {
            yield return null;
        }


        // Same finishing steps as the instant path in Move.
        if (moveMade)
        {
            UpdateEmptyTiles();
            Generate();

            if (!CanMove() && !GameOverPanel.activeSelf)
            {
                GameOver();
            }
        }   
        // Back to Playing3 so InputManager3 accepts keys again. StopAllCoroutines then ends this
        // coroutine and any other still running on this component.
        State3 = GameState3.Playing3;
        StopAllCoroutines();     
        
    }

    /// <summary>
    /// Key L opens the lost panel and key W the won panel at any moment. Neither changes the board
    /// or counts a generation.
    /// </summary>
    private void Update()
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
    // =============================================================
    // ============================= END ===========================
    // =============================================================
}

/// <summary>
/// Playing3 lets InputManager3 send moves; WaitingForMoveToEnd3 is set only while MoveCoroutine
/// runs.
/// </summary>
public enum GameState3
{
    Playing3,
    WaitingForMoveToEnd3
}

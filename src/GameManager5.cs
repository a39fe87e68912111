/*
 * Runs a sliding-tile merge game on a 5x5 grid of Tile5 objects. Start indexes the scene's tiles
 * into AllTiles and into row and column views. Each Move slides every line toward one edge by
 * repeating single steps from MakeOneMoveDownIndex or MakeOneMoveUpIndex, either all at once or,
 * when delay is positive, as per-line coroutines that advance one step per delay. After any
 * change, EmptyTiles is rebuilt, Generate spawns one tile and CanMove decides whether to show the
 * loss panel, while a merge reaching 2048 shows the win panel. NewGameButtonHandler and
 * ContinueButton clear the board, pick new RSIndex, RTIndex and FRTIndex values, spawn two tiles
 * and re-enable the input components that the end panels disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager5 : MonoBehaviour {
    [Header ("Game Functions")]
    [Space (10)]
    public GameState5 State5;
    /// <summary>
    /// Seconds between single slide or merge steps while a move plays out. At 0, Move finishes the
    /// whole move at once, and above 0 it hands the work to MoveCoroutine.
    /// </summary>
    [Range (0f, 2f)]
    public float delay;

    /// <summary>
    /// Set when any slide or merge happened during the current move. Move clears it and the line
    /// coroutines write it, so a new tile is spawned only after a real change.
    /// </summary>
    private bool moveMade;

    [Header ("GameOver Components")]
    [Space (10)]
    public GameObject GameOverPanel;
    /// <summary>
    /// ScorePanel and GenPanel are shown one at a time, swapped by ChangeScorePanels.
    /// </summary>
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
    /// The picks chain: RIndex (0..2) chooses a range for RSIndex (a group 0..7), and RSIndex
    /// chooses RTIndex in 4*RSIndex..4*RSIndex+3. FRTIndex keeps the last RTIndex for
    /// ContinueButton.
    /// </summary>
    [Header ("Image Array Numbers")]
    [Space (10)]
    public int RIndex;
    public int RSIndex;
    public int RTIndex;
    public int FRTIndex;

    [Header ("Audio")]
    [Space (10)]
    public AudioSource MergeSound;

    /// <summary>
    /// One flag per line index 0..4, false while that line's coroutine is still stepping.
    /// MoveCoroutine waits until all five are true, so the length must match the five lines.
    /// </summary>
    public bool[] lineMoveComplete = new bool[5] { true, true, true, true, true };

    /// <summary>
    /// True means the next ChangeScorePanels call shows GenPanel, and each call flips it.
    /// </summary>
    private bool ChangePanel = true;

    /// <summary>
    /// Indexed [row, col], filled from each tile's indRow and indCol in Start.
    /// </summary>
    private Tile5[, ] AllTiles = new Tile5[5, 5];

    /// <summary>
    /// columns[c][r] and rows[r][c] are the same Tile5 objects as AllTiles[r, c], so a change made
    /// through a line view changes the board.
    /// </summary>
    private List<Tile5[]> columns = new List<Tile5[]> ();
    private List<Tile5[]> rows = new List<Tile5[]> ();

    /// <summary>
    /// Cells whose Number is 0. Generate draws from it and removes what it fills, and
    /// UpdateEmptyTiles rebuilds it after a move, so it is exact only right after one of those.
    /// </summary>
    private List<Tile5> EmptyTiles = new List<Tile5> ();

    private void Start () {
        // Each Tile5 in the scene is placed by its own indRow and indCol, so the scene needs 25
        // tiles covering every index pair 0..4 once, or a cell stays null and the line arrays
        // below hold nulls.
        Tile5[] TileArray = FindObjectsOfType<Tile5> ();
        foreach (var tile in TileArray) {
            tile.Number = 0;
            AllTiles[tile.indRow, tile.indCol] = tile;
            EmptyTiles.Add (tile);
        }
        // Index 0 of each column is row 0, and index 0 of each row is column 0. The move
        // directions in Move depend on this order.
        columns.Add (new Tile5[] { AllTiles[0, 0], AllTiles[1, 0], AllTiles[2, 0], AllTiles[3, 0], AllTiles[4, 0] });
        columns.Add (new Tile5[] { AllTiles[0, 1], AllTiles[1, 1], AllTiles[2, 1], AllTiles[3, 1], AllTiles[4, 1] });
        columns.Add (new Tile5[] { AllTiles[0, 2], AllTiles[1, 2], AllTiles[2, 2], AllTiles[3, 2], AllTiles[4, 2] });
        columns.Add (new Tile5[] { AllTiles[0, 3], AllTiles[1, 3], AllTiles[2, 3], AllTiles[3, 3], AllTiles[4, 3] });
        columns.Add (new Tile5[] { AllTiles[0, 4], AllTiles[1, 4], AllTiles[2, 4], AllTiles[3, 4], AllTiles[4, 4] });

        rows.Add (new Tile5[] { AllTiles[0, 0], AllTiles[0, 1], AllTiles[0, 2], AllTiles[0, 3], AllTiles[0, 4] });
        rows.Add (new Tile5[] { AllTiles[1, 0], AllTiles[1, 1], AllTiles[1, 2], AllTiles[1, 3], AllTiles[1, 4] });
        rows.Add (new Tile5[] { AllTiles[2, 0], AllTiles[2, 1], AllTiles[2, 2], AllTiles[2, 3], AllTiles[2, 4] });
        rows.Add (new Tile5[] { AllTiles[3, 0], AllTiles[3, 1], AllTiles[3, 2], AllTiles[3, 3], AllTiles[3, 4] });
        rows.Add (new Tile5[] { AllTiles[4, 0], AllTiles[4, 1], AllTiles[4, 2], AllTiles[4, 3], AllTiles[4, 4] });

        // Random.Range with ints excludes the max, so RIndex is 0, 1 or 2, and RSIndex becomes 0,
        // one of 1..3, or one of 4..7. For example RIndex 2 with RSIndex 5 leads to RTIndex 20..23
        // below.
        RIndex = Random.Range (0, 3);
        if (RIndex == 0) {
            RSIndex = 0;
        } else if (RIndex == 1) {
            RSIndex = Random.Range (1, 4);
        } else if (RIndex == 2) {
            RSIndex = Random.Range (4, 8);
        }

        // Same mapping as PickRTIndex: group g gives RTIndex in 4g..4g+3.
        switch (RSIndex) {
            case 0:
                RTIndex = Random.Range (0, 4);
                break;
            case 1:
                RTIndex = Random.Range (4, 8);
                break;
            case 2:
                RTIndex = Random.Range (8, 12);
                break;
            case 3:
                RTIndex = Random.Range (12, 16);
                break;
            case 4:
                RTIndex = Random.Range (16, 20);
                break;
            case 5:
                RTIndex = Random.Range (20, 24);
                break;
            case 6:
                RTIndex = Random.Range (24, 28);
                break;
            case 7:
                RTIndex = Random.Range (28, 32);
                break;
            default:
                Debug.LogError ("Check the numbers!");
                break;
        }

        FRTIndex = RTIndex;

        // Two calls give the board two starting tiles, drawn from EmptyTiles, which holds all 25
        // cells at this point.
        Generate ();
        Generate ();

        // Swaps the score and generation panels right away and again every 4 seconds.
        InvokeRepeating ("ChangeScorePanels", 0.0f, 4.0f);
    }
    /// <summary>
    /// Locks input by disabling InputManager5 and TouchInputManager5 found on this object or a
    /// parent. It then shows the end panel with the win image and the Continue button, and
    /// ContinueButton or NewGameButtonHandler turn input back on.
    /// </summary>
    void YouWon () {
        var InputManagerScript = GetComponentInParent<InputManager5> ();
        InputManagerScript.enabled = false;
        var TouchInputManagerScript = GetComponentInParent<TouchInputManager5> ();
        TouchInputManagerScript.enabled = false;

        GameOverPanel.SetActive (true);
        YouLostImage.SetActive (false);
        YouWonImage.SetActive (true);
        YouLostText.SetActive (false);
        YouWonText.SetActive (true);

        RestartButton.SetActive (false);
        ContinueGameButton.SetActive (true);

        // Score and generation count come from the live trackers. The high score and total are
        // read from PlayerPrefs, which returns 0 for a key never saved.
        GameOverScoreText.text = ScoreTracker5.Instance.Score5.ToString ();
        GameOverHighScoreText.text = PlayerPrefs.GetInt ("HighScore5").ToString ();
        GOGenScoreText.text = GenerationTracker5.Instance.GScore5.ToString ();
        GOTotalGenScoreText.text = PlayerPrefs.GetInt ("Total5").ToString ();

        // The same two PlayerPrefs values are posted to two leaderboards.
        PlayGamesController.PostToLeaderboardHS5 (PlayerPrefs.GetInt ("HighScore5"));
        PlayGamesController.PostToLeaderboardTG5 (PlayerPrefs.GetInt ("Total5"));
    }

    /// <summary>
    /// Mirror of YouWon with the loss image and text, and with the Restart button shown instead of
    /// Continue.
    /// </summary>
    void GameOver () {
        var InputManagerScript = GetComponentInParent<InputManager5> ();
        InputManagerScript.enabled = false;
        var TouchInputManagerScript = GetComponentInParent<TouchInputManager5> ();
        TouchInputManagerScript.enabled = false;

        GameOverPanel.SetActive (true);
        YouLostImage.SetActive (true);
        YouWonImage.SetActive (false);
        YouLostText.SetActive (true);
        YouWonText.SetActive (false);

        RestartButton.SetActive (true);
        ContinueGameButton.SetActive (false);

        GameOverScoreText.text = ScoreTracker5.Instance.Score5.ToString ();
        GameOverHighScoreText.text = PlayerPrefs.GetInt ("HighScore5").ToString ();
        GOGenScoreText.text = GenerationTracker5.Instance.GScore5.ToString ();
        GOTotalGenScoreText.text = PlayerPrefs.GetInt ("Total5").ToString ();

        PlayGamesController.PostToLeaderboardHS5 (PlayerPrefs.GetInt ("HighScore5"));
        PlayGamesController.PostToLeaderboardTG5 (PlayerPrefs.GetInt ("Total5"));
    }

    /// <summary>
    /// Called by InvokeRepeating and alternates which of the two panels is visible.
    /// </summary>
    void ChangeScorePanels () {
        if (ChangePanel) {
            ScorePanel.SetActive (false);
            GenPanel.SetActive (true);

            ChangePanel = false;
        } else if (!ChangePanel) {
            ScorePanel.SetActive (true);
            GenPanel.SetActive (false);

            ChangePanel = true;
        }
    }

    /// <summary>
    /// An empty cell always allows a move. On a full board, a move exists only if two neighbours in
    /// a column (first loop) or in a row (second loop) hold the same number and could merge.
    /// EmptyTiles must be current, which holds when this runs right after UpdateEmptyTiles and
    /// Generate.
    /// </summary>
    private bool CanMove () {
        if (EmptyTiles.Count > 0) {
            return true;
        }

        for (int i = 0; i < columns.Count; i++) {
            // j stops one short of the end so j + 1 stays within 0..4. rows.Count and
            // columns.Count are both 5, so the two bounds are interchangeable.
            for (int j = 0; j < rows.Count - 1; j++) {
                if (AllTiles[j, i].Number == AllTiles[j + 1, i].Number) {
                    return true;
                }
            }
        }

        for (int i = 0; i < rows.Count; i++) {
            for (int j = 0; j < columns.Count -1; j++) {
                if (AllTiles[i, j].Number == AllTiles[i, j + 1].Number) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Full restart. Both scores go to 0, every tile is emptied and EmptyTiles is refilled with all
    /// 25, then the same random pick as Start runs before two tiles spawn and input is re-enabled.
    /// </summary>
    public void NewGameButtonHandler () {
        ScoreTracker5.Instance.Score5 = 0;
        GenerationTracker5.Instance.GScore5 = 0;
        GameOverPanel.SetActive (false);
        EmptyTiles.Clear ();
        foreach (Tile5 tile in AllTiles) {
            tile.Number = 0;
            AllTiles[tile.indRow, tile.indCol] = tile;
            EmptyTiles.Add (tile);
        }
        RIndex = Random.Range (0, 3);
        if (RIndex == 0) {
            RSIndex = 0;
        } else if (RIndex == 1) {
            RSIndex = Random.Range (1, 4);
        } else if (RIndex == 2) {
            RSIndex = Random.Range (4, 8);
        }

        switch (RSIndex) {
            case 0:
                RTIndex = Random.Range (0, 4);
                break;
            case 1:
                RTIndex = Random.Range (4, 8);
                break;
            case 2:
                RTIndex = Random.Range (8, 12);
                break;
            case 3:
                RTIndex = Random.Range (12, 16);
                break;
            case 4:
                RTIndex = Random.Range (16, 20);
                break;
            case 5:
                RTIndex = Random.Range (20, 24);
                break;
            case 6:
                RTIndex = Random.Range (24, 28);
                break;
            case 7:
                RTIndex = Random.Range (28, 32);
                break;
            default:
                Debug.LogError ("Check the numbers!");
                break;
        }

        FRTIndex = RTIndex;

        Generate ();
        Generate ();

        var InputManagerScript = GetComponentInParent<InputManager5> ();
        InputManagerScript.enabled = true;
        var TouchInputManagerScript = GetComponentInParent<TouchInputManager5> ();
        TouchInputManagerScript.enabled = true;
    }

    /// <summary>
    /// Turns a group 0..7 into RTIndex = 4*group + 0..3 and copies it to FRTIndex, so group 6 gives
    /// 24..27. Any other value logs an error, leaves RTIndex unchanged and still copies it to
    /// FRTIndex.
    /// </summary>
    public void PickRTIndex (int RandNumber) {
        switch (RandNumber) {
            case 0:
                RTIndex = Random.Range (0, 4);
                break;
            case 1:
                RTIndex = Random.Range (4, 8);
                break;
            case 2:
                RTIndex = Random.Range (8, 12);
                break;
            case 3:
                RTIndex = Random.Range (12, 16);
                break;
            case 4:
                RTIndex = Random.Range (16, 20);
                break;
            case 5:
                RTIndex = Random.Range (20, 24);
                break;
            case 6:
                RTIndex = Random.Range (24, 28);
                break;
            case 7:
                RTIndex = Random.Range (28, 32);
                break;
            default:
                Debug.LogError ("Check the numbers!");
                break;
        }

        FRTIndex = RTIndex;
    }
    /// <summary>
    /// Starts a new board after a win without touching Score5 or GScore5, so both keep adding up
    /// across boards. The next group depends on the previous FRTIndex through the switch below.
    /// </summary>
    public void ContinueButton () {
        GameOverPanel.SetActive (false);
        EmptyTiles.Clear ();
        foreach (Tile5 tile in AllTiles) {
            tile.Number = 0;
            AllTiles[tile.indRow, tile.indCol] = tile;
            EmptyTiles.Add (tile);
        }
        // FRTIndex holds the previous board's pick in 0..31, and each case limits which group 0..7
        // the next board may draw from. PickRTIndex then expands that group into a new FRTIndex,
        // which feeds the following Continue.
        switch (FRTIndex) {
            // RIndex picks the branch here: group 0 or group 1 each with chance 1/3, and group 6
            // or group 7 each with chance 1/6.
            case 0:
                RIndex = Random.Range (0, 3);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    RSIndex = 1;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (6, 8);
                    PickRTIndex (RSIndex);
                }
                break;
            case 1:
                RIndex = Random.Range (0, 3);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    RSIndex = 1;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    // Range(3, 6) gives 3, 4 or 5, and 4 is moved to 5, so the group is 3 with
                    // chance 1/3 or 5 with chance 2/3.
                    RSIndex = Random.Range (3, 6);
                    if (RSIndex == 4) {
                        RSIndex += 1;
                    }
                    PickRTIndex (RSIndex);
                }
                break;
            case 2:
                RIndex = Random.Range (0, 3);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    RSIndex = 1;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    // Gives 2, 3 or 4, with 3 moved to 4, so the group is 2 or 4 and 4 is twice as
                    // likely.
                    RSIndex = Random.Range (2, 5);
                    if (RSIndex == 3) {
                        RSIndex += 1;
                    }
                    PickRTIndex (RSIndex);
                }
                break;
            case 3:
                // Range(0, 2) gives only 0 or 1, so the group is 0 or 1 with equal chance.
                RIndex = Random.Range (0, 2);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    RSIndex = 1;
                    PickRTIndex (RSIndex);
                }
                break;
            case 4:
                RIndex = Random.Range (0, 3);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    RSIndex = 1;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (6, 8);
                    PickRTIndex (RSIndex);
                }
                break;
            case 5:
                RIndex = Random.Range (0, 3);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    // 1, 2 or 3 with 2 moved to 3, so group 1 or group 3.
                    RSIndex = Random.Range (1, 4);
                    if (RSIndex == 2) {
                        RSIndex += 1;
                    }
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = 5;
                    PickRTIndex (RSIndex);
                }
                break;
            case 6:
                RIndex = Random.Range (0, 3);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    // Range(1, 3) gives group 1 or 2.
                    RSIndex = Random.Range (1, 3);
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = 4;
                    PickRTIndex (RSIndex);
                }
                break;
            case 7:
                RIndex = Random.Range (0, 2);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    RSIndex = 1;
                    PickRTIndex (RSIndex);
                }
                break;
            case 8:
                // Range(1, 3) never yields 0, so group 0 cannot follow FRTIndex 8.
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = 2;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    // 4, 5, 6 or 7 with 5 moved to 6, so within this branch group 6 has chance 1/2
                    // and groups 4 and 7 each 1/4.
                    RSIndex = Random.Range (4, 8);
                    if (RSIndex == 5) {
                        RSIndex += 1;
                    }
                    PickRTIndex (RSIndex);
                }
                break;
            case 9:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = Random.Range (2, 4);
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (4, 6);
                    PickRTIndex (RSIndex);
                }
                break;
            case 10:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = 2;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = 4;
                    PickRTIndex (RSIndex);
                }
                break;
            case 11:
                RIndex = Random.Range (0, 3);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    RSIndex = Random.Range (1, 3);
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = 4;
                    PickRTIndex (RSIndex);
                }
                break;
            case 12:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = 3;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (5, 8);
                    PickRTIndex (RSIndex);
                }
                break;
            case 13:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = 3;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = 5;
                    PickRTIndex (RSIndex);
                }
                break;
            case 14:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = Random.Range (2, 4);
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (4, 6);
                    PickRTIndex (RSIndex);
                }
                break;
            case 15:
                RIndex = Random.Range (0, 3);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    RSIndex = Random.Range (1, 4);
                    if (RSIndex == 2) {
                        RSIndex += 1;
                    }
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = 5;
                    PickRTIndex (RSIndex);
                }
                break;
            case 16:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = 2;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (4, 8);
                    if (RSIndex == 5) {
                        RSIndex += 1;
                    }
                    PickRTIndex (RSIndex);
                }
                break;
            case 17:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = Random.Range (2, 4);
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (4, 6);
                    PickRTIndex (RSIndex);
                }
                break;
            case 18:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = 2;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = 4;
                    PickRTIndex (RSIndex);
                }
                break;
            case 19:
                RIndex = Random.Range (0, 3);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    RSIndex = Random.Range (1, 3);
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = 4;
                    PickRTIndex (RSIndex);
                }
                break;
            case 20:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = 3;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (5, 8);
                    PickRTIndex (RSIndex);
                }
                break;
            case 21:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = 3;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = 5;
                    PickRTIndex (RSIndex);
                }
                break;
            case 22:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = Random.Range (2, 4);
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (4, 6);
                    PickRTIndex (RSIndex);
                }
                break;
            case 23:
                RIndex = Random.Range (0, 3);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    RSIndex = Random.Range (1, 4);
                    if (RSIndex == 2) {
                        RSIndex += 1;
                    }
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = 5;
                    PickRTIndex (RSIndex);
                }
                break;
            case 24:
                // RIndex is fixed at 2, so the group is 6 or 7 with equal chance.
                RIndex = 2;
                if (RIndex == 2) {
                    RSIndex = Random.Range (6, 8);
                    PickRTIndex (RSIndex);
                }
                break;
            case 25:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = 3;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (5, 8);
                    PickRTIndex (RSIndex);
                }
                break;
            case 26:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = 2;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (4, 8);
                    if (RSIndex == 5) {
                        RSIndex += 1;
                    }
                    PickRTIndex (RSIndex);
                }
                break;
            case 27:
                RIndex = Random.Range (0, 3);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    RSIndex = 1;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (6, 8);
                    PickRTIndex (RSIndex);
                }
                break;
            case 28:
                RIndex = 2;
                if (RIndex == 2) {
                    RSIndex = Random.Range (6, 8);
                    PickRTIndex (RSIndex);
                }
                break;
            case 29:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = 3;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (5, 8);
                    PickRTIndex (RSIndex);
                }
                break;
            case 30:
                RIndex = Random.Range (1, 3);
                if (RIndex == 1) {
                    RSIndex = 2;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (4, 8);
                    if (RSIndex == 5) {
                        RSIndex += 1;
                    }
                    PickRTIndex (RSIndex);
                }
                break;
            case 31:
                RIndex = Random.Range (0, 3);
                if (RIndex == 0) {
                    RSIndex = 0;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 1) {
                    RSIndex = 1;
                    PickRTIndex (RSIndex);
                } else if (RIndex == 2) {
                    RSIndex = Random.Range (6, 8);
                    PickRTIndex (RSIndex);
                }
                break;
            // Taken only if FRTIndex is outside 0..31. Nothing is picked, and RTIndex and FRTIndex
            // keep their values.
            default:
                Debug.LogError ("Check the numbers!");
                break;
        }
        // Two tiles on the emptied board, then input is re-enabled. GameOverPanel was already
        // hidden at the top.
        Generate ();
        Generate ();

        var InputManagerScript = GetComponentInParent<InputManager5> ();
        InputManagerScript.enabled = true;
        var TouchInputManagerScript = GetComponentInParent<TouchInputManager5> ();
        TouchInputManagerScript.enabled = true;
    }

    /// <summary>
    /// Makes at most one change toward index 0 and reports whether it did. At the first i scanned
    /// from 0, either a tile slides one cell into an empty cell or two equal unmerged tiles merge
    /// into i, and callers repeat until false. Example [2,2,4,0,0]: call 1 merges to [4,0,4,0,0]
    /// and marks index 0, call 2 slides to [4,4,0,0,0], and call 3 finds index 0 already merged, so
    /// the line stays [4,4,0,0,0].
    /// </summary>
    private bool MakeOneMoveDownIndex (Tile5[] LineOfTiles) {
        for (int i = 0; i < LineOfTiles.Length - 1; i++) {
            // if the cell is empty, but the next cell is not, then move the next cell in
            if (LineOfTiles[i].Number == 0 && LineOfTiles[i + 1].Number != 0) {
                LineOfTiles[i].Number = LineOfTiles[i + 1].Number;
                LineOfTiles[i + 1].Number = 0;
                return true;
            }

            // Both merged flags must be clear, so a tile made by a merge cannot merge again in the
            // same move. ResetMergedFlags clears them at the start of Move.
            if (LineOfTiles[i].Number != 0 && LineOfTiles[i].Number == LineOfTiles[i + 1].Number && !LineOfTiles[i].mergedThisTurn && !LineOfTiles[i + 1].mergedThisTurn) {
                // if they're the same number, then add them together
                LineOfTiles[i].Number *= 2;
                LineOfTiles[i + 1].Number = 0;
                LineOfTiles[i].mergedThisTurn = true;
                MergeSound.Play ();
                LineOfTiles[i].PlayMergedAnimation ();
                // Score rises by the new value, so merging two 8s adds 16.
                ScoreTracker5.Instance.Score5 += LineOfTiles[i].Number;
                // Reaching 2048 counts one generation and opens the win panel. The method still
                // returns true, so the caller keeps finishing the move.
                if (LineOfTiles[i].Number == 2048) {
                    GenerationTracker5.Instance.GScore5 += 1;
                    YouWon ();
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of MakeOneMoveDownIndex that scans from the last index down and moves tiles toward
    /// index 4. Down uses it on columns (toward row 4) and Right on rows (toward column 4).
    /// </summary>
    private bool MakeOneMoveUpIndex (Tile5[] LineOfTiles) {
        for (int i = LineOfTiles.Length - 1; i > 0; i--) {
            if (LineOfTiles[i].Number == 0 && LineOfTiles[i - 1].Number != 0) {
                LineOfTiles[i].Number = LineOfTiles[i - 1].Number;
                LineOfTiles[i - 1].Number = 0;
                return true;
            }

            if (LineOfTiles[i].Number != 0 && LineOfTiles[i].Number == LineOfTiles[i - 1].Number && !LineOfTiles[i].mergedThisTurn && !LineOfTiles[i - 1].mergedThisTurn) {
                LineOfTiles[i].Number *= 2;
                LineOfTiles[i - 1].Number = 0;
                LineOfTiles[i].mergedThisTurn = true;
                MergeSound.Play ();
                LineOfTiles[i].PlayMergedAnimation ();
                ScoreTracker5.Instance.Score5 += LineOfTiles[i].Number;
                if (LineOfTiles[i].Number == 2048) {
                    GenerationTracker5.Instance.GScore5 += 1;
                    YouWon ();
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fills one random empty cell with 4 when the 0..9 draw is 0 (1 in 10) and with 2 otherwise,
    /// then removes that cell from EmptyTiles. Does nothing when the list is empty.
    /// </summary>
    private void Generate () {
        if (EmptyTiles.Count > 0) {
            int i = Random.Range (0, EmptyTiles.Count);
            int j = Random.Range (0, 10);
            if (j == 0) {
                EmptyTiles[i].Number = 4;
            } else {
                EmptyTiles[i].Number = 2;
            }
            EmptyTiles[i].PlayAppearAnimation ();
            EmptyTiles.RemoveAt (i);
        }
    }

    /// <summary>
    /// Runs at the start of each move so merges from the previous move do not block merging now.
    /// </summary>
    private void ResetMergedFlags () {
        foreach (Tile5 tile in AllTiles) {
            tile.mergedThisTurn = false;
        }
    }

    /// <summary>
    /// Rebuilds the list from the board, since the slides and merges of a move change which cells
    /// are empty.
    /// </summary>
    private void UpdateEmptyTiles () {
        EmptyTiles.Clear ();
        foreach (Tile5 tile in AllTiles) {
            if (tile.Number == 0) {
                EmptyTiles.Add (tile);
            }
        }
    }

    /// <summary>
    /// Entry point for one player move. Down and Right push toward the high index of columns and
    /// rows, and Up and Left push toward index 0. With delay 0 every line is finished here at once;
    /// otherwise MoveCoroutine does the same work across frames and this method returns
    /// immediately.
    /// </summary>
    public void Move (MoveDirection5 md) {
        moveMade = false;
        ResetMergedFlags ();

        if (delay > 0) {
            StartCoroutine (MoveCoroutine (md));
        } else {
            // rows.Count bounds the loop for both rows and columns, since both lists hold 5 lines.
            for (int i = 0; i < rows.Count; i++) {
                switch (md) {
                    case MoveDirection5.Down:
                        while (MakeOneMoveUpIndex (columns[i])) {
                            moveMade = true;
                        }
                        break;
                    case MoveDirection5.Left:
                        while (MakeOneMoveDownIndex (rows[i])) {
                            moveMade = true;
                        }
                        break;
                    case MoveDirection5.Right:
                        while (MakeOneMoveUpIndex (rows[i])) {
                            moveMade = true;
                        }
                        break;
                    case MoveDirection5.Up:
                        while (MakeOneMoveDownIndex (columns[i])) {
                            moveMade = true;
                        }
                        break;
                }
            }

            // A new tile appears only if something moved or merged, so a swipe against a wall does
            // not fill the board.
            if (moveMade) {
                UpdateEmptyTiles ();
                Generate ();

                // The activeSelf check keeps a win panel opened during this move from being
                // replaced by the loss panel.
                if (!CanMove () && !GameOverPanel.activeSelf) {
                    GameOver ();
                }
            }
        }
    }

    /// <summary>
    /// Steps one line, pausing delay seconds after each single slide or merge, and keeps its
    /// lineMoveComplete flag false until the line can no longer change. A line with nothing to do
    /// sets its flag back to true before the first yield.
    /// </summary>
    private IEnumerator MoveOneLineUpIndexCoroutine (Tile5[] line, int index) {
        lineMoveComplete[index] = false;
        while (MakeOneMoveUpIndex (line)) {
            moveMade = true;
            yield return new WaitForSeconds (delay);
        }
        lineMoveComplete[index] = true;
    }

    private IEnumerator MoveOneLineDownIndexCoroutine (Tile5[] line, int index) {
        lineMoveComplete[index] = false;
        while (MakeOneMoveDownIndex (line)) {
            moveMade = true;
            yield return new WaitForSeconds (delay);
        }
        lineMoveComplete[index] = true;
    }

    /// <summary>
    /// Starts one line coroutine per row or column, all running side by side, then waits frame by
    /// frame until all five flags are true. Only then does it spawn a tile and check for game over,
    /// as Move does. State5 stays WaitingForMoveToEnd5 for that whole time.
    /// </summary>
    private IEnumerator MoveCoroutine (MoveDirection5 md) {
        State5 = GameState5.WaitingForMoveToEnd5;
        switch (md) {
            case MoveDirection5.Down:
                for (int i = 0; i < columns.Count; i++) {
                    StartCoroutine (MoveOneLineUpIndexCoroutine (columns[i], i));
                }
                break;
            case MoveDirection5.Left:
                for (int i = 0; i < rows.Count; i++) {
                    StartCoroutine (MoveOneLineDownIndexCoroutine (rows[i], i));
                }
                break;
            case MoveDirection5.Right:
                for (int i = 0; i < rows.Count; i++) {
                    StartCoroutine (MoveOneLineUpIndexCoroutine (rows[i], i));
                }
                break;
            case MoveDirection5.Up:
                for (int i = 0; i < columns.Count; i++) {
                    StartCoroutine (MoveOneLineDownIndexCoroutine (columns[i], i));
                }
                break;
            default:
                break;
        }

        // Polls once per frame, because lines needing different numbers of steps finish at
        // different times.
        while (!(lineMoveComplete[0] && lineMoveComplete[1] && lineMoveComplete[2] && lineMoveComplete[3] && lineMoveComplete[4])) {
            yield return null;
        }

        if (moveMade) {
            UpdateEmptyTiles ();
            Generate ();
            if (!CanMove () && !GameOverPanel.activeSelf) {
                GameOver ();
            }
        }

        State5 = GameState5.Playing5;
        // Runs last, after State5 is set back, so the coroutines started on this component end
        // here.
        StopAllCoroutines ();
    }

    /// <summary>
    /// The L key opens the loss panel and the W key opens the win panel at any time, including
    /// during play.
    /// </summary>
    private void Update () {
        if (Input.GetKeyDown (KeyCode.L)) {
            GameOver ();
        }
        else if (Input.GetKeyDown (KeyCode.W)) {
            YouWon ();
        }
    }
}

/// <summary>
/// Move phase kept in State5. MoveCoroutine sets WaitingForMoveToEnd5 while the stepped moves run
/// and sets Playing5 once they finish.
/// </summary>
public enum GameState5
{
    Playing5,
    WaitingForMoveToEnd5
}

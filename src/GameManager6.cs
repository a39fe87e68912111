/*
 * Runs a sliding number-merge game on a 6×6 grid of Tile6 objects. Start collects the tiles into a
 * row-major array and into row and column line lists, draws a chain of image indices (RIndex,
 * RSIndex, RTIndex, FRTIndex) and places two starting tiles. Move either slides every line at once
 * or, when delay is positive, runs MoveCoroutine, which steps all six lines in parallel coroutines
 * and waits on lineMoveComplete. Both paths share moveMade, the tiles' mergedThisTurn flags and
 * EmptyTiles; after a move that changed the board they rebuild EmptyTiles, spawn one tile and test
 * CanMove. A merge reaching 2048 opens the win panel and a stuck board opens the loss panel;
 * ContinueButton and NewGameButtonHandler clear and reseed the board.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class GameManager6 : MonoBehaviour
{
    [Header("Game Functions")]
    [Space(10)]
    public GameState6 State6;

    [Range(0f, 2f)]
    public float delay;

    /// <summary>
    /// Set to true by any successful single step in either move path and read only after every line
    /// has finished, to decide whether a new tile is spawned.
    /// </summary>
    private bool moveMade;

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

    /// <summary>
    /// The four Text fields are filled the same way by YouWon and GameOver, from the two score
    /// trackers and from PlayerPrefs.
    /// </summary>
    public Text GameOverScoreText ;

    public Text GameOverHighScoreText;

    public Text GOGenScoreText;

    public Text GOTotalGenScoreText;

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
    /// Drives the four-second toggle in ChangeScorePanels; it starts true, so the first call shows
    /// GenPanel.
    /// </summary>
    private bool ChangePanel = true;

    /// <summary>
    /// One flag per line; six entries because the grid is 6×6. MoveCoroutine waits until all six
    /// are true again.
    /// </summary>
    public bool [] lineMoveComplete = {true, true, true, true, true, true};

    /// <summary>
    /// Indexed [row, column] from each tile's indRow and indCol; the same Tile6 objects also appear
    /// in columns and rows.
    /// </summary>
    private Tile6 [,] AllTiles = new Tile6[6, 6];

    /// <summary>
    /// columns[c] lists column c from row 0 to row 5, and rows[r] lists row r from column 0 to
    /// column 5. Because these are the same objects as in AllTiles, a change to a number through a
    /// line is a change to the grid.
    /// </summary>
    private List<Tile6[]> columns = new List<Tile6[]>();
    private List<Tile6[]> rows = new List<Tile6[]>();

    /// <summary>
    /// Tiles whose Number is 0. Generate removes the tile it fills, and UpdateEmptyTiles rebuilds
    /// the list after a move, since single steps do not maintain it.
    /// </summary>
    private List<Tile6> EmptyTiles = new List<Tile6>();

    void Start()
    {
        // Every Tile6 in the scene is expected to have indRow and indCol in 0..5, one tile per
        // cell. An index outside that range throws IndexOutOfRangeException, and an unfilled cell
        // stays null.
        Tile6 [] AllTiles6 = FindObjectsOfType<Tile6>();
        foreach(Tile6 CurrentTile in AllTiles6)
        {
            CurrentTile.Number = 0;
            AllTiles[CurrentTile.indRow, CurrentTile.indCol] = CurrentTile;
            EmptyTiles.Add(CurrentTile);
        }

        // Built by hand after the grid is filled, so each line array holds the final tile
        // references.
        columns.Add(new Tile6[] {AllTiles[0,0], AllTiles[1,0], AllTiles[2,0], AllTiles[3,0], AllTiles[4,0], AllTiles[5,0]});
        columns.Add(new Tile6[] {AllTiles[0,1], AllTiles[1,1], AllTiles[2,1], AllTiles[3,1], AllTiles[4,1], AllTiles[5,1]});
        columns.Add(new Tile6[] {AllTiles[0,2], AllTiles[1,2], AllTiles[2,2], AllTiles[3,2], AllTiles[4,2], AllTiles[5,2]});
        columns.Add(new Tile6[] {AllTiles[0,3], AllTiles[1,3], AllTiles[2,3], AllTiles[3,3], AllTiles[4,3], AllTiles[5,3]});
        columns.Add(new Tile6[] {AllTiles[0,4], AllTiles[1,4], AllTiles[2,4], AllTiles[3,4], AllTiles[4,4], AllTiles[5,4]});
        columns.Add(new Tile6[] {AllTiles[0,5], AllTiles[1,5], AllTiles[2,5], AllTiles[3,5], AllTiles[4,5], AllTiles[5,5]});

        rows.Add(new Tile6 [] {AllTiles[0,0], AllTiles[0,1], AllTiles[0,2], AllTiles[0,3], AllTiles[0,4], AllTiles[0,5]});
        rows.Add(new Tile6 [] {AllTiles[1,0], AllTiles[1,1], AllTiles[1,2], AllTiles[1,3], AllTiles[1,4], AllTiles[1,5]});
        rows.Add(new Tile6 [] {AllTiles[2,0], AllTiles[2,1], AllTiles[2,2], AllTiles[2,3], AllTiles[2,4], AllTiles[2,5]});
        rows.Add(new Tile6 [] {AllTiles[3,0], AllTiles[3,1], AllTiles[3,2], AllTiles[3,3], AllTiles[3,4], AllTiles[3,5]});
        rows.Add(new Tile6 [] {AllTiles[4,0], AllTiles[4,1], AllTiles[4,2], AllTiles[4,3], AllTiles[4,4], AllTiles[4,5]});
        rows.Add(new Tile6 [] {AllTiles[5,0], AllTiles[5,1], AllTiles[5,2], AllTiles[5,3], AllTiles[5,4], AllTiles[5,5]});

        // Random.Range with ints excludes the upper bound, so RIndex is 0, 1 or 2, each with a
        // one-in-three chance.
        RIndex = Random.Range(0,3);
 
        if (RIndex == 0)
            RSIndex = 0;
            // Zero

        else if (RIndex == 1)
        { 
            RSIndex = Random.Range(1,4);
            // 1, 2, 3
        }

        else if (RIndex == 2)
        { 
            RSIndex = Random.Range(4,8);
            // 4, 5, 6, 7
        }

        // Block n covers RTIndex 4n to 4n+3; for example RIndex 2 → RSIndex 5 → RTIndex in 20..23.
        // The default branch only runs for an RSIndex outside 0..7 and leaves RTIndex unchanged.
        switch (RSIndex)
        {
            case 0:
                RTIndex = Random.Range(0,4);
                // Zero and 0 1 2 3
                break;
            case 1:
                RTIndex = Random.Range(4,8);
                // Zero and 4 5 6 7
                break;
            case 2:
                RTIndex = Random.Range(8,12);
                // Zero and 8 9 10 11
                break;
            case 3:
                RTIndex = Random.Range(12,16);
                // Zero and 12 13 14 15
                break;
            case 4:
                RTIndex = Random.Range(16,20);
                // One and 16 17 18 19
                break;
            case 5:
                RTIndex = Random.Range(20,24);
                // One and 20 21 22 23
                break;
            case 6:
                RTIndex = Random.Range(24,28);
                // One and 24 25 26 27
                break;
            case 7:
                RTIndex = Random.Range(28,32);
                // One and 28 29 30 31
                break;
            default:
                Debug.LogError("Check the numbers!");
                break;
        }

        // Saved so that ContinueButton can base the next round's block on the index used in this
        // one.
        FRTIndex = RTIndex;
        
        // Two calls place two different tiles, because Generate removes each filled tile from
        // EmptyTiles.
        Generate();
        Generate();

        // Calls ChangeScorePanels at once and then every 4 seconds, for the life of this
        // component.
        InvokeRepeating("ChangeScorePanels", 0, 4);
    }

    private void YouWon()
    {
        // Disables both input components, which are found on this object or a parent, so no move
        // can start while the panel is shown; NewGameButtonHandler and ContinueButton enable them
        // again.
        GetComponentInParent<InputManager6>().enabled = false;

        GetComponentInParent<TouchInputManager6>().enabled = false;

        GameOverPanel.SetActive(true);

        YouLostImage.SetActive(false);
        YouWonImage.SetActive(true);
        YouLostText.SetActive(false);
        YouWonText.SetActive(true);

        RestartButton.SetActive(false);
        // Offers Continue instead of Restart; GameOver sets the two buttons the other way round.
        ContinueGameButton.SetActive(true);

        GameOverScoreText.text = ScoreTracker6.Instance.Score6.ToString();

        // PlayerPrefs.GetInt returns 0 when the key is missing. This class only reads HighScore6
        // and Total6; it never writes them.
        GameOverHighScoreText.text = PlayerPrefs.GetInt("HighScore6").ToString();

        GOGenScoreText.text = GenerationTracker6.Instance.GScore6.ToString();

        GOTotalGenScoreText.text = PlayerPrefs.GetInt("Total6").ToString();

        // Posts the stored values and not the current Score6, so the leaderboards receive whatever
        // was last saved under these keys.
        PlayGamesController.PostToLeaderboardHS6(PlayerPrefs.GetInt("HighScore6"));

        PlayGamesController.PostToLeaderboardTG6(PlayerPrefs.GetInt("Total6"));

    
    }

    /// <summary>
    /// Identical to YouWon except that it shows the loss image and text and the Restart button; it
    /// is reached from a move that leaves no option, or from the L key.
    /// </summary>
    private void GameOver()
    {
        GetComponentInParent<InputManager6>().enabled = false;

        GetComponentInParent<TouchInputManager6>().enabled = false;

        GameOverPanel.SetActive(true);

        YouLostImage.SetActive(true);
        YouWonImage.SetActive(false);
        YouLostText.SetActive(true);
        YouWonText.SetActive(false);
        
        RestartButton.SetActive(true);
        ContinueGameButton.SetActive(false);

        GameOverScoreText.text = ScoreTracker6.Instance.Score6.ToString();

        GameOverHighScoreText.text = PlayerPrefs.GetInt("HighScore6").ToString();

        GOGenScoreText.text = GenerationTracker6.Instance.GScore6.ToString();

        GOTotalGenScoreText.text = PlayerPrefs.GetInt("Total6").ToString();

        PlayGamesController.PostToLeaderboardHS6(PlayerPrefs.GetInt("HighScore6"));

        PlayGamesController.PostToLeaderboardTG6(PlayerPrefs.GetInt("Total6"));
    }

    /// <summary>
    /// A two-state toggle: each call swaps which of ScorePanel and GenPanel is active and flips
    /// ChangePanel.
    /// </summary>
    void  ChangeScorePanels()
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
    /// Called only after a tile has been spawned, so EmptyTiles already excludes the new tile. Any
    /// empty cell means a move is possible; otherwise a move exists only when two neighbours in a
    /// column or a row hold the same number.
    /// </summary>
    bool CanMove()
    {
        // If there are more empty tiles we can move
        if (EmptyTiles.Count > 0)
        {
            return true;
        }

        // If 2 tiles are puting the same number in 1 column, second for cycle going thru columns
        for(int i = 0; i < columns.Count; i++)
        {
            // j stops one short of the end because each check compares row j with row j + 1.
            for (int j = 0; j < rows.Count - 1; j ++)
            {
                if(AllTiles[j, i].Number == AllTiles[j + 1, i].Number)
                {
                    return true;
                }
            }
        }

        // If 2 tiles are puting the same number in 1 row, first for cycle going thru rows
        for(int i = 0; i < rows.Count; i++)
        {
            // Same pairwise test along each row, comparing column j with column j + 1.
            for(int j = 0; j < columns.Count - 1; j++)
            {
                if(AllTiles[i, j].Number == AllTiles[i, j + 1].Number)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void NewGameButtonHandler()
    {
       

        // Unlike ContinueButton, a new game clears both the score and the generation count.
        ScoreTracker6.Instance.Score6 = 0 ;

        GenerationTracker6.Instance.GScore6 = 0;

        GameOverPanel.SetActive(false);

        // Cleared before refilling; without this every tile would be listed twice and Generate
        // could pick the same cell twice.
        EmptyTiles.Clear();
       
        foreach(Tile6 CurrentTile in AllTiles)
        {
            CurrentTile.Number = 0;
            AllTiles[CurrentTile.indRow, CurrentTile.indCol] = CurrentTile;
            EmptyTiles.Add(CurrentTile);
            
        }

            // The same three-step draw as in Start, so a new game picks its image block with the
            // same odds as the first game.
            RIndex = Random.Range(0,3);
 
        if (RIndex == 0)
            RSIndex = 0;
            // Zero

        else if (RIndex == 1)
        { 
            RSIndex = Random.Range(1,4);
            // 1, 2, 3
        }

        else if (RIndex == 2)
        { 
            RSIndex = Random.Range(4,8);
            // 4, 5, 6, 7
        }

        switch (RSIndex)
        {
            case 0:
                RTIndex = Random.Range(0,4);
                // Zero and 0 1 2 3
                break;
            case 1:
                RTIndex = Random.Range(4,8);
                // Zero and 4 5 6 7
                break;
            case 2:
                RTIndex = Random.Range(8,12);
                // Zero and 8 9 10 11
                break;
            case 3:
                RTIndex = Random.Range(12,16);
                // Zero and 12 13 14 15
                break;
            case 4:
                RTIndex = Random.Range(16,20);
                // One and 16 17 18 19
                break;
            case 5:
                RTIndex = Random.Range(20,24);
                // One and 20 21 22 23
                break;
            case 6:
                RTIndex = Random.Range(24,28);
                // One and 24 25 26 27
                break;
            case 7:
                RTIndex = Random.Range(28,32);
                // One and 28 29 30 31
                break;
            default:
                Debug.LogError("Check the numbers!");
                break;
        }

        FRTIndex = RTIndex;

        // Main function of generating new numbers

        Generate();
        Generate();

        GetComponentInParent<InputManager6>().enabled = true;

        GetComponentInParent<TouchInputManager6>().enabled = true;
    }

    /// <summary>
    /// Maps block RandNumber to RTIndex in 4·RandNumber .. 4·RandNumber+3 and copies it to
    /// FRTIndex; for example 6 gives 24..27. Any value outside 0..7 logs an error and keeps the old
    /// RTIndex.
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
    /// Starts a new round after a win: the board is emptied, but Score6 and GScore6 are kept. The
    /// next block, RSIndex, is drawn from a set that depends on the previous FRTIndex, and
    /// PickRTIndex then picks the image index inside it.
    /// </summary>
    public void ContinueButton()
    {
        GameOverPanel.SetActive(false);

        EmptyTiles.Clear();
       
        foreach(Tile6 CurrentTile in AllTiles)
        {
            CurrentTile.Number = 0;
            AllTiles[CurrentTile.indRow, CurrentTile.indCol] = CurrentTile;
            EmptyTiles.Add(CurrentTile);
        }

        // Each case lists the blocks allowed after the previous index. Cases that draw RIndex from
        // Random.Range(1,3) never return block 0, and cases 3 and 7 draw from Random.Range(0,2),
        // so they only offer blocks 0 and 1.
        switch (FRTIndex)
        {
            case 0:

                RIndex = Random.Range(0,3);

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
                RSIndex = Random.Range(6,8);
                PickRTIndex(RSIndex);
                } 
            break;
            
            case 1:

                RIndex = Random.Range(0,3);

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
                // Random.Range(3,6) yields 3, 4 or 5, and 4 is bumped to 5, so block 3 comes up a
                // third of the time and block 5 two thirds.
                RSIndex = Random.Range(3,6);
                if(RSIndex == 4)
                RSIndex++;
                PickRTIndex(RSIndex);
                } 
            break;

            case 2:

                RIndex = Random.Range(0,3);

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
                // Yields 2, 3 or 4, with 3 bumped to 4, so block 2 has odds 1/3 and block 4 has
                // odds 2/3.
                RSIndex = Random.Range(2,5);
                if(RSIndex == 3)
                RSIndex++;
                PickRTIndex(RSIndex);
                } 
            break;

            case 3:

                RIndex = Random.Range(0,2);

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

                RIndex = Random.Range(0,3);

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
                RSIndex = Random.Range(6,8);
                PickRTIndex(RSIndex);
                } 
            break;

            case 5:

                RIndex = Random.Range(0,3);

                if (RIndex == 0)
                {
                RSIndex = 0;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 1)
                {
                // Yields 1, 2 or 3, with 2 bumped to 3, so block 1 has odds 1/3 and block 3 has
                // odds 2/3 within this branch.
                RSIndex = Random.Range(1,4);
                if(RSIndex == 2)
                RSIndex++;
                PickRTIndex(RSIndex);
                } 
                
                else if (RIndex == 2)
                {
                RSIndex = 5;
                PickRTIndex(RSIndex);
                } 
            break;

            case 6:

                RIndex = Random.Range(0,3);

                if (RIndex == 0)
                {
                RSIndex = 0;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 1)
                {
                RSIndex = Random.Range(1,3);
                PickRTIndex(RSIndex);
                } 
                
                else if (RIndex == 2)
                {
                RSIndex = 4;
                PickRTIndex(RSIndex);
                } 
            break;

            case 7:

                RIndex = Random.Range(0,2);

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

                RIndex = Random.Range(1,3);
                
                if (RIndex == 1)
                {
                RSIndex = 2;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 2)
                {
                // Yields 4 to 7, with 5 bumped to 6, so the outcomes are 4 (1/4), 6 (1/2) and 7
                // (1/4).
                RSIndex = Random.Range(4,8);
                if(RSIndex == 5)
                RSIndex++;
                PickRTIndex(RSIndex);
                }
            break;

            case 9:

                RIndex = Random.Range(1,3);
                
                if (RIndex == 1)
                {
                RSIndex = Random.Range(2,4);
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 2)
                {
                RSIndex = Random.Range(4,6);
                PickRTIndex(RSIndex);
                }
            break;

            case 10:

                RIndex = Random.Range(1,3);
                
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

                RIndex = Random.Range(0,3);

                if (RIndex == 0)
                {
                RSIndex = 0;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 1)
                {
                RSIndex = Random.Range(1,3);
                PickRTIndex(RSIndex);
                } 
                
                else if (RIndex == 2)
                {
                RSIndex = 4;
                PickRTIndex(RSIndex);
                } 
            break;
            
            case 12:

                RIndex = Random.Range(1,3);

                if (RIndex == 1)
                {
                RSIndex = 3;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 2)
                {
                RSIndex = Random.Range(5,8);
                PickRTIndex(RSIndex);
                } 
            break;

            case 13:

                RIndex = Random.Range(1,3);                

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

                RIndex = Random.Range(1,3);                

                if (RIndex == 1)
                {
                RSIndex = Random.Range(2,4);
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 2)
                {
                RSIndex = Random.Range(4,6);
                PickRTIndex(RSIndex);
                }
            break;

            case 15:

                RIndex = Random.Range(0,3);

                if (RIndex == 0)
                {
                RSIndex = 0;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 1)
                {
                RSIndex = Random.Range(1,4);
                if(RSIndex == 2)
                RSIndex++;
                PickRTIndex(RSIndex);
                } 
                
                else if (RIndex == 2)
                {
                RSIndex = 5;
                PickRTIndex(RSIndex);
                } 
            break;
            
            case 16:

                RIndex = Random.Range(1,3);

                if (RIndex == 1)
                {
                RSIndex = 2;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 2)
                {
                RSIndex = Random.Range(4,8);
                if(RSIndex == 5)
                RSIndex++;
                PickRTIndex(RSIndex);
                } 
            break;

            case 17:

                RIndex = Random.Range(1,3);

                if (RIndex == 1)
                {
                RSIndex = Random.Range(2,4);
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 2)
                {
                RSIndex = Random.Range(4,6);
                PickRTIndex(RSIndex);
                } 
            break;

            case 18:

                RIndex = Random.Range(1,3);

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

                RIndex = Random.Range(0,3);

                if (RIndex == 0)
                {
                RSIndex = 0;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 1)
                {
                RSIndex = Random.Range(1,3);
                PickRTIndex(RSIndex);
                } 
                
                else if (RIndex == 2)
                {
                RSIndex = 4;
                PickRTIndex(RSIndex);
                } 
            break;

            case 20:

                RIndex = Random.Range(1,3);

                if (RIndex == 1)
                {
                RSIndex = 3;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 2)
                {
                RSIndex = Random.Range(5,8);
                PickRTIndex(RSIndex);
                } 
            break;

            case 21:

                RIndex = Random.Range(1,3);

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

                RIndex = Random.Range(1,3);

                if (RIndex == 1)
                {
                RSIndex = Random.Range(2,4);
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 2)
                {
                RSIndex = Random.Range(4,6);
                PickRTIndex(RSIndex);
                }
            break;

            case 23:

                RIndex = Random.Range(0,3);

                if (RIndex == 0)
                {
                RSIndex = 0;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 1)
                {
                RSIndex = Random.Range(1,4);
                if(RSIndex == 2)
                RSIndex++;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 2)
                {
                RSIndex = 5;
                PickRTIndex(RSIndex);
                }
            break;
            
            case 24:

                // RIndex is fixed, so after index 24 (and likewise 28) the next block is always 6
                // or 7.
                RIndex = 2;

                if (RIndex == 2)
                {
                RSIndex = Random.Range(6,8);
                PickRTIndex(RSIndex);
                } 
            break;

            case 25:

                RIndex = Random.Range(1,3);

                if (RIndex == 1)
                {
                RSIndex = 3;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 2)
                {
                RSIndex = Random.Range(5,8);
                PickRTIndex(RSIndex);
                } 
            break;

            case 26:

                RIndex = Random.Range(1,3);

                if (RIndex == 1)
                {
                RSIndex = 2;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 2)
                {
                RSIndex = Random.Range(4,8);
                if(RSIndex == 5)
                RSIndex++;
                PickRTIndex(RSIndex);
                } 
            break;

            case 27:

                RIndex = Random.Range(0,3);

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
                RSIndex = Random.Range(6,8);
                PickRTIndex(RSIndex);
                } 
            break;

            case 28:

                RIndex = 2;

                if (RIndex == 2)
                {
                RSIndex = Random.Range(6,8);
                PickRTIndex(RSIndex);
                } 
            break;

            case 29:

                RIndex = Random.Range(1,3);

                if (RIndex == 1)
                {
                RSIndex = 3;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 2)
                {
                RSIndex = Random.Range(5,8);
                PickRTIndex(RSIndex);
                } 
            break;

            case 30:

                RIndex = Random.Range(1,3);

                if (RIndex == 1)
                {
                RSIndex = 2;
                PickRTIndex(RSIndex);
                } 

                else if (RIndex == 2)
                {
                RSIndex = Random.Range(4,8);
                if(RSIndex == 5)
                RSIndex++;
                PickRTIndex(RSIndex);
                } 
            break;

            case 31:

                RIndex = Random.Range(0,3);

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
                RSIndex = Random.Range(6,8);
                PickRTIndex(RSIndex);
                } 
            break;
            
            // Only reached when FRTIndex is outside 0..31. RSIndex and RTIndex then keep their old
            // values, and the board is still reseeded below.
            default:
                Debug.LogError("Check the numbers!");
                break;
        }

        // Main function of generating new numbers
        Generate();
        Generate();

        // Undoes the disabling done by YouWon so play can resume on the cleared board.
        GetComponentInParent<InputManager6>().enabled = true;

        GetComponentInParent<TouchInputManager6>().enabled = true;
    }

    // This is method for one move up in game, it is this the hardest one
    bool MakeOneMoveDownIndex(Tile6 [] LineOfTiles)
    {
        // Scans from index 0 and performs at most one step per call, so the caller repeats it
        // until it returns false. The bound is Length - 1 because each check looks at i + 1.
        for (int i = 0; i < LineOfTiles.Length - 1; i++)
        {
            // Shifts a tile one cell toward index 0. The shift is tested before the merge, so gaps
            // close before merges further along the line. Example: [2,2,2,0,0,0] merges to
            // [4,0,2,…], then shifts to [4,2,0,…], then returns false.
            if (LineOfTiles[i].Number == 0 && LineOfTiles[i + 1].Number != 0)
            {
                LineOfTiles[i].Number = LineOfTiles[i + 1].Number;
                LineOfTiles[i + 1].Number = 0;
                return true;
            }

            // Both flags must be clear, which stops a tile from merging twice in one move.
            // Example: [2,2,4,0,…] becomes [4,0,4] and then [4,4,0], and the two 4s stay apart
            // because the first one is flagged.
            if (LineOfTiles[i].Number != 0 && LineOfTiles[i].Number == LineOfTiles[i + 1].Number && !LineOfTiles[i].mergedThisTurn && !LineOfTiles[i + 1].mergedThisTurn)
            {
                LineOfTiles[i].Number *= 2;
                LineOfTiles[i + 1].Number = 0;
                LineOfTiles[i].mergedThisTurn = true;
                MergeSound.Play();
                LineOfTiles[i].PlayMergedAnimation();
                // Adds the new merged value, so two 8s merging add 16 to Score6.
                ScoreTracker6.Instance.Score6 += LineOfTiles[i].Number;

                // YouWon runs in the middle of a move. The caller's loop keeps stepping, and the
                // later GameOver check is skipped because the panel is already active.
                if (LineOfTiles[i].Number == 2048)
                {
                    GenerationTracker6.Instance.GScore6++;
                    YouWon();
                }

                return true;
            }
        }
        return false;
    }

    // This is method for one move down in game
    bool MakeOneMoveUpIndex(Tile6 [] LineOfTiles)
    {
        // Mirror of MakeOneMoveDownIndex: it scans from the last index down and moves tiles toward
        // the end of the line, again one step per call.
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
                ScoreTracker6.Instance.Score6 += LineOfTiles[i].Number;

                if (LineOfTiles[i].Number == 2048)
                {
                    GenerationTracker6.Instance.GScore6++;
                    YouWon();
                }

                return true;
            }
        }
        return false;
    }

    void Generate()
    {
        // When no cell is empty nothing is spawned and no error is raised.
        if(EmptyTiles.Count > 0)
        {
            int indofInd = Random.Range(0, EmptyTiles.Count);

            // ProbInd ranges over 0..9, so a 4 appears one time in ten and a 2 otherwise.
            int ProbInd = Random.Range(0, 10);

            if (ProbInd == 0)
            {
                EmptyTiles[indofInd].Number = 4;
            }

            else
            {
                EmptyTiles[indofInd].Number = 2;
            }

            EmptyTiles[indofInd].PlayAppearAnimation();
            
            // Removed so that a second call cannot pick the same cell; Start and both reset
            // methods rely on this when they spawn two tiles in a row.
            EmptyTiles.RemoveAt(indofInd);
        }
    }

    /// <summary>
    /// Must run before the first step of every move, or merges from the previous move would block
    /// merges in this one.
    /// </summary>
    void ResetMergedFlags()
    {
        foreach (Tile6 CurrentTile in AllTiles)
        {
            CurrentTile.mergedThisTurn = false;
        }
    }

    /// <summary>
    /// Rebuilt from scratch because single steps change tile numbers without touching EmptyTiles;
    /// Generate and CanMove both depend on it.
    /// </summary>
    void UpdateEmptyTiles()
    {
        EmptyTiles.Clear();
        foreach (Tile6 CurrentTile in AllTiles)
        {
            if (CurrentTile.Number == 0)
            {
                EmptyTiles.Add(CurrentTile);
            }
            
        }
    }

    /// <summary>
    /// Receives a direction, presumably from the input components that YouWon and GameOver disable.
    /// The flags are reset before either path so that both start from the same state.
    /// </summary>
    public void Move(MoveDirection6 md)
    {
        // If move was made, then we tick it TRUE
        moveMade = false;

        ResetMergedFlags();

        // This is delay for an animation
        if(delay > 0)
        {
            // StartCoroutine returns at once, so the spawn and the game-over check for this path
            // happen later, inside MoveCoroutine.
            StartCoroutine(MoveCoroutine(md));
        }

        else
        {
            // rows.Count is used for both row and column lines, which works because the grid has
            // six of each.
            for(int i = 0; i < rows.Count; i ++)
            {

                // Down and Right move tiles toward the end of each line and use
                // MakeOneMoveUpIndex; Left and Up move toward index 0 and use
                // MakeOneMoveDownIndex.
                switch (md)
                {
                    case MoveDirection6.Down:
                        while (MakeOneMoveUpIndex(columns[i]))
                        {
                            moveMade = true;
                        }
                        break;
                    case MoveDirection6.Left:
                        while (MakeOneMoveDownIndex(rows[i]))
                        {
                            moveMade = true;
                        }
                        break;
                    case MoveDirection6.Right:
                        while (MakeOneMoveUpIndex(rows[i]))
                        {
                            moveMade = true;
                        }
                        break;
                    case MoveDirection6.Up:
                        while (MakeOneMoveDownIndex(columns[i]))
                        {
                            moveMade = true;
                        }
                        break;
                }
            }

            // A direction that changes nothing spawns no tile, so pressing into a wall leaves the
            // board as it is.
            if (moveMade)
            {
                UpdateEmptyTiles();
                Generate();

                // The activeSelf check keeps a win panel opened during this move from being
                // replaced by the loss panel.
                if (!CanMove() && !GameOverPanel.activeSelf)
                {
                    GameOver();
                }
            }
        }
    }

    /// <summary>
    /// Steps one line toward its end with a pause of delay between steps, and clears and sets its
    /// lineMoveComplete slot around the work.
    /// </summary>
    IEnumerator MoveOneLineUpIndexCoroutine(Tile6 [] line, int index)
    {
        // StartCoroutine runs this body up to the first yield, so the flag is already false before
        // MoveCoroutine starts waiting on it.
        lineMoveComplete[index] = false;

        while (MakeOneMoveUpIndex(line))
        {
            moveMade = true;
            yield return new WaitForSeconds(delay);
        }
        lineMoveComplete[index] = true;
    }

    /// <summary>
    /// Same pattern as the coroutine above, moving tiles toward index 0 instead.
    /// </summary>
    IEnumerator MoveOneLineDownIndexCoroutine(Tile6 [] line, int index)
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
    /// Starts all six line coroutines in the same frame, so every line animates at once.
    /// </summary>
    IEnumerator MoveCoroutine(MoveDirection6 md)
    {
        State6 = GameState6.WaitingForMoveToEnd6;

        switch (md)
        {
            case MoveDirection6.Down:
                for(int i =0; i < columns.Count; i++)
                {
                StartCoroutine(MoveOneLineUpIndexCoroutine(columns[i], i));
                }
                break;
            case MoveDirection6.Left:
                for(int i =0; i < rows.Count; i ++)
                {
                StartCoroutine(MoveOneLineDownIndexCoroutine(rows[i], i));
                }
                break;
            case MoveDirection6.Right:
                for(int i =0; i < rows.Count; i ++)
                {
                StartCoroutine(MoveOneLineUpIndexCoroutine(rows[i], i));
                }
                break;
            case MoveDirection6.Up:
                for(int i =0; i < columns.Count; i ++)
                {
                StartCoroutine(MoveOneLineDownIndexCoroutine(columns[i], i));
                }
                break;
        }

        // Polls once per frame until every line coroutine has set its flag back to true.
        while(!lineMoveComplete[0] || !lineMoveComplete[1] || !lineMoveComplete[2] || !lineMoveComplete[3] || !lineMoveComplete[4] || !lineMoveComplete[5])
        {
            yield return null;
        }

        // Runs the same spawn and game-over sequence as the instant path in Move, but only once
        // all lines have settled.
        if (moveMade)
        {
            UpdateEmptyTiles();
            Generate();

            if (!CanMove() && !GameOverPanel.activeSelf)
            {
                GameOver();
            }
        }

        // Returns to Playing6 only after the spawn and the game-over check, so the state stays
        // WaitingForMoveToEnd6 for the whole animated move.
        State6 = GameState6.Playing6;
        // Stops every coroutine on this component, which includes any line coroutines that are
        // still running.
        StopAllCoroutines();
    }

    void Update()
    {
        // The L key forces the loss screen and the W key forces the win screen, whatever the board
        // holds.
        if(Input.GetKeyDown(KeyCode.L))
        {
            GameOver();
        }

        else if(Input.GetKeyDown(KeyCode.W))
        {
            YouWon();
        }
    }

}

/// <summary>
/// The two values State6 switches between during an animated move.
/// </summary>
public enum GameState6
{
    Playing6,
    WaitingForMoveToEnd6
}

using UnityEngine;
using UnityEngine.UI;

public class ScoreTracker3 : MonoBehaviour
{

    private int score3;

    public static ScoreTracker3 Instance;

    public Text ScoreText3;
    public Text HighScoreText3;


    /// <summary>
    /// HighScore3 only rises. It is replaced when the current score exceeds it, so it keeps the
    /// largest score reached.
    /// </summary>
    public int Score3
    {
        get
        {
            return score3;
        }
        set
        {
            score3 = value;
            ScoreText3.text = score3.ToString();
            if (PlayerPrefs.GetInt("HighScore3") < score3)
            {
                PlayerPrefs.SetInt("HighScore3", score3);
                HighScoreText3.text = score3.ToString();
            }
        }
    }

    private void Awake()
    {
        // Set in Awake so GameManager3 can use Instance from its Start.
        Instance = this;
        if (!PlayerPrefs.HasKey("HighScore3"))
        {
            PlayerPrefs.SetInt("HighScore3", 0);
        }
        ScoreText3.text = "0";
        HighScoreText3.text = PlayerPrefs.GetInt("HighScore3").ToString();
    }
}

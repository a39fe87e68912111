using UnityEngine;
using UnityEngine.UI;

public class ScoreTracker5 : MonoBehaviour
{

    private int score5;

    public static ScoreTracker5 Instance;

    public Text ScoreText5;
    public Text HighScoreText5;


    /// <summary>
    /// HighScore5 only rises. It is replaced when the current score exceeds it, so it keeps the
    /// largest score reached.
    /// </summary>
    public int Score5
    {
        get
        {
            return score5;
        }
        set
        {
            score5 = value;
            ScoreText5.text = score5.ToString();
            if (PlayerPrefs.GetInt("HighScore5") < score5)
            {
                PlayerPrefs.SetInt("HighScore5", score5);
                HighScoreText5.text = score5.ToString();
            }
        }
    }

    private void Awake()
    {
        // Set in Awake so GameManager5 can use Instance from its Start.
        Instance = this;
        if (!PlayerPrefs.HasKey("HighScore5"))
        {
            PlayerPrefs.SetInt("HighScore5", 0);
        }
        ScoreText5.text = "0";
        HighScoreText5.text = PlayerPrefs.GetInt("HighScore5").ToString();
    }
}

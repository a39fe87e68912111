using UnityEngine;
using UnityEngine.UI;

public class ScoreTracker6 : MonoBehaviour
{

    private int score6;

    public static ScoreTracker6 Instance;

    public Text ScoreText6;
    public Text HighScoreText6;


    /// <summary>
    /// HighScore6 only rises. It is replaced when the current score exceeds it, so it keeps the
    /// largest score reached.
    /// </summary>
    public int Score6
    {
        get
        {
            return score6;
        }
        set
        {
            score6 = value;
            ScoreText6.text = score6.ToString();
            if (PlayerPrefs.GetInt("HighScore6") < score6)
            {
                PlayerPrefs.SetInt("HighScore6", score6);
                HighScoreText6.text = score6.ToString();
            }
        }
    }

    private void Awake()
    {
        // Set in Awake so GameManager6 can use Instance from its Start.
        Instance = this;
        if (!PlayerPrefs.HasKey("HighScore6"))
        {
            PlayerPrefs.SetInt("HighScore6", 0);
        }
        ScoreText6.text = "0";
        HighScoreText6.text = PlayerPrefs.GetInt("HighScore6").ToString();
    }
}

using UnityEngine;
using UnityEngine.UI;

public class ScoreTracker8 : MonoBehaviour
{

    private int score8;

    public static ScoreTracker8 Instance;

    public Text ScoreText8;
    public Text HighScoreText8;


    /// <summary>
    /// HighScore8 only rises. It is replaced when the current score exceeds it, so it keeps the
    /// largest score reached.
    /// </summary>
    public int Score8
    {
        get
        {
            return score8;
        }
        set
        {
            score8 = value;
            ScoreText8.text = score8.ToString();
            if (PlayerPrefs.GetInt("HighScore8") < score8)
            {
                PlayerPrefs.SetInt("HighScore8", score8);
                HighScoreText8.text = score8.ToString();
            }
        }
    }

    private void Awake()
    {
        // Set in Awake so GameManager8 can use Instance from its Start.
        Instance = this;
        if (!PlayerPrefs.HasKey("HighScore8"))
        {
            PlayerPrefs.SetInt("HighScore8", 0);
        }
        ScoreText8.text = "0";
        HighScoreText8.text = PlayerPrefs.GetInt("HighScore8").ToString();
    }
}

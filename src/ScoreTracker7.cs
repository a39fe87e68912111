using UnityEngine;
using UnityEngine.UI;

public class ScoreTracker7 : MonoBehaviour
{

    private int score7;

    public static ScoreTracker7 Instance;

    public Text ScoreText7;
    public Text HighScoreText7;


    /// <summary>
    /// HighScore7 only rises. It is replaced when the current score exceeds it, so it keeps the
    /// largest score reached.
    /// </summary>
    public int Score7
    {
        get
        {
            return score7;
        }
        set
        {
            score7 = value;
            ScoreText7.text = score7.ToString();
            if (PlayerPrefs.GetInt("HighScore7") < score7)
            {
                PlayerPrefs.SetInt("HighScore7", score7);
                HighScoreText7.text = score7.ToString();
            }
        }
    }

    private void Awake()
    {
        // Set in Awake so GameManager7 can use Instance from its Start.
        Instance = this;
        if (!PlayerPrefs.HasKey("HighScore7"))
        {
            PlayerPrefs.SetInt("HighScore7", 0);
        }
        ScoreText7.text = "0";
        HighScoreText7.text = PlayerPrefs.GetInt("HighScore7").ToString();
    }
}

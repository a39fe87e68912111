using UnityEngine;
using UnityEngine.UI;

public class GenerationTracker5 : MonoBehaviour
{

    private int Gscore5;

    public static GenerationTracker5 Instance;

    public Text GenerationText5;
    public Text TotalGenerationsText5;


    /// <summary>
    /// Total5 only rises. It is replaced when the current count exceeds it, so it keeps the largest
    /// count reached.
    /// </summary>
    public int GScore5 
    {
        get
        {
            return Gscore5;
        }
        set
        {
            Gscore5 = value;
            GenerationText5.text = Gscore5.ToString();
            if (PlayerPrefs.GetInt("Total5") < Gscore5)
            {
                PlayerPrefs.SetInt("Total5", Gscore5);
                TotalGenerationsText5.text = Gscore5.ToString();
            }
        }
    }

    private void Awake()
    {
        // Set in Awake so GameManager5 can use Instance from its Start.
        Instance = this;
        if (!PlayerPrefs.HasKey("Total5"))
        {
            PlayerPrefs.SetInt("Total5", 0);
        }
        GenerationText5.text = "0";
        TotalGenerationsText5.text = PlayerPrefs.GetInt("Total5").ToString();
    }
}

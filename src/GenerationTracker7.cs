using UnityEngine;
using UnityEngine.UI;

public class GenerationTracker7 : MonoBehaviour
{

    private int Gscore7;

    public static GenerationTracker7 Instance;

    public Text GenerationText7;
    public Text TotalGenerationsText7;


    /// <summary>
    /// Total7 only rises. It is replaced when the current count exceeds it, so it keeps the largest
    /// count reached.
    /// </summary>
    public int GScore7 
    {
        get
        {
            return Gscore7;
        }
        set
        {
            Gscore7 = value;
            GenerationText7.text = Gscore7.ToString();
            if (PlayerPrefs.GetInt("Total7") < Gscore7)
            {
                PlayerPrefs.SetInt("Total7", Gscore7);
                TotalGenerationsText7.text = Gscore7.ToString();
            }
        }
    }

    private void Awake()
    {
        // Set in Awake so GameManager7 can use Instance from its Start.
        Instance = this;
        if (!PlayerPrefs.HasKey("Total7"))
        {
            PlayerPrefs.SetInt("Total7", 0);
        }
        GenerationText7.text = "0";
        TotalGenerationsText7.text = PlayerPrefs.GetInt("Total7").ToString();
    }
}

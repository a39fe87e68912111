using UnityEngine;
using UnityEngine.UI;

public class GenerationTracker6 : MonoBehaviour
{

    private int Gscore6;

    public static GenerationTracker6 Instance;

    public Text GenerationText6;
    public Text TotalGenerationsText6;


    /// <summary>
    /// Total6 only rises. It is replaced when the current count exceeds it, so it keeps the largest
    /// count reached.
    /// </summary>
    public int GScore6 
    {
        get
        {
            return Gscore6;
        }
        set
        {
            Gscore6 = value;
            GenerationText6.text = Gscore6.ToString();
            if (PlayerPrefs.GetInt("Total6") < Gscore6)
            {
                PlayerPrefs.SetInt("Total6", Gscore6);
                TotalGenerationsText6.text = Gscore6.ToString();
            }
        }
    }

    private void Awake()
    {
        // Set in Awake so GameManager6 can use Instance from its Start.
        Instance = this;
        if (!PlayerPrefs.HasKey("Total6"))
        {
            PlayerPrefs.SetInt("Total6", 0);
        }
        GenerationText6.text = "0";
        TotalGenerationsText6.text = PlayerPrefs.GetInt("Total6").ToString();
    }
}

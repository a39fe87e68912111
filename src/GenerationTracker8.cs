using UnityEngine;
using UnityEngine.UI;

public class GenerationTracker8 : MonoBehaviour
{

    private int Gscore8;

    public static GenerationTracker8 Instance;

    public Text GenerationText8;
    public Text TotalGenerationsText8;


    /// <summary>
    /// Total8 only rises. It is replaced when the current count exceeds it, so it keeps the largest
    /// count reached.
    /// </summary>
    public int GScore8 
    {
        get
        {
            return Gscore8;
        }
        set
        {
            Gscore8 = value;
            GenerationText8.text = Gscore8.ToString();
            if (PlayerPrefs.GetInt("Total8") < Gscore8)
            {
                PlayerPrefs.SetInt("Total8", Gscore8);
                TotalGenerationsText8.text = Gscore8.ToString();
            }
        }
    }

    private void Awake()
    {
        // Set in Awake so GameManager8 can use Instance from its Start.
        Instance = this;
        if (!PlayerPrefs.HasKey("Total8"))
        {
            PlayerPrefs.SetInt("Total8", 0);
        }
        GenerationText8.text = "0";
        TotalGenerationsText8.text = PlayerPrefs.GetInt("Total8").ToString();
    }
}

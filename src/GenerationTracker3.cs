/*
 * Holds the generation count GScore3 behind a static Instance and shows it in GenerationText3. It
 * also keeps the highest value reached in the PlayerPrefs key Total3 and shows that in its own
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenerationTracker3 : MonoBehaviour
{

    private int Gscore3;

    public static GenerationTracker3 Instance;

    public Text GenerationText3;
    public Text TotalGenerationsText3;


    public int GScore3 
    {
        get
        {
            return Gscore3;
        }
        set
        {
            Gscore3 = value;
            GenerationText3.text = Gscore3.ToString();
            // Total3 only rises: it is the largest GScore3 seen, not a sum.
            if (PlayerPrefs.GetInt("Total3") < Gscore3)
            {
                PlayerPrefs.SetInt("Total3", Gscore3);
                TotalGenerationsText3.text = Gscore3.ToString();
            }
        }
    }

    private void Awake()
    {
        Instance = this;
        if (!PlayerPrefs.HasKey("Total3"))
        {
            PlayerPrefs.SetInt("Total3", 0);
        }
        GenerationText3.text = "0";
        TotalGenerationsText3.text = PlayerPrefs.GetInt("Total3").ToString();
    }

    public void RestartGen()
    {
        Instance = this;
        if (!PlayerPrefs.HasKey("Total3"))
        {
            PlayerPrefs.SetInt("Total3", 0);
        }
        // Sets the field directly, which skips the setter, so Total3 is not compared; the text is
        // set by hand below.
        Gscore3 = 0;
        GenerationText3.text = "0";
        TotalGenerationsText3.text = PlayerPrefs.GetInt("Total3").ToString();
    }
}

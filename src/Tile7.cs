using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the board. GameManager7 finds it by indRow and indCol and reads and writes Number.
/// </summary>
public class Tile7 : MonoBehaviour
{
    public int indRow;
    public int indCol;

    /// <summary>
    /// Set by a merge so the tile does not merge again in the same move.
    /// </summary>
    public bool mergedThisTurn = false;

    public Text TileText7;
    public Animator TileAnimator7;

    private int number7;

    /// <summary>
    /// 0 is an empty cell and shows no number.
    /// </summary>
    public int Number
    {
        get
        {
            return number7;
        }
        set
        {
            number7 = value;
            if (number7 == 0)
            {
                TileText7.text = "";
            }
            else
            {
                TileText7.text = number7.ToString();
            }
        }
    }

    public void PlayMergedAnimation()
    {
        TileAnimator7.SetTrigger("Merge");
    }

    public void PlayAppearAnimation()
    {
        TileAnimator7.SetTrigger("Appear");
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the board. GameManager6 finds it by indRow and indCol and reads and writes Number.
/// </summary>
public class Tile6 : MonoBehaviour
{
    public int indRow;
    public int indCol;

    /// <summary>
    /// Set by a merge so the tile does not merge again in the same move.
    /// </summary>
    public bool mergedThisTurn = false;

    public Text TileText6;
    public Animator TileAnimator6;

    private int number6;

    /// <summary>
    /// 0 is an empty cell and shows no number.
    /// </summary>
    public int Number
    {
        get
        {
            return number6;
        }
        set
        {
            number6 = value;
            if (number6 == 0)
            {
                TileText6.text = "";
            }
            else
            {
                TileText6.text = number6.ToString();
            }
        }
    }

    public void PlayMergedAnimation()
    {
        TileAnimator6.SetTrigger("Merge");
    }

    public void PlayAppearAnimation()
    {
        TileAnimator6.SetTrigger("Appear");
    }
}

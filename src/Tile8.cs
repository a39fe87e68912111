using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the board. GameManager8 finds it by indRow and indCol and reads and writes Number.
/// </summary>
public class Tile8 : MonoBehaviour
{
    public int indRow;
    public int indCol;

    /// <summary>
    /// Set by a merge so the tile does not merge again in the same move.
    /// </summary>
    public bool mergedThisTurn = false;

    public Text TileText8;
    public Animator TileAnimator8;

    private int number8;

    /// <summary>
    /// 0 is an empty cell and shows no number.
    /// </summary>
    public int Number
    {
        get
        {
            return number8;
        }
        set
        {
            number8 = value;
            if (number8 == 0)
            {
                TileText8.text = "";
            }
            else
            {
                TileText8.text = number8.ToString();
            }
        }
    }

    public void PlayMergedAnimation()
    {
        TileAnimator8.SetTrigger("Merge");
    }

    public void PlayAppearAnimation()
    {
        TileAnimator8.SetTrigger("Appear");
    }
}

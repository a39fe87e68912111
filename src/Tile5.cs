using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the board. GameManager5 finds it by indRow and indCol and reads and writes Number.
/// </summary>
public class Tile5 : MonoBehaviour
{
    public int indRow;
    public int indCol;

    /// <summary>
    /// Set by a merge so the tile does not merge again in the same move.
    /// </summary>
    public bool mergedThisTurn = false;

    public Text TileText5;
    public Animator TileAnimator5;

    private int number5;

    /// <summary>
    /// 0 is an empty cell and shows no number.
    /// </summary>
    public int Number
    {
        get
        {
            return number5;
        }
        set
        {
            number5 = value;
            if (number5 == 0)
            {
                TileText5.text = "";
            }
            else
            {
                TileText5.text = number5.ToString();
            }
        }
    }

    public void PlayMergedAnimation()
    {
        TileAnimator5.SetTrigger("Merge");
    }

    public void PlayAppearAnimation()
    {
        TileAnimator5.SetTrigger("Appear");
    }
}

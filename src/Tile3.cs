using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the board. GameManager3 finds it by indRow and indCol and reads and writes Number.
/// </summary>
public class Tile3 : MonoBehaviour
{
    public int indRow;
    public int indCol;

    /// <summary>
    /// Set by a merge so the tile does not merge again in the same move.
    /// </summary>
    public bool mergedThisTurn = false;

    public Text TileText3;
    public Animator TileAnimator3;

    private int number3;

    /// <summary>
    /// 0 is an empty cell and shows no number.
    /// </summary>
    public int Number
    {
        get
        {
            return number3;
        }
        set
        {
            number3 = value;
            if (number3 == 0)
            {
                TileText3.text = "";
            }
            else
            {
                TileText3.text = number3.ToString();
            }
        }
    }

    public void PlayMergedAnimation()
    {
        TileAnimator3.SetTrigger("Merge");
    }

    public void PlayAppearAnimation()
    {
        TileAnimator3.SetTrigger("Appear");
    }
}

/*
 * Turns arrow-key presses into GameManager3.Move calls, at most one direction per frame, only
 * while the manager's State3 is Playing3.
 */
using UnityEngine;

public class InputManager3 : MonoBehaviour
{
    private GameManager3 gm3;

    private void Awake()
    {
        // Takes the first GameManager3 found in the scene.
        gm3 = FindObjectOfType<GameManager3>();
    }

    void Start()
    {
            
    }

    void Update()
    {
        if (gm3.State3 == GameState3.Playing3)
        {
            // Keys are checked in the order Right, Left, Up, Down. If several go down in the same
            // frame, only the first in that order makes a move.
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                gm3.Move(MoveDirection3.Right);
            } 
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                gm3.Move(MoveDirection3.Left);
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                gm3.Move(MoveDirection3.Up);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                gm3.Move(MoveDirection3.Down);
            }
        }        
    }
}

public enum MoveDirection3
{
    Left,
    Right,
    Up,
    Down
}

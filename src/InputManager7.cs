using UnityEngine;

public class InputManager7 : MonoBehaviour
{
    private GameManager7 gm7;

    private void Awake()
    {
        gm7 = FindObjectOfType<GameManager7>();
    }

    void Start()
    {
            
    }

    void Update()
    {
        // Moves only in Playing7, which MoveCoroutine clears while animating. Only one arrow is
        // taken per frame, and Right is checked first.
        if (gm7.State7 == GameState7.Playing7)
        {
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                gm7.Move(MoveDirection7.Right);
            } 
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                gm7.Move(MoveDirection7.Left);
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                gm7.Move(MoveDirection7.Up);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                gm7.Move(MoveDirection7.Down);
            }
        }        
    }
}

public enum MoveDirection7
{
    Left,
    Right,
    Up,
    Down
}

using UnityEngine;

public class InputManager8 : MonoBehaviour
{
    private GameManager8 gm8;

    private void Awake()
    {
        gm8 = FindObjectOfType<GameManager8>();
    }

    void Start()
    {
            
    }

    void Update()
    {
        // Moves only in Playing8, which MoveCoroutine clears while animating. Only one arrow is
        // taken per frame, and Right is checked first.
        if (gm8.State8 == GameState8.Playing8)
        {
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                gm8.Move(MoveDirection8.Right);
            } 
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                gm8.Move(MoveDirection8.Left);
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                gm8.Move(MoveDirection8.Up);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                gm8.Move(MoveDirection8.Down);
            }
        }        
    }
}

public enum MoveDirection8
{
    Left,
    Right,
    Up,
    Down
}

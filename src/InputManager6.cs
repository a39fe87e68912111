using UnityEngine;

public class InputManager6 : MonoBehaviour
{
    private GameManager6 gm6;

    private void Awake()
    {
        gm6 = FindObjectOfType<GameManager6>();
    }

    void Start()
    {
            
    }

    void Update()
    {
        // Moves only in Playing6, which MoveCoroutine clears while animating. Only one arrow is
        // taken per frame, and Right is checked first.
        if (gm6.State6 == GameState6.Playing6)
        {
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                gm6.Move(MoveDirection6.Right);
            } 
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                gm6.Move(MoveDirection6.Left);
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                gm6.Move(MoveDirection6.Up);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                gm6.Move(MoveDirection6.Down);
            }
        }        
    }
}

public enum MoveDirection6
{
    Left,
    Right,
    Up,
    Down
}

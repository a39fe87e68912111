using UnityEngine;

public class InputManager5 : MonoBehaviour
{
    private GameManager5 gm5;

    private void Awake()
    {
        gm5 = FindObjectOfType<GameManager5>();
    }

    void Start()
    {
            
    }

    void Update()
    {
        // Moves only in Playing5, which MoveCoroutine clears while animating. Only one arrow is
        // taken per frame, and Right is checked first.
        if (gm5.State5 == GameState5.Playing5)
        {
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                gm5.Move(MoveDirection5.Right);
            } 
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                gm5.Move(MoveDirection5.Left);
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                gm5.Move(MoveDirection5.Up);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                gm5.Move(MoveDirection5.Down);
            }
        }        
    }
}

public enum MoveDirection5
{
    Left,
    Right,
    Up,
    Down
}

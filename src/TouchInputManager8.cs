using UnityEngine;

public class TouchInputManager8 : MonoBehaviour
{
    private GameManager8 gm8;

    private Vector2 touchStart8;

    /// <summary>
    /// Pixels a touch must travel between Began and Ended to count as a swipe. A shorter one is a
    /// tap and moves nothing.
    /// </summary>
    public float minSwipeDistance = 50f;

    private void Awake()
    {
        gm8 = FindObjectOfType<GameManager8>();
    }

    void Update()
    {
        // Like InputManager8, swipes are taken only in Playing8.
        if (gm8.State8 == GameState8.Playing8 && Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                touchStart8 = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                Vector2 swipe = touch.position - touchStart8;
                if (swipe.magnitude < minSwipeDistance)
                {
                    return;
                }

                // The longer axis decides. Screen y grows upward, so a positive y is Up.
                if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
                {
                    gm8.Move(swipe.x > 0 ? MoveDirection8.Right : MoveDirection8.Left);
                }
                else
                {
                    gm8.Move(swipe.y > 0 ? MoveDirection8.Up : MoveDirection8.Down);
                }
            }
        }
    }
}

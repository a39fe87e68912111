using UnityEngine;

public class TouchInputManager3 : MonoBehaviour
{
    private GameManager3 gm3;

    private Vector2 touchStart3;

    /// <summary>
    /// Pixels a touch must travel between Began and Ended to count as a swipe. A shorter one is a
    /// tap and moves nothing.
    /// </summary>
    public float minSwipeDistance = 50f;

    private void Awake()
    {
        gm3 = FindObjectOfType<GameManager3>();
    }

    void Update()
    {
        // Like InputManager3, swipes are taken only in Playing3.
        if (gm3.State3 == GameState3.Playing3 && Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                touchStart3 = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                Vector2 swipe = touch.position - touchStart3;
                if (swipe.magnitude < minSwipeDistance)
                {
                    return;
                }

                // The longer axis decides. Screen y grows upward, so a positive y is Up.
                if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
                {
                    gm3.Move(swipe.x > 0 ? MoveDirection3.Right : MoveDirection3.Left);
                }
                else
                {
                    gm3.Move(swipe.y > 0 ? MoveDirection3.Up : MoveDirection3.Down);
                }
            }
        }
    }
}

using UnityEngine;

public class TouchInputManager7 : MonoBehaviour
{
    private GameManager7 gm7;

    private Vector2 touchStart7;

    /// <summary>
    /// Pixels a touch must travel between Began and Ended to count as a swipe. A shorter one is a
    /// tap and moves nothing.
    /// </summary>
    public float minSwipeDistance = 50f;

    private void Awake()
    {
        gm7 = FindObjectOfType<GameManager7>();
    }

    void Update()
    {
        // Like InputManager7, swipes are taken only in Playing7.
        if (gm7.State7 == GameState7.Playing7 && Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                touchStart7 = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                Vector2 swipe = touch.position - touchStart7;
                if (swipe.magnitude < minSwipeDistance)
                {
                    return;
                }

                // The longer axis decides. Screen y grows upward, so a positive y is Up.
                if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
                {
                    gm7.Move(swipe.x > 0 ? MoveDirection7.Right : MoveDirection7.Left);
                }
                else
                {
                    gm7.Move(swipe.y > 0 ? MoveDirection7.Up : MoveDirection7.Down);
                }
            }
        }
    }
}

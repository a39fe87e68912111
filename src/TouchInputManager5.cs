using UnityEngine;

public class TouchInputManager5 : MonoBehaviour
{
    private GameManager5 gm5;

    private Vector2 touchStart5;

    /// <summary>
    /// Pixels a touch must travel between Began and Ended to count as a swipe. A shorter one is a
    /// tap and moves nothing.
    /// </summary>
    public float minSwipeDistance = 50f;

    private void Awake()
    {
        gm5 = FindObjectOfType<GameManager5>();
    }

    void Update()
    {
        // Like InputManager5, swipes are taken only in Playing5.
        if (gm5.State5 == GameState5.Playing5 && Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                touchStart5 = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                Vector2 swipe = touch.position - touchStart5;
                if (swipe.magnitude < minSwipeDistance)
                {
                    return;
                }

                // The longer axis decides. Screen y grows upward, so a positive y is Up.
                if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
                {
                    gm5.Move(swipe.x > 0 ? MoveDirection5.Right : MoveDirection5.Left);
                }
                else
                {
                    gm5.Move(swipe.y > 0 ? MoveDirection5.Up : MoveDirection5.Down);
                }
            }
        }
    }
}

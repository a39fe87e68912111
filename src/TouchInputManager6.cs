using UnityEngine;

public class TouchInputManager6 : MonoBehaviour
{
    private GameManager6 gm6;

    private Vector2 touchStart6;

    /// <summary>
    /// Pixels a touch must travel between Began and Ended to count as a swipe. A shorter one is a
    /// tap and moves nothing.
    /// </summary>
    public float minSwipeDistance = 50f;

    private void Awake()
    {
        gm6 = FindObjectOfType<GameManager6>();
    }

    void Update()
    {
        // Like InputManager6, swipes are taken only in Playing6.
        if (gm6.State6 == GameState6.Playing6 && Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                touchStart6 = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                Vector2 swipe = touch.position - touchStart6;
                if (swipe.magnitude < minSwipeDistance)
                {
                    return;
                }

                // The longer axis decides. Screen y grows upward, so a positive y is Up.
                if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
                {
                    gm6.Move(swipe.x > 0 ? MoveDirection6.Right : MoveDirection6.Left);
                }
                else
                {
                    gm6.Move(swipe.y > 0 ? MoveDirection6.Up : MoveDirection6.Down);
                }
            }
        }
    }
}

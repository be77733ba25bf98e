/*
 * Draws a two-point line as the ball's tail: point 0 sticks to the ball, and point 1 follows its x
 * and z at once but eases 5% per frame toward its height, so the line stretches along vertical
 * motion. OnEnable collapses both points onto the ball.
 */
using UnityEngine;

public class BallTail : MonoBehaviour
{
    public Transform ball;
    public float tailTime = 0.05f;
    LineRenderer line;


    private void OnEnable()
    {
        line.SetPosition(0, ball.position);
        line.SetPosition(1, ball.position);
    }

    private void Awake()
    {
        line = GetComponent<LineRenderer>();
    }

    void Update()
    {
        line.SetPosition(0, ball.position);
        float tailHeight = Mathf.Lerp(line.GetPosition(1).y, ball.position.y, tailTime);
        line.SetPosition(1, new Vector3(ball.position.x, tailHeight, ball.position.z));
    }
}

/*
 * Moves the player's rigidbody down the level at an eased speed while spinning it. Whenever the
 * object is enabled, lifted or stopped, it snaps the ball onto the nearest surface below a
 * reference point.
 */
using UnityEngine;

public class BladeController : MonoBehaviour
{
    float speedNormal;
    public float speedPressed = 9f;
    float speed;
    float wantedSpeed;

    public float rotationSpeed = 15;
    public float acceleration = 0.1f;

    public Animator ballAnim;
    public Transform reposPoint;
    bool reflect = false;

    Rigidbody rb;

    private void OnEnable()
    {
        RepositionBall();
    }

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        speed = speedNormal;
    }

    void FixedUpdate()
    {
        // Each physics step closes a fraction of the gap set by acceleration; with 0.1 and a
        // target of 9, speed goes 0 → 0.9 → 1.71.
        speed = Mathf.Lerp(speed, wantedSpeed, acceleration);
        rb.MovePosition(transform.position + Vector3.down * speed * Time.fixedDeltaTime);
        Quaternion deltaRotation = Quaternion.Euler(Vector3.up * rotationSpeed * Time.deltaTime);
        rb.MoveRotation(rb.rotation * deltaRotation);
    }

    void RepositionBall()
    {
        // The ray starts 5 units above reposPoint and reaches 10, so a hit 7 units away moves the
        // object down 2. With no surface within 5 units below reposPoint, nothing moves.
        if (Physics.Raycast(new Ray(reposPoint.position + Vector3.up * 5, Vector3.down), out RaycastHit hit, 10))
        {
            transform.position -= new Vector3(0, hit.distance - 5, 0);
        }
    }

    public void BladeDown()
    {
        wantedSpeed = speedPressed;
        ballAnim.SetBool("Cut", true);
        GameManager.instance.StartGame();
    }

    public void BladeUp()
    {
        speed = 0;
        wantedSpeed = 0f;

        RepositionBall();

        ballAnim.SetBool("Cut", false);
    }

    public void ReflectFromObstacle()
    {
        RepositionBall();
    }

    public void StopMoving()
    {
        speed = 0;
        wantedSpeed = 0f;
        rotationSpeed = 0;
        ballAnim.SetBool("Cut", false);
        RepositionBall();
    }
}

/*
 * Each frame moves the line renderer's second point to the mouse's world position; on a left click
 * it casts a ray from this object toward the mouse and spawns a splatter where it first hits the
 * splatter layer.
 */
using UnityEngine;

public class Shooter : MonoBehaviour
{
    public Splatter splatter;

    LineRenderer lineRenderer;

    [SerializeField] private LayerMask splatterLayer;

    void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        AimAndFire();
    }

    void AimAndFire()
    {
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        lineRenderer.SetPosition(1, mousePos);

        if (Input.GetMouseButtonDown(0))
        {
            // Only colliders on splatterLayer count, at unlimited range.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, mousePos - (Vector2)transform.position, Mathf.Infinity, splatterLayer);
            if (hit)
            {
                Instantiate(splatter, hit.point, Quaternion.identity);
            }
        }
    }
}

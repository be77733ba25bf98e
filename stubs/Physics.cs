// Stand-in of the game engine (not the engine itself): box colliders, falling bodies and ray casts.
namespace UnityEngine;

public class Collider : Behaviour
{
    /// <summary>
    /// Every collider is treated as an axis-aligned box the size of its lossy scale, ignoring
    /// rotation, unlike Unity's shaped colliders.
    /// </summary>
    internal bool Overlaps(Collider other)
    {
        Vector3 gap = transform.position - other.transform.position;
        // Boxes that only touch, as a ball set down on a line, don't overlap.
        Vector3 reach = (transform.lossyScale + other.transform.lossyScale) * 0.5f - new Vector3(0.001f, 0.001f, 0.001f);
        return System.Math.Abs(gap.x) < reach.x && System.Math.Abs(gap.y) < reach.y && System.Math.Abs(gap.z) < reach.z;
    }
}

public class Rigidbody : Component
{
    public bool isKinematic;
    public Vector3 velocity;
    Vector3 spin;

    public Quaternion rotation => transform.rotation;

    public void MovePosition(Vector3 position) => transform.position = position;

    public void MoveRotation(Quaternion rot) => transform.rotation = rot;

    /// <summary>
    /// Velocity gains force times the step, ignoring mass and the position, so no torque arises;
    /// Unity divides by mass and turns off-centre forces into spin.
    /// </summary>
    public void AddForceAtPosition(Vector3 force, Vector3 position) => velocity += force * Time.fixedDeltaTime;

    public void AddTorque(Vector3 torque) => spin += torque * Time.fixedDeltaTime;

    /// <summary>
    /// Only gravity acts, and falling bodies pass through colliders, unlike Unity, where they
    /// collide.
    /// </summary>
    internal void Fall()
    {
        velocity += Vector3.down * (9.81f * Time.fixedDeltaTime);
        transform.position += velocity * Time.fixedDeltaTime;
    }
}

public record struct Ray(Vector3 origin, Vector3 direction);

public struct RaycastHit
{
    public float distance;
}

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new RaycastHit { distance = float.PositiveInfinity };
        foreach (Collider c in Engine.Live<Collider>())
        {
            float t = c.gameObject.layer == 2 ? -1 : Enter(c.transform.position, c.transform.lossyScale * 0.5f, ray.origin, ray.direction, 3);
            if (t >= 0 && t < hitInfo.distance)
                hitInfo.distance = t;
        }
        return hitInfo.distance <= maxDistance;
    }

    // Where a ray enters a box, on its first axes; -1 when it misses or starts inside.
    internal static float Enter(Vector3 centre, Vector3 half, Vector3 origin, Vector3 direction, int axes)
    {
        float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
        for (int i = 0; i < axes; i++)
        {
            float t1 = (centre[i] - half[i] - origin[i]) / direction[i], t2 = (centre[i] + half[i] - origin[i]) / direction[i];
            enter = System.Math.Max(enter, System.Math.Min(t1, t2));
            exit = System.Math.Min(exit, System.Math.Max(t1, t2));
        }
        return enter >= 0 && enter <= exit ? enter : -1;
    }
}

public class Collider2D : Component
{
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public Vector2 point;

    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

public static class Physics2D
{
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => Cast(origin, direction, distance, layerMask, 2);

    public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask) => Cast(ray.origin, ray.direction, distance, layerMask, 3);

    static RaycastHit2D Cast(Vector3 origin, Vector3 direction, float distance, int layerMask, int axes)
    {
        direction.Normalize();
        RaycastHit2D hit = new RaycastHit2D();
        foreach (Collider2D c in Engine.Live<Collider2D>())
        {
            Vector3 half = c.transform.lossyScale * 0.5f;
            half.z = 0;
            float t = (layerMask & 1 << c.gameObject.layer) == 0 ? -1 : Physics.Enter(c.transform.position, half, origin, direction, axes);
            if (t >= 0 && t <= distance)
            {
                distance = t;
                hit.collider = c;
                hit.point = origin + direction * t;
            }
        }
        return hit;
    }
}

/*
 * Breaks a row of blops apart. It turns off the row's colliders and makes each blop a physics body
 * pushed away from the cut point and upward, with random strength and spin.
 */
using UnityEngine;
public class Line : MonoBehaviour
{
    public Rigidbody[] blops;
    public MeshFilter[] filters;
    public Collider[] colliders;

    public void ChangeMesh(Mesh newMesh)
    {
        foreach (MeshFilter filter in filters)
        {
            filter.mesh = newMesh;
        }
    }

    public void Break(float cutForce, Vector3 colPoint)
    {
        foreach (Collider c in colliders)
        {
            c.enabled = false;
        }

        foreach (Rigidbody b in blops)
        {
            // The away direction gets 0.5 added upward before it is normalised again, so pieces
            // fly out and up. The force is cutForce × 0.8–1.4, e.g. 480 to 840 at 600.
            Vector3 direction = b.transform.position - colPoint;
            direction.Normalize();
            direction = direction + new Vector3(0f, 0.5f, 0f);
            direction.Normalize();

            b.isKinematic = false;
            b.AddForceAtPosition(direction * cutForce * Random.Range(0.8f, 1.4f), colPoint);

            // Integer bounds give a torque between -70 and 69.
            b.AddTorque(Vector3.right * Random.Range(-70, 70));
        }
    }
}

/*
 * Passes a new mesh to each of its Line components.
 */
using UnityEngine;
public class Block : MonoBehaviour
{
    public Line[] lines;

    public void ChangeMesh(Mesh newMesh)
    {
        foreach (Line line in lines)
        {
            line.ChangeMesh(newMesh);
        }
    }
}

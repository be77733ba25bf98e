/*
 * Sets each listed block's Y rotation to its index times rotationOffset, e.g. block 2 turns by
 * twice the offset.
 */
using UnityEngine;

public class BlockRotation : MonoBehaviour
{
    public float rotationOffset;
    public Transform[] blocks;

    public void Rotate()
    {
        for(int i = 0; i < blocks.Length; i++)
        {
            blocks[i].rotation = Quaternion.Euler(Vector3.up * i * rotationOffset);
        }
    }
}

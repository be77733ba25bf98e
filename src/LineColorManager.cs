/*
 * Holds gradients and LineColor references set in the inspector, with no behaviour of its own.
 */
using UnityEngine;

public class LineColorManager : MonoBehaviour
{
    public Gradient[] gradients;
    public LineColor[] lines;
}

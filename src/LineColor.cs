/*
 * An empty component; LineColorManager holds an array of it.
 */
using UnityEngine;

public class LineColor : MonoBehaviour
{

}

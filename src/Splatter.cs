/*
 * An empty behaviour: it has no fields or methods of its own.
 */
using UnityEngine;

public class Splatter : MonoBehaviour
{
}

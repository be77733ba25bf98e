/*
 * Holds a list of line GameObjects set in the inspector, with no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineList : MonoBehaviour
{ 
    public List<GameObject> lines;
}

/*
 * Turns touched uncutable objects into cutable ones by loading the default blop material and
 * retagging them, so Blade will then break them.
 */
using UnityEngine;

public class BladePainter : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Uncutable")
        {
            other.GetComponent<MeshRenderer>().material = (Material)Resources.Load("Blop Default");
            other.tag = "Cutable";
        }
    }
}

/*
 * Picks a random blop material and background gradient by index. The gradient goes to the
 * LineRenderer on the object named Background, and the material to every active object tagged
 * Cutable.
 */
using UnityEngine;

public class LevelColors : MonoBehaviour
{
    public Material[] blopMaterials;
    public Gradient[] backgroundGradients;

    int blopDefault;
    int backgroundDefault;

    public void Recolor()
    {
        int blops = Random.Range(0, blopMaterials.Length);
        int bg = Random.Range(0, backgroundGradients.Length);
        ChangeColors(blops, bg);
    }

    public void ChangeColors(int blopsColor, int bgColor)
    {
        GameObject.Find("Background").GetComponent<LineRenderer>().colorGradient = backgroundGradients[bgColor];


        GameObject[] allBlops = GameObject.FindGameObjectsWithTag("Cutable");
        foreach (GameObject blop in allBlops)
        {
            blop.GetComponent<MeshRenderer>().material = blopMaterials[blopsColor];
        }
    }


}

/*
 * Spreads lines evenly over 8 units of height and turns each one by (start - finish) / count more
 * than the one below. Awake does this by spawning 12 prefab copies; Reposition does it for the
 * assigned lines.
 */
using UnityEngine;

public class LineSpacing : MonoBehaviour
{
    public bool autoGenerate;
    public GameObject prefab;

    public Transform[] lines;

    [Header("Position")]
    public float lineHeight = 0.4992277f;
    public float finish = 180f;
    float spaceBetween = 0.25f;

    [Header("Rotation")]
    public float start;
    float rotationLength;

    private void Awake()
    {
        // Generation is skipped when children already exist, so lines are not doubled.
        if(autoGenerate && transform.childCount < 1)
        {
            // With 12 lines the spacing is about 0.667, and with start 0 and finish 180 each line
            // turns 15 degrees further negative than the one below.
            spaceBetween = 8f / 12f;
            rotationLength = (start - finish) / 12;

            for(int i = 0; i < 12; i++)
            {
                GameObject line = Instantiate<GameObject>(prefab);
                line.transform.SetParent(transform);
                line.transform.localPosition = new Vector3(0, i * spaceBetween + lineHeight/2, 0);
                line.transform.localRotation = Quaternion.Euler(Vector3.up * (rotationLength * i));
            }
        }
    }

    public void Reposition()
    {
        // Same layout as Awake, but sized by lines.Length.
        spaceBetween = 8f / lines.Length;

        rotationLength = (start - finish) / lines.Length;

        for (int i = 0; i < lines.Length; i++)
        {
            lines[i].localPosition = new Vector3(0, i * spaceBetween + lineHeight / 2, 0);
            lines[i].localRotation = Quaternion.Euler(Vector3.up * (rotationLength * i));
        }
    }
}

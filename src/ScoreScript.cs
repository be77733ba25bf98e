/*
 * Writes the static scoreValue into the Text on its object every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreScript : MonoBehaviour
{
    public static int scoreValue = 0;
    Text score;

    void Awake()
    {
        score = GetComponent<Text>();
    }

    void Update()
    {
        score.text = scoreValue.ToString();
    }
}

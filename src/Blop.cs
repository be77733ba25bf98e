/*
 * Starts each cutable blop's animation at a random point and a speed from 1 to 2.5, so blops don't
 * pulse in step; uncutable ones are left as they are.
 */
using UnityEngine;

public class Blop : MonoBehaviour
{
    public Animator anim;

    private void OnEnable()
    {
        if(gameObject.tag == "Uncutable")
            return;

        float offset = Random.Range(0f, 1f);
        float speed = Random.Range(1f, 2.5f);

        anim.Play("blop", 0, offset);
        anim.SetFloat("speed", speed);
    }
}

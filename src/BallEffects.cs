/*
 * Plays the splat particles and the splash sound together when Splat is called.
 */
using UnityEngine;

public class BallEffects : MonoBehaviour
{
    public ParticleSystem splatEffect;

    public void Splat()
    {
        splatEffect.Play();
        AudioManager.instance.BallSplash();
    }
}

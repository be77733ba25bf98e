using UnityEngine;

// This script will let looped particle systems play their particles on loop during effectDuration seconds.
// After this, particle systems will stop looping, and be culled once the last particle is dead.
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;
    private float _delay;

	private void OnEnable ()
    {
        // Reset on every enable, so a re-enabled object loops for the full duration again.
        _delay = effectDuration;
    }
    
    private void Update ()
    {
        if (_delay > 0)
        {
            _delay -= Time.deltaTime;
            // Runs once, because _delay then stays at or below zero.
            if (_delay <= 0)
            {
                GetComponent<ParticleSystem>().Stop(true);
                CFX_Demo_Translate translateScr = gameObject.GetComponent<CFX_Demo_Translate>();
                if (translateScr != null)
                    translateScr.enabled = false;
            }
        }
    }
}

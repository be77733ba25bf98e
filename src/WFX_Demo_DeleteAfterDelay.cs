using UnityEngine;

public class WFX_Demo_DeleteAfterDelay : MonoBehaviour
{
	public float delay = 1;
	
	// Update is called once per frame
	private void Update ()
    {
        // Counts down the public field itself, so it holds the remaining time.
        delay -= Time.deltaTime;
        if (delay < 0)
        {
            Destroy(gameObject);
        }
	}
}

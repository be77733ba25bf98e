/*
 * Handles whatever the blade's trigger touches. Cutable pieces break and score. Uncutable ones
 * break only during a bonus and otherwise end the run. The finish trigger stops the controller and
 * reports a win. GameManager turns the bonus on and off, and Update eases the material toward the
 * matching colour.
 */
using UnityEngine;

public class Blade : MonoBehaviour
{
    public Rigidbody rb;
    float cutForce = 600;
    public Transform forcePoint;

    [Header("Effects")]
    public ParticleSystem hitEffect;
    
    public ParticleSystem bonusEffect;
    public GameObject finishEffect;

    [Header("Visual")]
    public Material myMaterial;
    public MeshRenderer bladeMesh;
    public Color normalColor;
    public Color RageColor;

    [HideInInspector]
    public bool bonus = false;

    BladeController bladeController;

    void Awake()
    {
        bladeController = FindObjectOfType<BladeController>();
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Finish")
        {
            Instantiate(finishEffect, rb.transform.position - Vector3.up, Quaternion.identity);
            bladeController.StopMoving();
            AudioManager.instance.Win();
            GameManager.instance.PlayerWon();
        }

        if (other.tag == "Cutable")
        {
            ScoreScript.scoreValue += 1;
            other.transform.parent.GetComponent<Line>().Break(cutForce, forcePoint.position);
            if (PlayerPrefs.GetInt("Vibration", 1) == 1)
            {
                Vibration.Vibrate(10);
            }
            GameManager.instance.AddPoint();
        }

        else if(other.tag == "Uncutable")
        {
            // During a bonus an obstacle breaks like a normal piece and feeds AddPoint, but
            // ScoreScript.scoreValue is not raised.
            if (bonus)
            {
                other.transform.parent.GetComponent<Line>().Break(cutForce, forcePoint.position);

                if (PlayerPrefs.GetInt("Vibration", 1) == 1)
                {
                    Vibration.Vibrate(10);
                }
                
                GameManager.instance.AddPoint();
            }
            else
            {
                // Without a bonus the hit resets the score, halts the blade, snaps the ball back
                // onto the surface below and reports the loss.
                ScoreScript.scoreValue = 0;
                bladeController.BladeUp();
                bladeController.ReflectFromObstacle();
                hitEffect.Play();
                AudioManager.instance.Lose();
                GameManager.instance.PlayerLost();
            }
        }
    }

    private void Update()
    {
        if (bonus)
        {
            // Each frame closes 1% of the remaining gap to the target colour, so the change slows
            // as it gets close and its pace depends on frame rate.
            myMaterial.color = Color.Lerp(myMaterial.color, RageColor, 0.01f);
        }
        else
        {
            myMaterial.color = Color.Lerp(myMaterial.color, normalColor, 0.01f);
        }
    }

    public void ActivateBonus()
    {
        // The guard keeps the effect and sound from restarting while a bonus is already on.
        if (!bonus)
        {
            bonus = true;
            bonusEffect.Play();
            AudioManager.instance.ActivateBonus();
        }
    }

    public void DeactivateBonus()
    {
        if (bonus)
        {
            bonus = false;
            bonusEffect.Stop();
        }
    }
}

/*
 * While enabled, every half second it activates list objects within radius of a target and
 * deactivates those beyond it; OnDisable stops the polling.
 */
using UnityEngine;
using System.Collections.Generic;

public class Optimization : MonoBehaviour
{
    public float radius = 20;
    public List<GameObject> list = new List<GameObject>();

    public Transform target;

    private void OnEnable()
    {
        // The target comes from GameManager when an instance exists, otherwise from the object
        // tagged PlayerTarget.
        if (target == null)
        {
            if (GameManager.instance != null)
            {
                target = GameManager.instance.playerTarget;
            }
            else
            {
                target = GameObject.FindGameObjectWithTag("PlayerTarget").transform;
            }
        }

        InvokeRepeating("UpdateLevel", 0f, 0.5f);
    }

    void UpdateLevel()
    {
        foreach (GameObject ring in list)
        {
            float distance = Vector3.Distance(target.position, ring.transform.position);
            // An object exactly at the radius matches neither test and keeps its current state.
            if (distance < radius && !ring.activeSelf)
            {
                ring.SetActive(true);
            }
            if (distance > radius && ring.activeSelf)
            {
                ring.SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
        CancelInvoke("UpdateLevel");
    }
}

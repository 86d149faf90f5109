/*
 * Moves the arrow upward at speed units per second; speed starts at zero.
 */
using UnityEngine;

public class DanceArrowScript : MonoBehaviour
{
    public float speed;
    public float error;
    void Awake()
    {
        speed = 0;
        error = 1f;
    }

    void FixedUpdate()
    {
        transform.position+=Vector3.up*speed*Time.deltaTime;
    }
}

/*
 * Holds speed and error settings for a dance arrow, with no behaviour.
 */
using UnityEngine;

public class DanceArrowScript : MonoBehaviour
{
    public float speed = 1f;
    public float error=0.2f;
}

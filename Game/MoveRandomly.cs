/*
 * While doit is set, sways the object around its start point on a sine and cosine figure of radius
 * 20, at a random 1–1.2 speed factor; otherwise it holds the object at its start.
 */
using UnityEngine;

public class MoveRandomly : MonoBehaviour
{
    public bool doit;
    Vector3 initial;
    float speedmul;
    void Awake()
    {
        speedmul = Random.Range(1.0f, 1.2f);
        initial = transform.position;
    }

    void Update()
    {
        if(doit)
        {
            transform.position = initial + new Vector3(Mathf.Sin(Time.time * 6 * speedmul) * 20, Mathf.Cos(Time.time * 3 * speedmul) * 20);
        }
        else
        {
            transform.position = initial;
        }
    }
}

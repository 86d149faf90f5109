using UnityEngine;

public class MoveRandomly : MonoBehaviour
{
    public bool doit;
    Vector3 initial;
    float mine;
    void Awake()
    {
        mine = Random.Range(1.0f, 1.2f);
        initial = transform.position;
    }

    void Update()
    {
        if(doit)
        {
            transform.position = initial + new Vector3(Mathf.Sin(Time.time * 6 * mine) * 20, Mathf.Cos(Time.time * 3 * mine) * 20);
        }
        else
        {
            transform.position = initial;
        }
    }
}

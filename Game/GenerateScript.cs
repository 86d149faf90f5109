/*
 * Scatters amounts[i] copies of each createds[i] at random angles around the origin. Each distance
 * is drawn between 10 and distances[i], then scaled by the difficulty's generatordistmulti.
 */
using UnityEngine;

public class GenerateScript : MonoBehaviour
{
    public GameObject[] createds;
    public int[] amounts;
    public float[] distances;
    void Awake()
    {
        for(int i = 0;i<createds.Length;i++)
        {
            for(int g = 0;g<amounts[i];g++)
            {
                GameObject res = Object.Instantiate(createds[i]);
                float dist = Random.Range(10f,distances[i])*Di.di.generatordistmulti;
                float angle = Random.Range(0f,2*Mathf.PI);
                res.transform.position = new Vector3(dist*Mathf.Cos(angle),dist*Mathf.Sin(angle),0);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

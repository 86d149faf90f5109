/*
 * Occasionally retunes the bee's AudioSource to a random semitone offset. The offset comes from
 * the second table when the hive's health is under 200, or half the time when it is under 400.
 */
using UnityEngine;

public class BeeAudioScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        if(Random.Range(0,100)==0)
        {
            int[] outcomes = {-1, 0, 2, 4, 4, 4, 5, 7, 7, 7, 9, 11, 12};
            int[] depressed = {-1, 0, 1, 3, 3, 3, 5, 6, 7, 8, 11, 12};
            int[] scale = outcomes;
            if(GetComponent<MoveScript>().myhive.GetComponent<HiveScript>().health<200)
            {
                scale = depressed;
            }
            else if(GetComponent<MoveScript>().myhive.GetComponent<HiveScript>().health<400 && Random.Range(0,2)==0)
            {
                scale = depressed;
            }
            int outcome = scale[Random.Range(0,scale.Length)];
            float small = 1f;
            if(Random.Range(0,3) == 0)
            {
                small = 0.5f;
            }
            // Equal-tempered ratio: outcome 7 gives 2^(7/12) ≈ 1.498, and one time in three this
            // is halved to about 0.749, an octave lower.
            GetComponent<AudioSource>().pitch = Mathf.Pow(2, outcome / 12f) * small;
        }
    }
}

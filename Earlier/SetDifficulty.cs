/*
 * Button handler that sets the global difficulty from mydiff and destroys the listed bees.
 */
using UnityEngine;

public class SetDifficulty : MonoBehaviour
{
    public string mydiff;
    public GameObject[] mybees;
    public void SetDiffi()
    {
        Di.SetDifficulty(mydiff);
        for (int i=0;i<mybees.Length;i++)
            Destroy(mybees[ i]);
    }
}

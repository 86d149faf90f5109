using UnityEngine;

public class GenerateScript : MonoBehaviour
{
    public GameObject[] createds;
    public int[] amounts;
    public float[] distances;
}

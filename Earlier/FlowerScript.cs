/*
 * Holds a flower's remaining pollen, which MoveScript.TryCollect draws down.
 */
using UnityEngine;

public class FlowerScript : MonoBehaviour
{
    public float pollencount = 3f;
    public Sprite sulki;

}

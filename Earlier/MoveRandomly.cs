/*
 * Holds a single on/off flag, doit, defaulting to true.
 */
using UnityEngine;

public class MoveRandomly : MonoBehaviour
{
    public bool doit = true;
}

/*
 * Holds a timestamp and a per-key pressed map, which starts null.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputScript : MonoBehaviour
{
    public float lastbadtime = 0;
    public Dictionary<KeyCode, bool> keysdown;

}

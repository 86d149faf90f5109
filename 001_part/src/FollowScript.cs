using UnityEngine;

public class FollowScript : MonoBehaviour
{
    public GameObject followed;
}

/*
 * Keeps the camera one unit behind its target and eases the orthographic size toward wannasize by
 * 0.05 per frame.
 */
using UnityEngine;

public class FollowScript : MonoBehaviour
{
    public GameObject followed;

    private float wannasize = 5f;

    // Update is called once per frame
    void Update()
    {
        transform.position = followed.transform.position + Vector3.back;
        if(Input.GetKeyDown(KeyCode.F5))
        {
            // F5 cycles the size 5, 7, 9, 5: from 9, (9-4)+2 = 7 wraps to 1 in Repeat, giving 5.
            wannasize = Mathf.Repeat((wannasize-4)+2,6)+4;
        }
        float cams = GetComponent<Camera>().orthographicSize;
        cams = Mathf.MoveTowards(cams,wannasize,0.05f);
        GetComponent<Camera>().orthographicSize = cams;
    }
}

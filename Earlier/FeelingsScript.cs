/*
 * Records a feeling name and when it was set, then shows the face sprite named after it.
 */
using UnityEngine;

public class FeelingsScript : MonoBehaviour
{
    public string feeling = "unknown";
    public float feelingstart;
    public Texture[] faces; 
    public Sprite[] facesprites;
    
    public void SetFeeling(string feel)
    {
        feelingstart = Time.time;
        feeling = feel;
        int idx = System.Array.FindIndex(facesprites, s => s != null && s.name == feel);
        // An unknown name still updates feeling and feelingstart but keeps the current face.
        if (idx < 0)
            return;
        GetComponent<SpriteRenderer>().sprite = facesprites[idx]; 
        // faces runs parallel to facesprites and may be shorter.
        if (idx < faces.Length && GetComponent<Renderer>().material.mainTexture != faces[idx])
            GetComponent<Renderer>().material.mainTexture = faces[idx];

    }
}

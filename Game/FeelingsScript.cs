/*
 * Shows a bee's mood as a face sprite. SetFeeling records a mood name and its start time. Each
 * frame, the name picks one of five facesprites for the third child of the second child. After
 * three seconds, each frame has a one-in-50 chance to fall back to neutral.
 */
using UnityEngine;

public class FeelingsScript : MonoBehaviour
{
    public string feeling;
    public float feelingstart;

    public Texture[] faces;

    public Sprite[] facesprites;

    void Awake()
    {
        feeling = "neutral";
    }

    // Update is called once per frame
    void Update()
    {
        if(Time.time-feelingstart>3 && Random.Range(0,50) == 0)
        {
            feeling = "neutral";
        }
        // A name outside these five leaves the previous sprite showing.
        if(feeling == "happy")
        {
            transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = facesprites[0];
        }
        if(feeling == "angry")
        {
            transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = facesprites[1];
        }        
        if(feeling == "hmm")
        {
            transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = facesprites[2];
        }
        if(feeling == "neutral")
        {
            transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = facesprites[3];
        }
        if(feeling == "extatic")
        {
            transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = facesprites[4];
        }
    }


    public void SetFeeling(string feel)
    {
        feeling = feel;
        feelingstart = Time.time;
    }


    /// <summary>
    /// Wraps a whole texture in a centred sprite at 100 pixels per unit.
    /// </summary>
    private Sprite CreateSpriteFromTexture(Texture2D tex) {
        return Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);
    }
}

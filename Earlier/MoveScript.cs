/*
 * Holds a bee's target, hive, speed, pollen and dance state, and moves pollen: TryCollect takes
 * from the first flower within radius 1, TryDrop gives all carried pollen to nearby hives.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour
{

    public Vector3 wannago; // weird variable name, but it's supposed to be a little cute innit
    public GameObject myhive;
    public float speed;
    public float pollen;
    public float maxpollen;
    public enum State {
        Normal,
        Dance
    };

    public State state = State.Normal;
    
    public string DanceMove;
    public bool dying = false;
    public bool dead=false;
    public Sprite deadsprite;

    public bool TryCollect()
    {
        foreach (var c in Physics2D.OverlapCircleAll(transform.position, 1))
        {
            // Matches by instantiated clone names, so a renamed object is not recognised.
            if (c.gameObject.name == "flower(Clone)" || c.gameObject.name == "beeflower(Clone)")
            {
                // Takes only what fits: flower 3, bee 1 of 2 takes 1, leaving 2; it returns true
                // even when 0 is taken.
                float coll = Mathf.Min(c.gameObject.GetComponent<FlowerScript>().pollencount, maxpollen - pollen);
                c.gameObject.GetComponent<FlowerScript>().pollencount -= coll;
                pollen += coll;
                c.gameObject.GetComponent<FlowerScript>().GetComponent<AudioSource>().Play();
                return true;
            }
        }
        return false;
    }

    public void TryDrop()
    {
        foreach (var c in Physics2D.OverlapCircleAll(transform.position, 1))
        {
            // After the first hive pollen is 0, so later overlapping hives receive nothing.
            if (c.gameObject.name == "hive(Clone)")
            {
                c.gameObject.GetComponent<HiveScript>().GetPollen(pollen);
                pollen = 0;
                c.gameObject.GetComponent<AudioSource>().Play();

            }
        }
    }
}

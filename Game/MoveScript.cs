/*
 * Moves and animates one bee and handles its pollen. FixedUpdate moves the Rigidbody2D toward
 * wannago, which InputScript writes, by at most speed per step. Update bobs child 1 and its two
 * wing children, adds a dance wobble chosen by DanceMove, and shows child 2 while pollen is held.
 * Setting dying starts a sinking fade that ends, by chance, in dead, which swaps in deadsprite and
 * freezes the animation. TryCollect and TryDrop move pollen between flowers, the bee and a hive
 * found by a short circle cast.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class MoveScript : MonoBehaviour
{

    float height;
    float baseheight;
    public Vector3 wannago;
    public GameObject myhive;
    public float speed;
    Vector3 movevector = Vector3.zero;
    float t;
    public float pollen, maxpollen;

    public enum State{Normal, Dance};
    public State state;
    public string DanceMove;

    float wingorigrot0, wingorigrot1;

    public Sprite deadsprite;

    public bool dying, dead;

    float flapp;
    float wobble;

    /// <summary>
    /// Extra offset on the body and the child 2 sprite, moved at most .02 per frame so changes of
    /// DanceMove blend rather than jump.
    /// </summary>
    Vector3 dancewobble;
    void Awake()
    {
        baseheight = 1.7f;
        state = State.Normal;
        if(myhive == null)
        {
            // Picks the nearest Hive-tagged object; myhive stays null if there is none.
            float ddist = 1000000000000;
            GameObject c = null;
            foreach(GameObject thishive in GameObject.FindGameObjectsWithTag("Hive"))
            {
                
                if((thishive.transform.position - transform.position).magnitude < ddist)
                {
                    ddist = (thishive.transform.position - transform.position).magnitude;
                    c = thishive;
                }
            }
            myhive = c;
        }
        
        DanceMove = "";

        // Rest angles of the two wings, which the flap oscillates around.
        wingorigrot0 = transform.GetChild(1).GetChild(0).eulerAngles.z;
        wingorigrot1 = transform.GetChild(1).GetChild(1).eulerAngles.z;

        flapp = 1;
        wobble = 1;


        // Capacity per collection trip.
        maxpollen = Di.di.pollenmul * 2;

    }


    void Update()
    {
        float targetheight;
        // When movevector is zero, the bob runs at full rate with amplitude .2; otherwise it runs
        // at half rate, .2 lower, with amplitude .1.
        if(movevector == Vector3.zero)
        {
            t += Time.deltaTime;
            targetheight = baseheight + Mathf.Sin(t) * .2f * wobble;
        }
        else
        {
            t += Time.deltaTime/2;
            targetheight = (baseheight - .2f) + Mathf.Sin(t) * .1f * wobble;
        }
        // A dead bee returns before any animation, so it keeps its last pose.
        if(dead)
        {
            return;
        }
        // Each frame: volume drops .13, baseheight drops .01 (about 170 frames from 1.7 to 0), and
        // speed, flapp and wobble drop .2, each floored at 0. One frame in 10 sets a random
        // feeling.
        if(dying)
        {
            GetComponent<AudioSource>().volume = Mathf.Max(0f, GetComponent<AudioSource>().volume - 0.13f);
            baseheight -= .01f;
            if(Random.Range(0, 10) == 0)
            {
                if(Random.Range(0, 2) == 0)
                {
                    GetComponent<FeelingsScript>().SetFeeling("hmm");
                }
                else
                {
                    GetComponent<FeelingsScript>().SetFeeling("angry");
                }
            }
            
            // Child 0's renderer is hidden once the bee is nearly grounded.
            if(baseheight < 0.1f)
            {
                transform.GetChild(0).GetComponent<Renderer>().enabled = false;
            }
            if(baseheight < 0)
            {
                baseheight = 0;
            }
            speed -= .2f;
            if(speed <= 0)
            {
                speed = 0;
            }
            flapp -= .2f;
            if(flapp <= 0)
            {
                flapp = 0;
            }
            wobble -= .2f;
            if(wobble <= 0)
            {
                wobble = 0;
            }

            // Once grounded, there is a 1 in 100 chance per frame of death. Untagging drops the
            // bee from tag searches such as the Bee scans in InputScript.
            if(baseheight <= 0 && Random.Range(0, 100) == 0)
            {
                dead = true;
                gameObject.tag = "Untagged";
                foreach(Renderer rend in gameObject.GetComponentsInChildren<Renderer>())
                {
                    rend.enabled = false;
                }
                
                transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = deadsprite;
            }


            
            
        }

        // Both wings flap at the same frequency, with amplitudes 28 and 23 scaled by flapp.
        transform.GetChild(1).GetChild(0).rotation = Quaternion.Euler(0, 0, wingorigrot0 + (Mathf.Sin(Time.time * 44) * 28 * flapp));
        transform.GetChild(1).GetChild(1).rotation = Quaternion.Euler(0, 0, wingorigrot1 + (Mathf.Sin(Time.time * 44) * 23 * flapp));

        if(DanceMove == "")
        {
            dancewobble = Vector3.MoveTowards(dancewobble, Vector3.zero, .02f);
        }
        else if(DanceMove == "some")
        {
            dancewobble = Vector3.MoveTowards(dancewobble, new Vector3(Mathf.Cos(Time.time * 4) * 1, Mathf.Sin(Time.time * 7) * 1), .02f);
        }
        else if(DanceMove == "left")
        {
            dancewobble = Vector3.MoveTowards(dancewobble, new Vector3(Mathf.Cos(Time.time * -3) * .25f, Mathf.Sin(Time.time * 2) * .15f), .02f);
        }
        else if(DanceMove == "right")
        {
            
            dancewobble = Vector3.MoveTowards(dancewobble, new Vector3(Mathf.Cos(Time.time * -8) * .3f, Mathf.Sin(Time.time * 17) * .1f), .02f);
        }
        else if(DanceMove == "up")
        {
            dancewobble = Vector3.MoveTowards(dancewobble, new Vector3(Mathf.Cos(Time.time * 4) * .1f, Mathf.Sin(Time.time * -2) * .3f), .02f);
        }
        else if(DanceMove == "down")
        {
            dancewobble = Vector3.MoveTowards(dancewobble, new Vector3(Mathf.Cos(Time.time * 3) * .3f, Mathf.Sin(Time.time * -4) * .2f), .02f);
        }
        
        // Height eases .01 per frame toward the bob target.
        height = Mathf.MoveTowards(height, targetheight, .01f);
        transform.GetChild(1).position = transform.position + (Vector3.up * height) + dancewobble;
        transform.GetChild(2).position = transform.GetChild(1).position + Vector3.down * (.3f) + dancewobble;
        if(pollen > 0)
        {
            transform.GetChild(2).GetComponent<SpriteRenderer>().enabled = true;
        }
        else
        {
            transform.GetChild(2).GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    /// <summary>
    /// speed is a distance per physics step, not per second.
    /// </summary>
    void FixedUpdate()
    {
        GetComponent<Rigidbody2D>().MovePosition(Vector3.MoveTowards(transform.position, wannago, speed));
        
    }


    /// <summary>
    /// Only an empty bee collects. It takes min(pollencount, maxpollen) from the first Flower-layer
    /// collider hit by a radius .5 cast: a flower with 5 and a maxpollen of 2 keeps 3 and gives 2,
    /// while a flower with 1.5 gives all 1.5. Returns true only when pollen was taken.
    /// </summary>
    public bool TryCollect()
    {
        //try pick pollen, return whether success
        if(pollen > 0)
        {
            return false;
        }
        int bitmask = LayerMask.GetMask("Flower");
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, .5f, Vector2.right, .1f, bitmask);
        if(hit.collider != null)
        {
            float inits = hit.collider.gameObject.GetComponent<FlowerScript>().pollencount;
            if(inits > 0)
            {
                float rem = Mathf.Max(0, inits - maxpollen);
                float actual = inits - rem;
                pollen += actual;
                hit.collider.gameObject.GetComponent<FlowerScript>().pollencount = rem;
                return true;
            }
        }
        
        return false;
    }
    /// <summary>
    /// All carried pollen goes to the hive that was hit; if no hive is hit, the bee keeps it.
    /// </summary>
    public void TryDrop()
    {
        if(pollen <= 0)
        {
            return;
        }
        int bitmask = LayerMask.GetMask("Hive");
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, .5f, Vector2.right, .1f, bitmask);
        if(hit.collider != null)
        {
            hit.collider.gameObject.GetComponent<HiveScript>().GetPollen(pollen);
            pollen = 0;
        }
        
    }
    
}

/*
 * Tracks hive health, which drains each frame and grows through GetPollen. Health starts at 90,
 * and rising health spawns bees in batches of three. Reaching 1000 times maxmulti wins, after
 * which health rises by one per frame while the camera switches targets. At zero health, Die
 * starts a collapse in which Update tells random Bee-tagged objects to die one at a time, until
 * none remain and ReallyDie takes over.
 */
using UnityEngine;
using UnityEngine.UI;

public class HiveScript : MonoBehaviour
{

    public float health;
    public float confidence;

    private GameObject healthslider;

    public Sprite deadsprite;
    public Sprite healthysprite;

    public GameObject beefab;

    private bool died;

    /// <summary>
    /// The bee currently being told to die during the collapse; it is null until the first pick.
    /// </summary>
    private GameObject killing;

    private bool alldied;

    private bool reallydied;

    /// <summary>
    /// Batches spawned so far; the next batch needs health above (created+3)*50, for example 150
    /// and then 200.
    /// </summary>
    private int created;

    private bool haswon;
    void Awake()
    {
        died = false;
    }
    void Start()
    {
        print(Di.di.difficulty);
        health = 90;
        healthslider = GameObject.Find("HiveHealthSlider");
        confidence = 1f;
        killing = null;
    }

    // Update is called once per frame
    void Update()
    {
        if(reallydied)
        {
            return;
        }

        if(health>=1000f*Di.di.maxmulti)
        {
            if(!haswon)
            {
                // haswon limits this sound to the first winning frame.
                GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("Jeevoitit"));
            }
            haswon = true;
            // For the first 1000 health past the goal the camera shows child 0 at size 10; after
            // that it follows RoboBee.
            if(health<1000f*Di.di.maxmulti+1000)
            {
                GameObject.Find("Main Camera").GetComponent<FollowScript>().followed = transform.GetChild(0).gameObject;
                GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize = 10;
            }
            else
            {
                GameObject.Find("Main Camera").GetComponent<FollowScript>().followed = GameObject.Find("RoboBee");
            }
            transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            health+=1;
        }
        else if(died)
        {
            // A new bee is picked only when none is picked yet or the current one reports dead.
            if(killing==null || killing.GetComponent<MoveScript>().dead)
            {
                GameObject[] b = GameObject.FindGameObjectsWithTag("Bee");
                if(b.Length == 0)
                {
                    GameObject.Find("Main Camera").GetComponent<FollowScript>().followed = gameObject;
                    ReallyDie();
                }
                else
                {
                    killing = b[Random.Range(0,b.Length)];
                    killing.GetComponent<BeeScript>().InformDeath();
                    GameObject.Find("Main Camera").GetComponent<FollowScript>().followed = killing;
                }
            }
        }
        else
        {
            // Drains 0.2 per second times healthdecmul: 0.19 on easy and 0.21 on hard.
            health-=0.2f*Time.deltaTime*Di.di.healthdecmul;
            if(health<=0)
            {
                health = 0;
            }
            // The slider gets health divided by maxmulti, and 1000 past the goal, so it reads on
            // the same scale on every difficulty.
            if(health<=1000f*Di.di.maxmulti)
            {
                healthslider.GetComponent<Slider>().value = health/Di.di.maxmulti;
            }
            else
            {
                healthslider.GetComponent<Slider>().value = 1000f;
            }
            if(health<=0)
            {
                Die();
            }
            // Spawning stops at the win threshold and is limited to one batch per frame.
            if(health<1000f*Di.di.maxmulti && health>(created+3)*50)
            {
                Object.Instantiate(beefab).transform.position = transform.position;
                Object.Instantiate(beefab).transform.position = transform.position;
                Object.Instantiate(beefab).transform.position = transform.position;
                created++;
            }
        }
    }

    /// <summary>
    /// Each unit of pollen adds two health.
    /// </summary>
    public void GetPollen(float amt)
    {
        health+=amt*2f;
    }

    /// <summary>
    /// Only flags the collapse; Update carries it out from the next frame on.
    /// </summary>
    public void Die()
    {
        print("die");
        died = true;
    }

    /// <summary>
    /// Runs every frame once no bees remain. The game-over sound plays once unless the hive has
    /// won, and the dead sprite is set about one frame in 20. About one frame in 600, the camera
    /// moves to RoboBee and reallydied is set, which stops Update.
    /// </summary>
    public void ReallyDie()
    {
        if(!haswon && !alldied)
        {
            GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("gameoverbuzz"));
            alldied = true;
        }
        if(Random.Range(0,20)==0)
        {
            GetComponent<SpriteRenderer>().sprite = deadsprite;
        }

        if(Random.Range(0,600)==0)
        {
            GameObject.Find("Main Camera").GetComponent<FollowScript>().followed = GameObject.Find("RoboBee");
            reallydied = true;
        }
    }
}

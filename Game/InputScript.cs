/*
 * Reads the arrow keys, A, Z, Left Shift and Space to steer a bee through MoveScript, record a
 * waypoint path and play a rhythm dance built from that path. In Normal state, held arrows set
 * ms.wannago and Left Shift records Path into the AttemptedPath line. Space turns each path
 * segment into a falling arrow plus four timed notes. In Dance state, arrow presses hit arrows
 * near their holes, storing each hit's error and setting ms.DanceMove, and nearby bees may be told
 * to follow. The dance ends when the last arrow falls below y -200 or Space is pressed again, and
 * then every Bee-tagged object gets RoboStopDance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InputScript : MonoBehaviour
{
    MoveScript ms;

    /// <summary>
    /// The interval starts at basetimebetweendancemoves and shrinks by .02 per spawned arrow during
    /// dance setup.
    /// </summary>
    float basetimebetweendancemoves, timebetweendancemoves;
    float dropspeed;

    /// <summary>
    /// True from Left Shift down to Left Shift up; while it is set, Path keeps growing and Space
    /// cannot start a dance.
    /// </summary>
    bool puttingpath;

    /// <summary>
    /// Recorded waypoints, empty until the first Left Shift press, so Space does nothing before a
    /// path exists.
    /// </summary>
    List<Vector3> Path;
    LineRenderer AttemptedPath, RealizedPath;
    float pathsegmentlength;

    /// <summary>
    /// Time.time when the dance started, used to limit recruiting to its first 3 seconds.
    /// </summary>
    float dancestart;

    /// <summary>
    /// Time of the last hit whose normalized error was above .3.
    /// </summary>
    public float lastbadtime;

    /// <summary>
    /// Set by StopDance and cleared by the stop block later in the same Update.
    /// </summary>
    bool stopdance;

    GameObject RightArrowHole, LeftArrowHole, UpArrowHole, DownArrowHole;
    GameObject RightArrowDrop, LeftArrowDrop, UpArrowDrop, DownArrowDrop;
    /// <summary>
    /// Spawned arrows: one list per direction for hit tests, and AllDrops in spawn order for the
    /// end check and StopDance.
    /// </summary>
    List<GameObject> RightArrowDrops, LeftArrowDrops, UpArrowDrops, DownArrowDrops, AllDrops;
    /// <summary>
    /// Note start times and their playback pitches, built in step and removed in pairs, so index k
    /// of one matches index k of the other.
    /// </summary>
    List<float> notetimes;
    List<float> pitches;

    /// <summary>
    /// Small random offset added once per held arrow key, kept within magnitude .1.
    /// </summary>
    Vector3 offo;

    bool hasfullpath;

    KeyCode lastkey;

    /// <summary>
    /// Held state of the four arrow keys, updated from key down and up events; all four entries are
    /// created in Awake, so lookups never miss.
    /// </summary>
    public Dictionary<KeyCode, bool> keysdown;

    List<float> offsets;

    void Awake()
    {
        keysdown = new();
        keysdown[KeyCode.RightArrow] = false;
        keysdown[KeyCode.UpArrow] = false;
        keysdown[KeyCode.LeftArrow] = false;
        keysdown[KeyCode.DownArrow] = false;

        ms = GetComponent<MoveScript>();

        // Every Find here assumes an object with that exact name exists in the scene.
        AttemptedPath = GameObject.Find("AttemptedPath").GetComponent<LineRenderer>();
        pathsegmentlength = 2;
        Path = new List<Vector3>();

        RightArrowHole = GameObject.Find("RightArrow");
        LeftArrowHole = GameObject.Find("LeftArrow");
        UpArrowHole = GameObject.Find("UpArrow");
        DownArrowHole = GameObject.Find("DownArrow");

        RightArrowDrop = GameObject.Find("RightArrowDrop");
        LeftArrowDrop = GameObject.Find("LeftArrowDrop");
        UpArrowDrop = GameObject.Find("UpArrowDrop");
        DownArrowDrop = GameObject.Find("DownArrowDrop");

        RightArrowDrops = new();
        LeftArrowDrops = new();
        UpArrowDrops = new();
        DownArrowDrops = new();
        AllDrops = new();

        // A .8 s base interval between arrows, and a drop speed of 360 that also sets each arrow's
        // spawn height.
        basetimebetweendancemoves = .8f;
        dropspeed = 360;
    }



    /// <summary>
    /// Order matters: key bookkeeping, then the current state's branch, then the end and recruit
    /// checks, then dance start and dance stop.
    /// </summary>
    void Update()
    {
        //keys

        if(Input.GetKeyDown(KeyCode.RightArrow))
        {
            keysdown[KeyCode.RightArrow] = true;
        }
        if(Input.GetKeyUp(KeyCode.RightArrow))
        {
            keysdown[KeyCode.RightArrow] = false;
        }

        if(Input.GetKeyDown(KeyCode.UpArrow))
        {
            keysdown[KeyCode.UpArrow] = true;
        }
        if(Input.GetKeyUp(KeyCode.UpArrow))
        {
            keysdown[KeyCode.UpArrow] = false;
        }

        if(Input.GetKeyDown(KeyCode.LeftArrow))
        {
            keysdown[KeyCode.LeftArrow] = true;
        }
        if(Input.GetKeyUp(KeyCode.LeftArrow))
        {
            keysdown[KeyCode.LeftArrow] = false;
        }

        if(Input.GetKeyDown(KeyCode.DownArrow))
        {
            keysdown[KeyCode.DownArrow] = true;
        }
        if(Input.GetKeyUp(KeyCode.DownArrow))
        {
            keysdown[KeyCode.DownArrow] = false;
        }





        // The note and pitch lists are cleared every frame here, which discards any left over from
        // a stopped dance. The target is the current position plus one unit per held arrow, so
        // Right+Up gives (1,1) plus twice offo.
        if(ms.state == MoveScript.State.Normal)
        {
            pitches = new();
            notetimes = new();
            ms.wannago = transform.position;
            if(keysdown[KeyCode.RightArrow])
            {
                ms.wannago += Vector3.right + offo;
            }
            if(keysdown[KeyCode.UpArrow])
            {
                ms.wannago += Vector3.up + offo;
            }
            if(keysdown[KeyCode.LeftArrow])
            {
                ms.wannago += Vector3.left + offo;
            }
            if(keysdown[KeyCode.DownArrow])
            {
                ms.wannago += Vector3.down + offo;
            }
            // Random walk of up to .06 per frame, pulled back to length .1 whenever it goes
            // further.
            offo += (Vector3)(UnityEngine.Random.insideUnitCircle) * .06f;
            if(offo.magnitude > .1f)
            {
                offo = offo.normalized * .1f;
            }


            if(Input.GetKeyDown(KeyCode.A))
            {
                ms.TryCollect();

            }
            if(Input.GetKeyDown(KeyCode.Z))
            {
                ms.TryDrop();
            }

            // Starts a new path. The line gets two points at the bee, and the duplicate is then
            // removed from Path, so the line always holds one extra live end point: positionCount
            // equals Path.Count + 1.
            if(Input.GetKeyDown(KeyCode.LeftShift))
            {
                puttingpath = true;
                Path = new();
                Path.Add(transform.position);
                Path.Add(transform.position);
                AttemptedPath.positionCount = 2;
                AttemptedPath.enabled = true;
                AttemptedPath.SetPositions(Path.ToArray());
                Path.RemoveAt(1);
            }
            if(puttingpath)
            {
                // The live end follows the bee. A waypoint is fixed once the bee is more than
                // pathsegmentlength (2) from the last one, and again on Shift release so the final
                // position is kept; adding a point and a new live end keeps the count rule.
                AttemptedPath.SetPosition(AttemptedPath.positionCount - 1, transform.position);
                if((Vector3.Distance(transform.position, Path[Path.Count - 1]) > pathsegmentlength) || Input.GetKeyUp(KeyCode.LeftShift))
                {
                    Path.Add(transform.position);
                    AttemptedPath.positionCount++;
                    AttemptedPath.SetPosition(AttemptedPath.positionCount - 1, transform.position);
                }
            }
            if(Input.GetKeyUp(KeyCode.LeftShift))
            {
                puttingpath = false;
            }
        }
        else if(ms.state == MoveScript.State.Dance)
        {
            // Plays at most one due note per frame, removing its time and pitch together so the
            // lists stay aligned.
            if(notetimes.Count > 0)
            {
                if(Time.time > notetimes[0])
                {
                    notetimes.RemoveAt(0);
                    AudioSource musicplayer = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
                    musicplayer.pitch = pitches[0];
                    musicplayer.PlayOneShot((AudioClip)Resources.Load("Lyhytnuotti"));
                    pitches.RemoveAt(0);
                }

            }


            // Picks the list and hole for the arrow pressed this frame. If several are pressed,
            // later checks overwrite earlier ones, so Down beats Up, Up beats Left and Left beats
            // Right.
            List<GameObject> drops = null;
            GameObject hole = null;
            if(Input.GetKeyDown(KeyCode.RightArrow))
            {
                drops = RightArrowDrops;
                hole = RightArrowHole;
            }
            if(Input.GetKeyDown(KeyCode.LeftArrow))
            {
                drops = LeftArrowDrops;
                hole = LeftArrowHole;
            }
            if(Input.GetKeyDown(KeyCode.UpArrow))
            {
                drops = UpArrowDrops;
                hole = UpArrowHole;
            }
            if(Input.GetKeyDown(KeyCode.DownArrow))
            {
                drops = DownArrowDrops;
                hole = DownArrowHole;
            }
            if(drops != null)
            {
                
                // Walks backwards so RemoveAt(i) cannot skip an element, and the break means one
                // press clears at most one arrow.
                for(int i = drops.Count - 1; i >= 0; i--)
                {
                    
                    if(Vector3.Distance(drops[i].transform.position, hole.transform.position) < Di.di.dancehitmaxoffset)
                    {
                        // Error is the distance divided by twice Di.di.dancehitmaxoffset, so it
                        // lies in [0, .5). For example, a hit at .8 of the max offset gives .4,
                        // which is above .3 and sets lastbadtime.
                        float dist = (Vector3.Distance(drops[i].transform.position, hole.transform.position) / (Di.di.dancehitmaxoffset * 2));
                        if(dist > .3f)
                        {
                            lastbadtime = Time.time;
                        }
                        drops[i].GetComponent<DanceArrowScript>().error = dist;
                        // The hit arrow is hidden and leaves its direction list but stays in
                        // AllDrops, so StopDance can still read its error.
                        drops[i].GetComponent<Image>().enabled = false;
                        drops.RemoveAt(i);

                        
                        
                        // DanceMove selects the wobble pattern MoveScript draws.
                        if(hole == LeftArrowHole)
                        {
                            ms.DanceMove = "left";
                        }
                        if(hole == RightArrowHole)
                        {
                            ms.DanceMove = "right";
                        }
                        if(hole == UpArrowHole)
                        {
                            ms.DanceMove = "up";
                        }
                        if(hole == DownArrowHole)
                        {
                            ms.DanceMove = "down";
                        }

                        break;
                    }
                }
            }
        }
        if(ms.state == MoveScript.State.Dance)
        {
             // The last spawned arrow starts highest, so once it passes y -200 every arrow has
             // gone by. StopDance sets stopdance, which the stop block below handles in this same
             // Update.
             if(AllDrops.Count > 0 && AllDrops[AllDrops.Count - 1].transform.position.y < -200)
            {
                StopDance();
                
            }
        }




        // Gives nearby bees a recruiting chance every frame during the first 3 seconds of a dance.
        if(ms.state == MoveScript.State.Dance && (Time.time - dancestart) < 3)
        {
            TellOthersAboutDance();
        }



        // A dance starts only in Normal state, while Left Shift is not held and at least one
        // waypoint exists.
        if(Input.GetKeyDown(KeyCode.Space) && ms.state == MoveScript.State.Normal && !puttingpath)
        {
            if(Path.Count > 0)
            {
                ms.state = MoveScript.State.Dance;
                dancestart = Time.time;
                ms.DanceMove = "some";
                RightArrowHole.GetComponent<Image>().enabled = true;
                LeftArrowHole.GetComponent<Image>().enabled = true;
                UpArrowHole.GetComponent<Image>().enabled = true;
                DownArrowHole.GetComponent<Image>().enabled = true;


                RightArrowDrops = new List<GameObject>();
                LeftArrowDrops = new List<GameObject>();
                UpArrowDrops = new List<GameObject>();
                DownArrowDrops = new List<GameObject>();
                AllDrops = new List<GameObject>();

                // Resets the shrinking interval so every dance starts at the base pace.
                timebetweendancemoves = basetimebetweendancemoves;

                // inittime accumulates each arrow's arrival time. The first is 2 + .8 = 2.8 s; the
                // interval then drops to .78, so the second is 3.58 s. The interval never falls
                // below basetimebetweendancemoves * Di.di.maxdiv.
                float inittime = 2;

                // Semitone offsets, four used per segment and wrapping around; each becomes pitch
                // 2^(n/12), so 7 gives about 1.498 and 12 would give 2.
                int[] scale = {7, 6, 5, 4, 3, 8, 7, 6, 7, 6, 5, 4, 3, 4, 5, 6 };
                int scaledeg = 0;
                
                notetimes = new();
                pitches = new();
                // Points closer than .02 to their predecessor are removed and i is stepped back,
                // so the next point is compared with the same predecessor. Every kept segment
                // makes exactly one arrow, leaving Path.Count equal to AllDrops.Count + 1.
                for(int i = 1; i < Path.Count; i++)
                {
                    Vector3 dir = Path[i] - Path[i - 1];
                    if(dir.magnitude < .02f)
                    {
                        Path.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        
                        inittime += timebetweendancemoves;
                        timebetweendancemoves -= .02f;
                        if(timebetweendancemoves < basetimebetweendancemoves * Di.di.maxdiv)
                        {
                            timebetweendancemoves = basetimebetweendancemoves * Di.di.maxdiv;
                        }

                        Vector3 dropdir = Vector3.zero;
                        // The arrow follows the segment's dominant axis; when |x| equals |y| it
                        // goes vertical.
                        if(Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
                        {
                            dropdir = (dir.x > 0 ? Vector3.right : Vector3.left);
                        }
                        else
                        {
                            dropdir = (dir.y > 0 ? Vector3.up : Vector3.down);
                        }
                        
                        // Half the time the direction is replaced by one of the four at random,
                        // which can be the same one.
                        if(UnityEngine.Random.Range(0, 2) == 0)
                        {
                            int randtype = UnityEngine.Random.Range(0, 4);
                            if(randtype == 0)
                            {
                                dropdir = Vector3.left;
                            }
                            if(randtype == 1)
                            {
                                dropdir = Vector3.right;
                            }
                            if(randtype == 2)
                            {
                                dropdir = Vector3.up;
                            }
                            if(randtype == 3)
                            {
                                dropdir = Vector3.down;
                            }
                        }


                        GameObject dropuse;
                        GameObject holeuse;
                        if(dropdir == Vector3.right)
                        {dropuse = RightArrowDrop; holeuse = RightArrowHole;}
                        else if(dropdir == Vector3.left)
                        {dropuse = LeftArrowDrop; holeuse = LeftArrowHole;}
                        else if(dropdir == Vector3.up)
                        {dropuse = UpArrowDrop; holeuse = UpArrowHole;}
                        else
                        {dropuse = DownArrowDrop; holeuse = DownArrowHole;}
                        
                        
                        
                        // The clone sits under the template's parent, dropspeed * inittime above
                        // its hole (360 * 2.8 = 1008 for the first arrow), and is given speed
                        // -dropspeed.
                        GameObject newdrop = Instantiate(dropuse, dropuse.transform.parent);
                        newdrop.GetComponent<DanceArrowScript>().speed = -dropspeed;
                        newdrop.transform.position = holeuse.transform.position + Vector3.up * dropspeed * inittime;

                        if(dropdir == Vector3.right)
                        {RightArrowDrops.Add(newdrop);}
                        if(dropdir == Vector3.left)
                        {LeftArrowDrops.Add(newdrop);}
                        if(dropdir == Vector3.up)
                        {UpArrowDrops.Add(newdrop);}
                        if(dropdir == Vector3.down)
                        {DownArrowDrops.Add(newdrop);}
                        AllDrops.Add(newdrop);


                        // Four notes: at the arrow's time, and at a quarter, a half and three
                        // quarters of the already decreased interval after it.
                        notetimes.Add(Time.time + inittime);
                        notetimes.Add(Time.time + inittime + timebetweendancemoves * .25f);
                        notetimes.Add(Time.time + inittime + timebetweendancemoves * .50f);
                        notetimes.Add(Time.time + inittime + timebetweendancemoves * .75f);

                        for(int z = 0; z < 4; z++)
                        {
                            int semitones = scale[scaledeg];
                            scaledeg++;
                            scaledeg %= scale.Length;
                            pitches.Add(Mathf.Pow(2, semitones / 12f));
                        }
                        print(pitches.Count);

                    }
                }




                // Ends this Update so the Space press that started the dance cannot also reach the
                // stop block below.
                return;
            }
        }


        // Space during a dance, or stopdance set by StopDance, returns the bee to Normal.
        if(Input.GetKeyDown(KeyCode.Space) || stopdance)
        {
            if(ms.state == MoveScript.State.Dance)
            {
                ms.state = MoveScript.State.Normal;
                // Arrows given a nonzero speed at setup are destroyed; any with speed 0 are kept.
                DanceArrowScript[] arrows = FindObjectsByType<DanceArrowScript>(FindObjectsSortMode.None);
                for(int i = 0; i < arrows.Length; i++)
                {
                    if(arrows[i].speed != 0)
                        Destroy(arrows[i].gameObject);
                }
                
                RightArrowHole.GetComponent<Image>().enabled = false;
                LeftArrowHole.GetComponent<Image>().enabled = false;
                UpArrowHole.GetComponent<Image>().enabled = false;
                DownArrowHole.GetComponent<Image>().enabled = false;
                stopdance = false;
                ms.DanceMove = "";
                // A Space stop sends null rather than a realized path.
                TellOthersDanceStop(null);
            }
        }
    }








    /// <summary>
    /// Builds the path as actually danced. Path is reversed when its end is nearer ms.myhive than
    /// its start, so the result begins on the hive side. Each arrow, in spawn order, adds its
    /// segment plus a random offset inside a circle of radius error * 3; for example, error .4
    /// allows up to 1.2 units. Indexing relies on Path.Count being AllDrops.Count + 1.
    /// </summary>
    void StopDance()
    {
        if((Vector3.Distance(Path[0], ms.myhive.transform.position) > Vector3.Distance(Path[Path.Count - 1], ms.myhive.transform.position)))
        {
            Path.Reverse();
        }
        stopdance = true;
        List<Vector3> Realized = new();
        Vector3 pos = Path[0];
        Realized.Add(pos);
        int f = 1;
        foreach(GameObject drop in AllDrops)
        {
            Vector3 thisdir = (Path[f] - Path[f - 1]);
            thisdir += (Vector3)(UnityEngine.Random.insideUnitCircle) * drop.GetComponent<DanceArrowScript>().error * 3;
            pos += thisdir;
            Realized.Add(pos);
            f++;
        }
        TellOthersDanceStop(Realized);
    }
    



    /// <summary>
    /// Each Bee-tagged object within 2 + the hive's confidence has a 1 in 35 chance per call of
    /// FollowDance with this bee's MoveScript.
    /// </summary>
    void TellOthersAboutDance()
    {
        foreach(GameObject bee in GameObject.FindGameObjectsWithTag("Bee"))
        {
            if(Vector3.Distance(bee.transform.position, transform.position) < (2 + ms.myhive.GetComponent<HiveScript>().confidence))
            {
                if(UnityEngine.Random.Range(0, 35) == 0)
                {
                    bee.GetComponent<BeeScript>().FollowDance(ms);
                }
            }
        }
    }
    /// <summary>
    /// Passes the realized path, or null, to RoboStopDance on every Bee-tagged object.
    /// </summary>
    void TellOthersDanceStop(List<Vector3> Realized)
    {
        foreach(GameObject bee in GameObject.FindGameObjectsWithTag("Bee"))
        {
            bee.GetComponent<BeeScript>().RoboStopDance(Realized);
        }
    }
}

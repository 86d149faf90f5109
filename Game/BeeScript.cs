/*
 * Drives one bee as a string-keyed state machine run every physics step. While hanging it wanders
 * near the hive or its last spot, and now and then boards a known path whose start is within 3.5
 * units. It walks that path waypoint by waypoint, loiters around the endpoint collecting and
 * dropping pollen, then returns to hanging. Paths are learned only through RoboStopDance after
 * FollowDance, each stored forward and reversed. InterestingPaths and PathHasBeenOk are parallel
 * lists, and so are the two line lists. Movement is done by writing the MoveScript's wannago.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeeScript : MonoBehaviour
{

    /// <summary>
    /// Each path is a list of waypoints: index 0 is where the bee boards it, and the last entry is
    /// the spot it loiters around.
    /// </summary>
    public List<List<Vector3>> InterestingPaths;
    /// <summary>
    /// Index-aligned with InterestingPaths. An entry becomes true when the bee leaves that path's
    /// endpoint away from the hive holding pollen. Removing a path whose flag is still false makes
    /// the bee angry.
    /// </summary>
    public List<bool> PathHasBeenOk;
    public int ipcount;
    /// <summary>
    /// Lines drawn only for paths ending more than 6 units from the hive; entry i belongs to
    /// pathstointerestings_lists[i].
    /// </summary>
    private List<LineRenderer> pathstointerestings;
    /// <summary>
    /// The exact list object each line was built from, matched by reference when a line is updated
    /// or removed.
    /// </summary>
    private List<List<Vector3>> pathstointerestings_lists;
    /// <summary>
    /// Index into InterestingPaths of the path being walked; pathplace is the waypoint currently
    /// targeted on it.
    /// </summary>
    public int pathidx;
    public int pathplace;
    public string state; //hanging, goingtopath, atinterestingfrompath, followingdance
    /// <summary>
    /// Random offset within 0.5 units added to every waypoint target on the current path.
    /// </summary>
    private Vector3 offo;

    //followingdance
    private MoveScript dancer;

    /// <summary>
    /// Set on reaching a path's end, true when the bee is within 8 units of its hive; it picks the
    /// wander radius and decides how an endpoint visit ends.
    /// </summary>
    public bool athive;

    //atinteresting
    private Vector3 final;
    private Vector3 hangaround;  
    private MoveScript ms;

    /// <summary>
    /// Endpoint wander radius: it starts at 0.1 and grows by 0.05 per step up to 3.5, so it reaches
    /// the full radius after 68 steps.
    /// </summary>
    private float interadius;

    /// <summary>
    /// Sets up every list and starts hanging; hangaround is replaced by the hive position in Start.
    /// </summary>
    void Awake()
    {
        ms = GetComponent<MoveScript>();
        hangaround = transform.position;
        InterestingPaths = new List<List<Vector3>>();
        PathHasBeenOk = new List<bool>();
        state = "hanging";
        positions = new List<Vector3>();
        athive = true;
        pathstointerestings = new List<LineRenderer>();
        pathstointerestings_lists = new List<List<Vector3>>();
    }
    void Start()
    {
        hangaround = ms.myhive.transform.position;
    }

    /// <summary>
    /// Rolling record of up to 300 recent positions, with the oldest dropped first.
    /// </summary>
    List<Vector3> positions;
    private float atinterestingtime;
    /// <summary>
    /// Dead or dying bees skip all behavior, including the position record.
    /// </summary>
    void FixedUpdate()
    {
        if(ms.dead)
        {
            return;
        }

        if(ms.dying)
        {
            return;
        }

        ipcount = InterestingPaths.Count;

        positions.Add(transform.position);
        if(positions.Count>300)
        {
            positions.RemoveAt(0);
        }
        //really basic AI for right now
        if(state == "hanging")
        {
            // The wander centre follows the bee itself, unless athive pins it to the hive.
            hangaround = transform.position;
            if(athive)
            {
                hangaround = ms.myhive.transform.position;
            }
            // About one step in 70 picks a new wander target, within 3.5 units around the hive or
            // 1.1 elsewhere, and tries to collect and then drop pollen.
            if(Random.Range(0,70)==0)
            {
                float alrad = 1.1f;
                if(athive)
                {
                    alrad = 3.5f;
                }
                ms.wannago = hangaround + (Vector3)(Random.insideUnitCircle)*alrad;
                if(ms.TryCollect())
                {
                    GetComponent<FeelingsScript>().SetFeeling("extatic");
                }
                ms.TryDrop();
            }
            // About one step in 30 tries a random known path. The bee boards it only if the path's
            // first waypoint is within 3.5 units; otherwise it keeps hanging.
            if(InterestingPaths.Count>0 && Random.Range(0,30)==0)
            {
                pathidx = Random.Range(0,InterestingPaths.Count);
                Vector3 start = InterestingPaths[pathidx][0];
                if(Vector3.Distance(transform.position, start)<3.5f)
                {
                    state = "goingtopath";
                    offo = (Vector3)(Random.insideUnitCircle)*0.5f;
                    ms.wannago = start+offo;
                    pathplace = 0;
                }
            }
        }
        else if(state == "goingtopath")
        {
            if(Random.Range(0,13) == 0)
            {
                // Scans up to three waypoints ahead, starting from the farthest, and advances to
                // one past the first that is within 1 unit. maxi is capped at Count-2 so
                // pathplace+1 stays a valid index; for example, pathplace 2 on a 5-point path
                // gives maxi 5, which is capped to 3, so pathplace becomes at most 4.
                int maxi = pathplace+3;
                if(maxi>=InterestingPaths[pathidx].Count-1)
                {
                    maxi = InterestingPaths[pathidx].Count-2;
                }
                for(int i = maxi;i>=pathplace;i--)
                {
                    if(Vector3.Distance(transform.position, InterestingPaths[pathidx][i]+offo)<1f)
                    {
                        pathplace = i+1;
                        ms.wannago = InterestingPaths[pathidx][pathplace]+offo;
                        break;
                    }
                }
            }
            // Occasionally picks a fresh offset and re-aims at the current waypoint.
            if(Random.Range(0,20)==0)
            {
                offo = (Vector3)Random.insideUnitCircle*0.5f;
                ms.wannago = InterestingPaths[pathidx][pathplace]+offo;
            }
            // Arrival means being within 1.5 units of the endpoint; after that, each step has a
            // one-in-40 chance to switch state. athive is recomputed here from the distance to the
            // hive.
            if(Vector3.Distance(transform.position, InterestingPaths[pathidx][InterestingPaths[pathidx].Count-1])<1.5f)
            {
                if(Random.Range(0,40)==0)
                {
                    state = "atinterestingfrompath";
                    atinterestingtime = Time.time;
                    interadius = 0.1f;
                    ms.wannago = InterestingPaths[pathidx][InterestingPaths[pathidx].Count-1] + (Vector3)(Random.insideUnitCircle)*interadius;
                    final = InterestingPaths[pathidx][InterestingPaths[pathidx].Count-1];
                    athive = Vector3.Distance(transform.position, ms.myhive.transform.position)<8f;
                }
            }
        }
        else if(state == "atinterestingfrompath")
        {
            
            if(Random.Range(0,15) == 0)
            {
                ms.wannago = final + (Vector3)(Random.insideUnitCircle)*interadius;
            }
            interadius+=0.05f;
            if(interadius>3.5f)
            {
                interadius=3.5f;
            }
            if(Random.Range(0,10) == 0)
            {
                // A successful collect moves the path's endpoint to where pollen was actually
                // found, and updates its drawn line to match.
                if(ms.TryCollect())
                {
                    GetComponent<FeelingsScript>().SetFeeling("extatic");

                    InterestingPaths[pathidx][InterestingPaths[pathidx].Count-1] = transform.position;

                    MaybeFixPath(InterestingPaths[pathidx], transform.position);

                }
                ms.TryDrop();
            }
            // At the hive the visit ends once no pollen is held. Away from it, the visit ends once
            // pollen is held, which also marks the path as good.
            if(athive)
            {
                if(ms.pollen == 0)
                {
                    if(Random.Range(0,20)==0)
                    {
                        state = "hanging";
                    }
                }
                
            }
            else
            {
                //pollen!
                if(ms.pollen>0)
                {
                    if(Random.Range(0,20) == 0)
                    {
                        PathHasBeenOk[pathidx] = true;
                        state = "hanging";
                    }
                }
            }
            // An away visit lasting over 10 seconds can give up, with about a one-in-150 chance
            // per step. The line goes first, then the path and its flag at the same index, and the
            // bee then hangs around the old endpoint.
            if(!athive && Time.time-atinterestingtime>10f)
            {
                if(Random.Range(0,150)==0)
                {
                    state = "hanging";

                    hangaround = final;
                    MaybeRemoveLine(InterestingPaths[pathidx]);
                    InterestingPaths.RemoveAt(pathidx);
                    if(!PathHasBeenOk[pathidx])
                    {
                        GetComponent<FeelingsScript>().SetFeeling("angry");
                    }
                    PathHasBeenOk.RemoveAt(pathidx);
                    
                }
            }
        }
        else if(state == "followingdance")
        {

            // Holds the bee roughly in place: any target more than 0.4 units away is reset to its
            // current position.
            if(Vector3.Distance(ms.wannago, transform.position)>0.4f)
            {
                ms.wannago = transform.position;
            }

            //dance moves! random dance moves!!
            if(Random.Range(0,15)==0)
            {
                ms.DanceMove = dancer.DanceMove;
            }

            // Shows the hmm face within one second of the dancer's lastbadtime.
            if(Time.time-dancer.GetComponent<InputScript>().lastbadtime<1f)
            {
                GetComponent<FeelingsScript>().SetFeeling("hmm");
            }
        }
    }
    /// <summary>
    /// Enters followingdance; the bee keeps copying d's DanceMove until RoboStopDance is called.
    /// </summary>
    public void FollowDance(MoveScript d)
    {
        state = "followingdance";
        dancer = d;
    }
    /// <summary>
    /// Ends following and may learn Realized as a path. It needs at least 3 points, no known path
    /// ending within 3 units of its last point, and its start or end more than 6.5 units from the
    /// hive. Interior points are jittered by up to 0.15; the two ends stay exact.
    /// </summary>
    public void RoboStopDance(List<Vector3> Realized)
    {
        if(state == "followingdance")
        {
            state = "hanging";
            ms.DanceMove = "";

            if(Realized == null || Realized.Count<3)
            {
                return;
            }
            for(int i = 0;i<InterestingPaths.Count;i++)
            {
                if(InterestingPaths[i].Count>1 && Vector3.Distance(InterestingPaths[i][InterestingPaths[i].Count-1], Realized[Realized.Count-1])<3f)
                {
                    return;
                }
            }
            if(Realized!=null && (Vector3.Distance(Realized[0],ms.myhive.transform.position)>6.5f || Vector3.Distance(Realized[Realized.Count-1],ms.myhive.transform.position)>6.5f))
            {
                // Copying keeps the jitter and later endpoint edits off the caller's list. The
                // reversed copy is a separate object, so its line and endpoint are tracked apart.
                List<Vector3> ok = new List<Vector3>(Realized);
                for(int i = 1;i<ok.Count-1;i++)
                {
                    ok[i]+=(Vector3)(Random.insideUnitCircle)*0.15f;
                }
                InterestingPaths.Add(ok);
                MaybeAddLine(ok);
                List<Vector3> ok2 = new List<Vector3>(ok);
                ok2.Reverse();
                InterestingPaths.Add(ok2);
                MaybeAddLine(ok2);
                GetComponent<FeelingsScript>().SetFeeling("happy");
                // One flag per added path keeps PathHasBeenOk aligned with InterestingPaths.
                PathHasBeenOk.Add(false);
                PathHasBeenOk.Add(false);
            }
        }
    }
    /// <summary>
    /// Only paths whose last point is over 6 units from the hive get a line, so a forward and
    /// reversed pair may get zero, one or two lines.
    /// </summary>
    public void MaybeAddLine(List<Vector3> path)
    {
        if(Vector3.Distance(path[path.Count-1],ms.myhive.transform.position)>6)
        {
            GameObject k = new GameObject();
            LineRenderer line = k.AddComponent<LineRenderer>();
            pathstointerestings.Add(line);
            line.positionCount = path.Count;
            line.startWidth=0.1f;
            line.endWidth=0.1f;
            line.SetPositions(path.ToArray());
            pathstointerestings_lists.Add(path);
        }
        
    }
    /// <summary>
    /// Matches by reference, so only lines built from this exact list object are destroyed.
    /// </summary>
    public void MaybeRemoveLine(List<Vector3> path)
    {
        for(int i = 0;i<pathstointerestings_lists.Count;i++)
        {
            if(pathstointerestings_lists[i] == path)
            {
                Destroy(pathstointerestings[i].gameObject);
                pathstointerestings_lists.RemoveAt(i);
                pathstointerestings.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Setting dying makes FixedUpdate skip all behavior from then on.
    /// </summary>
    public void InformDeath()
    {
        ms.dying = true;
    }
    /// <summary>
    /// Moves the last vertex of the line drawn from this list to newlast; a path without a line is
    /// left as is.
    /// </summary>
    public void MaybeFixPath(List<Vector3> path, Vector3 newlast)
    {
        for(int i = 0;i<pathstointerestings_lists.Count;i++)
        {
            if(pathstointerestings_lists[i] == path)
            {
                //hack
                pathstointerestings[i].SetPosition(pathstointerestings[i].positionCount-1,newlast);
            }
        }
    }
}

/*
 * Helpers a bee uses to follow another bee's dance or end its own, store the walked path, draw or
 * clear a path line, weaken its hive on death and replace a path's end point. Each one fetches
 * sibling components, so MoveScript, FollowScript and LineRenderer must share this GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeeScript : MonoBehaviour
{

    public List<List<Vector3>> InterestingPaths;
    public List<bool> PathHasBeenOk;
    public int ipcount;
    public int pathidx;
    public int pathplace;
    public string state;
    public bool athive;


    public void FollowDance(MoveScript d)
    {
        // take over
        state = "followdance";
        GetComponent<FollowScript>().enabled = true;
        GetComponent<FollowScript>().followed = d.gameObject;
        d.state = MoveScript.State.Normal;
    }

    public void RoboStopDance(List<Vector3> Realized)
    {
        // we must remmeber that once we made a path
        state = "stopdance";
        GetComponent<MoveScript>().state = MoveScript.State.Normal;
        pathidx = 12;
        // The new list copies Realized, so later changes by the caller leave the stored path
        // alone; the false added next keeps PathHasBeenOk index-aligned with InterestingPaths, and
        // both lists must already exist.
        InterestingPaths.Add(new List<Vector3>(Realized));
        PathHasBeenOk.Add(false);
    }

    public void MaybeAddLine(List<Vector3> rr)
    {
        GetComponent<LineRenderer>().positionCount = rr.Count;
        GetComponent<LineRenderer>().SetPositions(rr.ToArray());
    }

    public void MaybeRemoveLine(List<Vector3> rr)
    {
        GetComponent<LineRenderer>().positionCount = 0;
    }

    public void InformDeath()
    {
        GameObject myhive = GetComponent<MoveScript>().myhive;
        if (myhive!=null)
            myhive.GetComponent<HiveScript>().confidence -=
            0.04f;
    }

    public void MaybeFixPath(List<Vector3> path, Vector3 newlast)
    {
        // A one-point path is left unchanged; otherwise [a,b,c] becomes [a,b,newlast].
        if (path.Count>1)
        {
            path.RemoveAt(path.Count - 1);
            path.Add(newlast);

        }
    }

}

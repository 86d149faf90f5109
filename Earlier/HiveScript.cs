/*
 * Tracks a hive's health and confidence: delivered pollen raises both, while Die detaches and
 * destroys its child bees, removes the hive five seconds later and lowers confidence of every
 * hive.
 */
using System.Collections.Generic;
using UnityEngine;

public class HiveScript : MonoBehaviour
{
    public float health = 9f;
    public float confidence = 2f;
    public Sprite deadsprite, healthysprite;

    public GameObject beefab;
    public void GetPollen(float amt)
    {
        // Health caps at 10 and overshooting adds 0.2 more confidence: health 9, amount 2, easy
        // (1.2) gives 11.4, clamped to 10, confidence +0.4.
        health += amt * Di.di.healthdecmul;
        confidence += 0.2f;
        if (health > 10)
        {
            confidence += 0.2f;
            health = 10;
        }

    }

    public void Die()
    {
        health = 0;
        GetComponent<SpriteRenderer>().sprite = deadsprite;
        foreach (Transform child in transform)
        {
            child.gameObject.GetComponent<MoveScript>().speed = 3f;
            child.gameObject.GetComponent<BeeScript>().InformDeath();
            if (child.gameObject.GetComponent<ParticleSystem>() != null) child.gameObject.GetComponent<ParticleSystem>().enableEmission = false;

        }
        // Children are gathered first, since unparenting while looping over transform would change
        // what is being enumerated.
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
            children.Add(child);
        foreach (Transform child in children)
        {
            GameObject chil = child.gameObject;
            chil.transform.parent = null;
            Destroy(chil, 5);
        }
        Invoke("ReallyDie", 5);
        Destroy(GetComponent<GenerateScript>());
        // This hive is still present, so it loses 0.2 as well.
        foreach(HiveScript h in FindObjectsOfType<HiveScript>())
            h.confidence -= 0.2f;
    }

    public void ReallyDie()
    {
        Destroy(gameObject);
    }
}

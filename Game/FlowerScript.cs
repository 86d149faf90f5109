using UnityEngine;

public class FlowerScript : MonoBehaviour
{
    public float pollencount;

    public Sprite sulki;

    // Start is called before the first frame update
    void Start()
    {
        // Pollen starts between 40 and 163.6 (integer 100–409 times 0.4).
        pollencount = Random.Range(100,410)*0.4f;
    }

    // Update is called once per frame
    void Update()
    {
        if(pollencount<=0 && pollencount>-10)
        {
            GetComponent<SpriteRenderer>().sprite = sulki;
            // Dropping below -10 makes the swap run only once.
            pollencount=-1000f;
        }
    }
}

using System.Linq;
using UnityEngine;

public class SetDifficulty : MonoBehaviour
{
    public string mydiff;
    public GameObject[] mybees;
    
    public void SetDiffi()
    {
        Di.SetDifficulty(mydiff);

        foreach(GameObject gomj in GameObject.FindGameObjectsWithTag("MenuBee"))
        {
            if(mybees.Contains(gomj))
            {
                gomj.GetComponent<MoveRandomly>().doit = true;
            }
            else
            {
                gomj.GetComponent<MoveRandomly>().doit = false;
            }
        }
    }
}

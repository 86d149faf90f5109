/*
 * A menu handler: it passes mydiff to Di.SetDifficulty, then sets MoveRandomly.doit so only the
 * MenuBee-tagged objects listed in mybees move and the others are held still.
 */
using System.Linq;
using UnityEngine;

public class SetDifficulty : MonoBehaviour
{
    public string mydiff;
    public GameObject[] mybees;
    
    public void SetDiffi()
    {
        Di.SetDifficulty(mydiff);

        foreach(GameObject menubee in GameObject.FindGameObjectsWithTag("MenuBee"))
        {
            if(mybees.Contains(menubee))
            {
                menubee.GetComponent<MoveRandomly>().doit = true;
            }
            else
            {
                menubee.GetComponent<MoveRandomly>().doit = false;
            }
        }
    }
}

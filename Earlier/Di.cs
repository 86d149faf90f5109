/*
 * Difficulty tuning values kept in one static instance, Di.di, which SetDifficulty replaces;
 * HiveScript reads Di.di directly, so it must be set before use.
 */
using UnityEngine;
public class Di
{
    public float dancehitmaxoffset=1;
    public static Di di;
    public string difficulty = "easy";
    public float generatordistmulti = 2;
    public float maxdiv=2;
    public float pollenmul=2.2f;
    public float healthdecmul=1.2f;
    public float maxmulti=1.5f;
    public static void SetDifficulty(string diff)
    {
        di = new Di();
        di.difficulty = diff;
        // "easy" keeps the field defaults; any name other than "easy" or "medium", including a
        // misspelling, gets the third set.
        if (!string.Equals(diff, "easy"))
        {
            if (string.Equals(diff, "medium"))
            {
                di.generatordistmulti = 2f;
                di.pollenmul = 1.5f;
                di.dancehitmaxoffset = 0.8f;
                di.maxmulti = 1.35f;
                di.healthdecmul = 1.1f;
            }
            else
            {
                di.generatordistmulti = 1.25f;
                di.pollenmul = 1.15f;
                di.dancehitmaxoffset = 0.6f;
                di.maxmulti = 1.25f;
                di.healthdecmul = 1.1f;
            }
        }
    }
}

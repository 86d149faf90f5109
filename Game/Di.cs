/*
 * Holds global tuning values in one static instance, which the static constructor sets to easy.
 * SetDifficulty stores the name and reapplies. Defaults are written first, then easy or hard
 * overwrite some of them, so any other name keeps the defaults.
 */
using UnityEngine;

public class Di
{
    public static Di di = new Di();
    public float dancehitmaxoffset;

    public float generatordistmulti;

    public float maxdiv;

    public float healthdecmul;

    public float maxmulti;

    public string difficulty;

    public float pollenmul;
    

    static Di()
    {
        SetDifficulty("easy");
    }

    private static void ApplyDifficulty()
    {
        di.dancehitmaxoffset = 50;
        di.generatordistmulti = 1.6f;
        di.maxdiv = 0.15f;
        di.healthdecmul = 0.95f;
        di.pollenmul = 4f;
        di.maxmulti = 1.75f;
        if(di.difficulty == "easy")
        {
            di.dancehitmaxoffset = 120f;
            di.generatordistmulti = 0.95f;
            di.maxdiv = 0.25f;
            di.pollenmul = 5f;
            di.maxmulti = 1f;
        }
        if(di.difficulty == "hard")
        {
            di.dancehitmaxoffset = 30f;
            di.generatordistmulti = 2.6f;
            di.maxdiv = 0.1f;
            di.pollenmul = 0.9f;
            di.healthdecmul = 1.05f;
            // This later assignment wins, so hard ends with pollenmul 3.
            di.pollenmul = 3f;
            di.maxmulti = 2.5f;
        }
    }

    public static void SetDifficulty(string diff)
    {
        di.difficulty = diff;
        ApplyDifficulty();
    }
}

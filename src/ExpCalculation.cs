/*
 * Turns a level number into the experience total that level needs, read from a fixed table and
 * grown linearly past its end.
 */
using System;
using UnityEngine;

[Serializable]
public class ExpCalculation
{
    private float[] _milestones = new float[]
    {
        8000, 20500, 43000, 78750, 133000, 195300, 267600, 371400, 511950, 675250, 866800, 1127900, 1460250, 1849850, 2302200, 2876300, 3577400, 4395050, 5331200, 6478400, 7841900, 9407700, 11181300, 13169500, 15374000
    };


    public float CalculateMilestone(int lvl)
    {
        if (lvl < 1)
            return 0;

        int index = lvl - 1;

        if (index >= _milestones.Length)
        {
            // Level 26 gives index 25, so 15374000 × (25 − 23) = 30748000.
            return _milestones[_milestones.Length - 1] * (index - (_milestones.Length - 2));
        }
        else
        {
            return _milestones[index];
        }
    }
}

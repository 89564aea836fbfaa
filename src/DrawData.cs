/*
 * Precomputes 720 unit directions around a circle once, through a lazily created singleton.
 * GetDrawVector maps vertex i of an n-sided polygon to the table entry at the same fraction of a
 * turn.
 */
using UnityEngine;

public class DrawData
{
    static DrawData minstance = null;

    Vector3[] Vectors;

    public int MaxSideCount = 720;

    DrawData()
    {
        DataInit();
    }

    public static DrawData instance
    {
        get
        {
            if (minstance == null)
            {
                minstance = new DrawData();
            }
            return minstance;
        }
    }

    /// <summary>
    /// Replaces the singleton, rebuilding the table.
    /// </summary>
    public static DrawData New()
    {
        minstance = new DrawData();
        return instance;
    }

    void DataInit()
    {
        Vectors = new Vector3[MaxSideCount];
        float constRad = Mathf.PI*2 / MaxSideCount;
        float tempRad = 0;
        for (int i = 0; i < MaxSideCount; i++)
        {
            tempRad = constRad * i;
            // Sine gives x and cosine gives y, so index 0 points up at (0,1) and the angles run
            // clockwise toward +x.
            Vectors[i] = new Vector3(Mathf.Sin(tempRad), Mathf.Cos(tempRad), 0);
        }
    }

    public static Vector3 GetDrawVector(int curside, int maxside)
    {
        // The index truncates, e.g. vertex 3 of 6 gives 360, which is (0,-1).
        return instance.Vectors[(int)(1.0f*curside/maxside*instance.MaxSideCount)];
    }
}

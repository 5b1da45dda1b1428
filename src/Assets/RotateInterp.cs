/*
 * Swings this object back and forth between the from and to rotations, swapping the two and
 * restarting once it matches to.
 */
using UnityEngine;

public class RotateInterp : MonoBehaviour
{
    public Transform from;
    public Transform to;

    public float rotSpeed = .25f;
    public float cnt;

    public float cntinc;

    private float timeCount = 0.0f;

    void Update()
    {
        if (transform.rotation == to.rotation)
        {

            Transform a = from;
            from = to;
            to = a;
            timeCount = 0.0f;
            cnt = 0f;

        }

        transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, timeCount * rotSpeed);
        // timeCount grows by deltaTime plus cnt and is then scaled by cntinc. Slerp clamps t at 1.
        timeCount = timeCount + Time.deltaTime + cnt;
        timeCount *= cntinc;

    }
}

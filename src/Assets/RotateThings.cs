/*
 * Rotates by v3 * speed each frame, can counter-rotate the first child, and aims that child at
 * target when one is set.
 */
using UnityEngine;

public class RotateThings : MonoBehaviour
{

    public float speed = 3f;
    public Vector3 v3 = Vector3.forward;

    public bool stabilize;

    public Transform target;

    void Update()
    {
        transform.Rotate(v3 * speed);
        if (stabilize && transform.GetChild(0) != null)
        {
            transform.GetChild(0).Rotate(v3 * -speed);
        }

        if(target != null){

            transform.GetChild(0).LookAt(target);

        }
    }

}

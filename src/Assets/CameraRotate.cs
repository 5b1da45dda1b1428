/*
 * Spins this object by v3 * speed each frame and can counter-rotate its first child to keep it
 * level. It aims that child at t2 while disoriented or special mode is on, and at t1 otherwise.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour
{

    public float speed = 3f;
    public Vector3 v3 = Vector3.forward;

    public bool stabilize;

    public Transform target;
    public Transform t1;
    public Transform t2;

    public Manager game;


    void Update()
    {
        transform.Rotate(v3 * speed);
        // Counter-rotating by the same amount cancels the parent's spin for the child.
        if (transform.GetChild(0) != null && stabilize)
        {
            transform.GetChild(0).Rotate(v3 * -speed);
        }

        if (game.getStatus("disoriented") || game.superGame.special)
        {
            target = t2;
        }
        else
        {
            target = t1;
        }

        transform.GetChild(0).LookAt(target);
    }

}

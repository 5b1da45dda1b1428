/*
 * Moves a shield around target like the in-game shield, but without a Manager. The pivot follows
 * the target and turns toward the cursor at the speed set in Start, and the mouse buttons choose
 * the radius with no status effects.
 */
using UnityEngine;

public class ShieldNoGame : MonoBehaviour
{
    public Transform target;
    public float bigRadius = 4.5f;
    public float midRadius = 3f;
    public float smallRadius = 1.5f;
    public float lerpSpeed = 10f;

    public float slowSpeed = 1.5f;
    public float fastSpeed = 100f;
    public float normalSpeed = 3f;

    public float speed = 3f;


    private Transform pivot;

    void Start()
    {
        pivot = new GameObject().transform;
        transform.parent = pivot;
        speed = normalSpeed;
    }

    void Update()
    {
        // The target is converted to pixel coordinates so it can be subtracted from the mouse
        // position. Atan2 then uses only the x and y of the difference.
        Vector3 diff = Camera.main.WorldToScreenPoint(target.position);
        diff = Input.mousePosition - diff;

        float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

        pivot.position = target.position;
        // Turn speed stays at normalSpeed, 3 by default, giving t of about 0.05 per frame at 60
        // fps.
        pivot.rotation = Quaternion.Slerp(transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), Time.deltaTime * speed);

        // Lerp by deltaTime * lerpSpeed closes about a sixth of the gap to the chosen radius per
        // frame at 60 fps. Left wins over right.
        if (Input.GetMouseButton(0))
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(smallRadius, 0f, 0f), Time.deltaTime * lerpSpeed);
        }
        else if (Input.GetMouseButton(1))
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(bigRadius, 0f, 0f), Time.deltaTime * lerpSpeed);
        }
        else
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(midRadius, 0f, 0f), Time.deltaTime * lerpSpeed);
        }

    }
}

/*
 * Cycles the material through the fully saturated hue wheel, adding hInc to h each frame and
 * wrapping h to 0 once it passes 1.
 */
using UnityEngine;

public class CycleRGB : MonoBehaviour
{

    public float hInc = 0.01f;
    public float h;

    Renderer rendr;

    void Start()
    {
        rendr = GetComponent<Renderer>();
    }

    void Update()
    {
        h += hInc;
        if (h <= 1)
        {
            rendr.material.color = Color.HSVToRGB(h, 1f, 1f);
        }
        else
        {
            h = 0f;
            rendr.material.color = Color.HSVToRGB(h, 1f, 1f);
        }
    }
}

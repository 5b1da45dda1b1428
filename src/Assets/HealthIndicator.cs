/*
 * Shows one orbiter per hit point and can play a burst where a point was lost.
 */
using UnityEngine;

public class HealthIndicator : MonoBehaviour
{
    public GameObject[] orbiters;

    public GameObject burst;

    public void UpdateActiveOrbiters(int hp, int max, bool shouldBurst)
    {
        // The burst spawns at orbiters[hp], the slot just emptied. For example, when hp drops from
        // 3 to 2 it appears at orbiters[2], and it is removed after one second.
        if (shouldBurst)
        {
            GameObject go = Instantiate(burst);
            go.transform.position = orbiters[hp].transform.position;
            Destroy(go, 1f);
        }

        // orbiters needs at least max entries.
        for (int i = 0; i < max; i++)
        {
            if (i < hp)
            {
                orbiters[i].SetActive(true);
            }
            else
            {
                orbiters[i].SetActive(false);
            }
        }
    }

}

/*
 * Shows only as many toEnable entries as SuperManager.unlocked allows. For example, with unlocked
 * = 2, entries 0 and 1 are active and the rest are hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonEnabler : MonoBehaviour
{

    SuperManager superGame;
    public GameObject[] toEnable;
    public string unlockString;

    void Start()
    {

        superGame = GameObject.Find("SuperManager").GetComponent<SuperManager>();

        for (int i = 0; i < toEnable.Length; i++)
        {
            if (i >= superGame.unlocked)
            {
                toEnable[i].SetActive(false);
            }
            else
            {
                toEnable[i].SetActive(true);
            }
        }

    }

}

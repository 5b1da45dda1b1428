/*
 * Runs two independent spawn loops, one for damaging projectiles and one for status projectiles.
 * Each loop is a coroutine that restarts itself after every spawn. Each pass may widen the pool of
 * prefab types, picks a type at random, waits a delay taken from that prefab's spawn times scaled
 * by difficulty, and places the projectile on a random screen edge. Spawn counts live on the
 * Manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{

    Manager game;

    public GameObject[] ogreHurt;
    public GameObject[] ogreStatus;

    public int hurtLen = 1;
    public int statusLen = 1;

    void Start()
    {
        game = GameObject.FindWithTag("Manager").GetComponent<Manager>();

        StartCoroutine("spawnHurt");
        StartCoroutine("spawnStatus");
    }

    IEnumerator spawnHurt()
    {
        // A length below 1 stops the loop for good, because the restart call is inside this block.
        if (hurtLen >= 1)
        {
            // With hurtLen starting at 1, the second type joins on the fourth spawn (count 3) and
            // the third on the seventh (count 6). The > 0 test keeps the first spawn from widening
            // the pool.
            if (game.numHurtSpawned % 3 == 0 && hurtLen < ogreHurt.Length && game.numHurtSpawned > 0)
            {
                hurtLen++;
            }

            game.numHurtSpawned++;

            // The integer Random.Range excludes its upper bound, so type is 0 to hurtLen-1.
            int type = Random.Range(0, hurtLen);

            // The delay is rolled from the chosen prefab's min and max. For example, 1–2 s scaled
            // by 0.5 on hard gives 0.5–1 s.
            yield return new WaitForSeconds(Random.Range(ogreHurt[type].GetComponent<BasicProjectile>().spawnTimeMin, ogreHurt[type].GetComponent<BasicProjectile>().spawnTimeMax)* game.superGame.spawnTimeMultiplier);

            GameObject projectile = Instantiate(ogreHurt[type]);

            BasicProjectile bp = projectile.GetComponent<BasicProjectile>();

            int fromSides = Random.Range(0, 2);

            // Unless the prefab is side-only, half the time it appears on the top or bottom edge
            // at y = ±9.5 with random x. Otherwise it appears on the left or right edge at x =
            // ±16.5 with random y.
            if (!bp.onlyFromSides && fromSides == 0)
            {

                float yVal = (Random.Range(0, 2) == 0 ? -1 : 1) * 9.5f;
                float xVal = Random.Range(-16.5f, 16.5f);
                projectile.transform.position = new Vector3(xVal, yVal, 0f);

            }
            else
            {

                float xVal = (Random.Range(0, 2) == 0 ? -1 : 1) * 16.5f;
                float yVal = Random.Range(-9.5f, 9.5f);
                projectile.transform.position = new Vector3(xVal, yVal, 0f);

            }

            StartCoroutine("spawnHurt");
        }
    }

    IEnumerator spawnStatus()
    {
        if (statusLen >= 1)
        {
            // Uses the same widening rule, delay and placement as the hurt loop, with the status
            // count and prefabs.
            if (game.numStatusSpawned % 3 == 0 && statusLen < ogreStatus.Length && game.numStatusSpawned > 0)
            {
                statusLen++;
            }

            game.numStatusSpawned++;

            int type = Random.Range(0, statusLen);

            yield return new WaitForSeconds(Random.Range(ogreStatus[type].GetComponent<BasicProjectile>().spawnTimeMin, ogreStatus[type].GetComponent<BasicProjectile>().spawnTimeMax)* game.superGame.spawnTimeMultiplier);

            GameObject projectile = Instantiate(ogreStatus[type]);

            BasicProjectile bp = projectile.GetComponent<BasicProjectile>();


            int fromSides = Random.Range(0, 2);

            if (!bp.onlyFromSides && fromSides == 0)
            {

                float yVal = (Random.Range(0, 2) == 0 ? -1 : 1) * 9.5f;
                float xVal = Random.Range(-16.5f, 16.5f);
                projectile.transform.position = new Vector3(xVal, yVal, 0f);

            }
            else
            {

                float xVal = (Random.Range(0, 2) == 0 ? -1 : 1) * 16.5f;
                float yVal = Random.Range(-9.5f, 9.5f);
                projectile.transform.position = new Vector3(xVal, yVal, 0f);

            }

            StartCoroutine("spawnStatus");
        }
    }

}

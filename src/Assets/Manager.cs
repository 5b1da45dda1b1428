/*
 * Holds per-round state: hit points, score, and four named timed statuses that projectiles turn on
 * and other scripts poll. Start links to the persistent SuperManager and the score label, marks
 * the game as running, applies the heart look and starts passive scoring. When hp reaches zero or
 * below, the score goes to SuperManager and the end screen loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Manager : MonoBehaviour
{
    public Dictionary<string, bool> statuses;

    public int hp = 3;
    public int maxHP = 5;

    public int score;

    public float scoreSpeed = 1f;
    public float scoreSpeedMin = 0.25f;

    public int numHurtSpawned;
    public int numStatusSpawned;

    Text scoreText;
    public SuperManager superGame;

    public HealthIndicator HI;

    void Start()
    {
        superGame = GameObject.Find("SuperManager").GetComponent<SuperManager>();
        scoreText = GameObject.Find("ScoreText").GetComponent<Text>();
        superGame.inGame = true;
        statuses = new Dictionary<string, bool>();
        statuses.Add("frozen", false);
        statuses.Add("slow", false);
        statuses.Add("fast", false);
        statuses.Add("disoriented", false);

        HI.UpdateActiveOrbiters(hp, maxHP, false);

        superGame.CheckHunzvi();

        StartCoroutine("PassiveScore");
    }

    public bool getStatus(string s)
    {
        // Only the four keys added in Start exist; any other name throws KeyNotFoundException.
        return statuses[s];
    }

    public void changeHP(int damage)
    {

        // Mathf.Min caps healing at maxHP; damage has no lower bound here.
        hp = Mathf.Min(hp - damage, maxHP);
        HI.UpdateActiveOrbiters(hp, maxHP, (damage > 0));
        if (hp <= 0)
        {
            superGame.UpdateScore(score);
            superGame.inGame = false;
            SceneManager.LoadScene("EndScreen");
        }
    }

    void Update()
    {
        scoreText.text = "Score : " + score;
    }

    public void setStatus(string s, float duration)
    {
        StartCoroutine(setStatusCoroutine(s, duration));
    }

    private IEnumerator setStatusCoroutine(string s, float duration)
    {
        // Overlapping calls for one status each run their own timer, so the first timer to finish
        // clears the flag.
        statuses[s] = true;
        yield return new WaitForSeconds(duration);
        statuses[s] = false;
    }

    IEnumerator PassiveScore()
    {
        // The wait is scoreMulti * scoreSpeed. On easy, that gives 1, 0.95, 0.9 and so on, down to
        // 0.25 seconds per point.
        yield return new WaitForSeconds(superGame.scoreMulti * scoreSpeed);
        scoreSpeed = Mathf.Max(scoreSpeed - 0.05f, scoreSpeedMin);
        score++;
        StartCoroutine("PassiveScore");
    }

}

/*
 * Keeps state that outlives single scenes: difficulty multipliers read by the spawner, projectiles
 * and score timer, the heart look choice, high and last score, and unlock progress. Start keeps
 * the object across scene loads and uses a static flag to keep only the first instance, destroying
 * later copies, then resets to easy. UpdateScore runs at game over and may raise unlocked by one.
 * UpdateScoreText later shows the resulting message and clears it.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class SuperManager : MonoBehaviour
{

    public bool inGame;
    public bool hunzvi;
    public int highScore;
    public int lastScore;

    AudioSource audioSource;

    public int difficulty = 1;
    public int unlocked = 1;

    static bool exists;

    public bool newUnlock;
    public string unlockString = "";

    public float spawnTimeMultiplier = 1f;
    public float projSpeedMultiplier = 1f;
    public float scoreMulti = 1f;

    public bool special;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        DontDestroyOnLoad(this);
        // exists is static, so it stays true across scene loads and every later copy sees it
        // already set.
        if (!exists)
        {
            exists = true;
        }
        else
        {
            Destroy(gameObject);
        }

        SetEasy();

    }

    /// <summary>
    /// Expects an object named Heart whose first child is the hunzvi look and second child the
    /// default look; only one is left active.
    /// </summary>
    public void CheckHunzvi(){
        GameObject heart = GameObject.Find("Heart");
        if(hunzvi){
            heart.transform.GetChild(0).gameObject.SetActive(true);
            heart.transform.GetChild(1).gameObject.SetActive(false);
        } else{
            heart.transform.GetChild(0).gameObject.SetActive(false);
            heart.transform.GetChild(1).gameObject.SetActive(true);
        }

    }

    public void UpdateScore(int score)
    {
        lastScore = score;
        highScore = Mathf.Max(lastScore, highScore);
        // Unlocks advance one step per run, and only on the newest unlocked difficulty. For
        // example, with unlocked = 2, a standard run of 500 or more sets it to 3, while the same
        // score on easy unlocks nothing.
        if (difficulty == 1 && lastScore >= 250 && unlocked == 1)
        {
            unlocked = 2;
            newUnlock = true;
            unlockString = "Standard Difficulty Unlocked!";
        }
        else if (difficulty == 2 && lastScore >= 500 && unlocked == 2)
        {
            unlocked = 3;
            newUnlock = true;
            unlockString = "Hard Difficulty Unlocked!";
        }
        else if (difficulty == 3 && lastScore >= 1000 && unlocked == 3)
        {
            unlocked = 4;
            newUnlock = true;
            unlockString = "Turbo Difficulty Unlocked!";
        }
        else if(difficulty == 4 && lastScore >= 1000 && unlocked == 4){
            unlocked = 5;
            newUnlock = true;
            unlockString = "Hunzvi Mode Unlocked!";
        }
        else
        {
            newUnlock = false;
            // The hint subtracts the last score from the next threshold. For example, unlocked 1
            // with 180 points gives 70 more.
            if (unlocked == 1)
            {
                unlockString = "score " + (250 - lastScore) + " more points for next unlock";
            }
            else if (unlocked == 2)
            {
                unlockString = "score " + (500 - lastScore) + " more points for next unlock";
            }
            else if (unlocked == 3 || unlocked == 4)
            {
                unlockString = "score " + (1000 - lastScore) + " more points for next unlock";
            }
            else
            {
                unlockString = "";
            }
        }
    }  

    public void UpdateScoreText()
    {

        Text hs = GameObject.Find("HighScoreText").GetComponent<Text>();
        Text ys = GameObject.Find("YourScoreText").GetComponent<Text>();
        Text us = GameObject.Find("UnlockText").GetComponent<Text>();

        hs.text = "High Score : " + highScore;
        ys.text = "Your Score : " + lastScore;
        us.text = unlockString;
        // Clearing these after display means a message appears on only one score screen.
        unlockString = "";
        newUnlock = false;

    }

    /// <summary>
    /// Each preset sets all five fields together. Lower spawnTimeMultiplier and scoreMulti shorten
    /// spawn delays and score ticks.
    /// </summary>
    public void SetEasy()
    {

        difficulty = 1;
        spawnTimeMultiplier = 1f;
        projSpeedMultiplier = 1f;
        scoreMulti = 1f;
        special = false;

    }

    public void SetStandard()
    {

        difficulty = 2;
        spawnTimeMultiplier = .75f;
        projSpeedMultiplier = 1.25f;
        scoreMulti = .75f;
        special = false;

    }

    public void SetHard()
    {

        difficulty = 3;
        spawnTimeMultiplier = .5f;
        projSpeedMultiplier = 1.1f;
        scoreMulti = .5f;
        special = false;

    }

    public void SetSpecial()
    {

        difficulty = 4;
        spawnTimeMultiplier = .6f;
        projSpeedMultiplier = 1f;
        scoreMulti = .35f;
        special = true;

    }

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can be
    /// chosen.
    /// </summary>
    public void PlaySound(AudioClip[] c)
    {
        audioSource.PlayOneShot(c[Random.Range(0, c.Length)]);
    }

}

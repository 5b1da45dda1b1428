/*
 * Drives the game end to end through Player's commands and the engine's frame loop, checking both
 * object state and the console lines the game prints. The static constructor redirects Console
 * into one StringWriter and calls Player.Start once, so every test shares one world: one
 * SuperManager and whatever scene the last test left. Parallel runs are off for that reason. Each
 * test first resets what it depends on, mostly through Menu or Round.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static Spawner spawner;
    static StringWriter output = new StringWriter();

    static GameTests()
    {
        Console.SetOut(output);
        Player.Start();
    }

    /// <summary>
    /// Looked up by name on each use; if no active object has that name, Find returns null and
    /// GetComponent throws NullReferenceException.
    /// </summary>
    static SuperManager Super => Find<SuperManager>("SuperManager");

    static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static string Output(Action action)
    {
        // Clearing first keeps earlier output out of the result; the expected strings use "\n",
        // which matches Console.WriteLine only where Environment.NewLine is "\n".
        output.GetStringBuilder().Clear();
        action();
        return output.ToString();
    }

    static string Play(params string[] lines)
    {
        return Output(() => Array.ForEach(lines, Player.Command));
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Player.Step();
    }

    static void Menu(int unlocked)
    {
        Super.unlocked = unlocked;
        Load("MainMenu");
    }

    static Manager Round(Action difficulty = null, bool spawning = false)
    {
        (difficulty ?? Super.SetEasy)();
        // Three words release both buttons, so no press held over from an earlier test carries
        // into the round.
        Play("mouse 1000 360");
        SceneManager.LoadScene("Game");
        // This frame ends by building the Game scene, and scripts start only on the next frame.
        // Frame gathers only active objects, so deactivating the spawner before Step keeps it from
        // ever running Start or Update unless spawning is true.
        Engine.Frame();
        spawner = Find<Spawner>("Spawner");
        spawner.gameObject.SetActive(spawning);
        Player.Step();
        return Find<Manager>("Manager");
    }

    static GameObject Fire(string kind, float x, float y)
    {
        // Copies the template named kind from either array; First throws if none matches, and the
        // live copy is named kind plus "(Clone)".
        GameObject o = UnityEngine.Object.Instantiate(spawner.ogreHurt.Concat(spawner.ogreStatus).First(p => p.name == kind));
        o.transform.position = new Vector3(x, y, 0f);
        return o;
    }

    static void Hit(Manager game, string kind, float x, int score)
    {
        GameObject o = Fire(kind, x, 0f);
        // Runs up to 600 frames, ten seconds of game time, until the copy leaves the scene; the
        // score is pinned each frame so time-based scoring does not blur the hit's effect.
        for (int i = 0; i < 600 && SceneManager.objects.Contains(o); i++)
        {
            game.score = score;
            Engine.Frame();
        }
        Assert.DoesNotContain(o, SceneManager.objects);
    }

    static void Near(float x, float y, float z, Vector3 v)
    {
        Assert.Equal(x, v.x, 0.05f);
        Assert.Equal(y, v.y, 0.05f);
        Assert.Equal(z, v.z, 0.05f);
    }

    [Fact]
    public void OneSuperManagerIsKeptThroughScenes()
    {
        SuperManager super = Super;
        Menu(1);
        Play("click Play");
        Load("EndScreen");
        Play("click Menu");
        Assert.Same(super, Super);
        Assert.Single(SceneManager.objects, o => o.name == "SuperManager");
    }

    [Theory]
    [InlineData("Easy", 1, 1f, 1f, 1f, false)]
    [InlineData("Standard", 2, 0.75f, 1.25f, 0.75f, false)]
    [InlineData("Hard", 3, 0.5f, 1.1f, 0.5f, false)]
    [InlineData("Turbo", 4, 0.6f, 1f, 0.35f, true)]
    public void DifficultyButtonSetsItsMultipliers(string button, int difficulty, float spawn, float speed, float score, bool special)
    {
        Menu(5);
        Super.difficulty = 0;
        // Zeroing the fields and flipping special means each asserted value must have been written
        // by the click itself.
        Super.spawnTimeMultiplier = Super.projSpeedMultiplier = Super.scoreMulti = 0f;
        Super.special = !special;
        Assert.Equal("sound click\n", Play("click " + button));
        Assert.Equal((difficulty, spawn, speed, score, special), (Super.difficulty, Super.spawnTimeMultiplier, Super.projSpeedMultiplier, Super.scoreMulti, Super.special));
    }

    [Fact]
    public void OnlyUnlockedChoicesAreShown()
    {
        Menu(2);
        Assert.Equal("no button Hard\nno button Hunzvi\nsound click\n", Play("click Hard", "click Hunzvi", "click Standard"));
        Assert.Equal(2, Super.difficulty);
    }

    [Fact]
    public void HunzviModeShowsTheHunzviHeart()
    {
        Menu(5);
        Super.hunzvi = false;
        Play("click Hunzvi", "click Play");
        Super.hunzvi = false;
        Transform heart = GameObject.Find("Heart").transform;
        Assert.True(heart.GetChild(0).gameObject.activeSelf);
        Assert.False(heart.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void FullscreenFlipsTheScreen()
    {
        Menu(1);
        bool full = Screen.fullScreen;
        Assert.Equal("sound click\nfullscreen " + !full + "\n", Play("click Fullscreen"));
        Assert.Equal(!full, Screen.fullScreen);
    }

    [Fact]
    public void ButtonsGoBetweenScenes()
    {
        Menu(1);
        Assert.Equal("sound click\nscene Game\n", Play("click Play"));
        Load("EndScreen");
        Assert.Equal("sound click\nscene Game\n", Play("click Retry"));
        Load("EndScreen");
        Assert.Equal("sound click\nscene MainMenu\n", Play("click Menu"));
    }

    [Fact]
    public void EndScreenShowsTheScores()
    {
        Super.SetEasy();
        Super.unlocked = 1;
        Super.highScore = 500;
        Super.UpdateScore(120);
        Load("EndScreen");
        Assert.Equal("High Score : 500", Find<Text>("HighScoreText").text);
        Assert.Equal("Your Score : 120", Find<Text>("YourScoreText").text);
        // With Easy and one unlock the next threshold is 250, per the unlock test's data, so 250 -
        // 120 leaves 130.
        Assert.Equal("score 130 more points for next unlock", Find<Text>("UnlockText").text);
    }

    [Fact]
    public void MenuDecorationsMove()
    {
        Menu(1);
        Color colour = Find<Renderer>("Colour").material.color;
        Play("mouse 640 700", "wait 0.5");
        Assert.True(GameObject.Find("Ring").transform.forward.x > 0.9f);
        Assert.NotEqual(colour, Find<Renderer>("Colour").material.color);
        Play("wait 3.5");
        Near(0f, 3f, 0f, GameObject.Find("Menu Shield").transform.position);
        Near(1f, 0f, 0f, GameObject.Find("Swing").transform.forward);
        Play("wait 4");
        Near(0f, 0f, 1f, GameObject.Find("Swing").transform.forward);
    }

    [Fact]
    public void ShieldFollowsThePointer()
    {
        Round();
        Transform shield = GameObject.Find("Shield").transform;
        Play("mouse 640 700", "wait 2");
        // With no button held, the shield stays three units above the heart; holding left pulls it
        // in to 1.5 and holding right pushes it out to 4.5.
        Near(0f, 3f, 0f, shield.position);
        Play("mouse 640 700 left", "wait 1");
        Near(0f, 1.5f, 0f, shield.position);
        Play("mouse 640 700 right", "wait 1");
        Near(0f, 4.5f, 0f, shield.position);
    }

    [Fact]
    public void StatusesChangeTheShield()
    {
        Manager game = Round();
        Transform shield = GameObject.Find("Shield").transform;
        game.setStatus("slow", 3f);
        Play("mouse 640 700");
        Engine.Frame();
        // Atan2 gives the shield's angle round the heart in degrees; one frame under slow leaves
        // it at 2.25°, while one frame under fast reaches 90°.
        Assert.Equal(2.25f, Mathf.Atan2(shield.position.y, shield.position.x) * Mathf.Rad2Deg, 0.01f);
        game.setStatus("fast", 3f);
        Engine.Frame();
        Near(0f, 3f, 0f, shield.position);
        game.setStatus("frozen", 3f);
        Play("mouse 640 700 left", "wait 1");
        Near(0f, 3f, 0f, shield.position);
    }

    [Fact]
    public void ProjectilesComeInFromTheEdges()
    {
        Round(Super.SetHard, true);
        HashSet<GameObject> seen = new HashSet<GameObject>();
        // 450 frames are 7.5 seconds on Hard. Each new copy is checked where it spawned, then
        // destroyed at once so it cannot hit anything.
        for (int i = 0; i < 450; i++)
        {
            Engine.Frame();
            foreach (GameObject o in SceneManager.objects.Where(o => o.name.EndsWith("(Clone)") && seen.Add(o)).ToList())
            {
                Vector3 p = o.transform.position;
                // Exact comparison works because spawn points lie exactly on x = ±16.5 or y =
                // ±9.5, and side-only projectiles never use the top or bottom.
                Assert.True(Math.Abs(p.x) == 16.5f || (Math.Abs(p.y) == 9.5f && !o.GetComponent<BasicProjectile>().onlyFromSides));
                UnityEngine.Object.Destroy(o);
            }
        }
        Assert.InRange(seen.Count(o => o.GetComponent<BasicProjectile>().damage > 0), 7, 15);
        Assert.True(spawner.hurtLen > 1 && spawner.statusLen > 1);
    }

    [Fact]
    public void ProjectileFliesAtTheHeartAtTheDifficultysSpeed()
    {
        Round(Super.SetStandard);
        GameObject o = Fire("Hurt", 8f, 6f);
        Engine.Frame();
        // The expected value is 250 × 1.25 / 50 = 6.25 units per second along (-0.8, -0.6), the
        // unit direction from (8, 6) to the heart at the origin.
        Near(-5f, -3.75f, 0f, o.GetComponent<Rigidbody>().velocity);
    }

    /// <summary>
    /// From x = -8 the projectile reaches the heart and from x = 8 it meets the shield. A Hurt on
    /// the heart costs a life and takes the score from 5 to 0; on the shield it keeps three lives
    /// and adds 10. A Disoriented one on the shield sets no status.
    /// </summary>
    [Theory]
    [InlineData("Hurt", -8f, 5, 2, 0, null)]
    [InlineData("Frozen", -8f, 50, 3, 40, "frozen")]
    [InlineData("Fast", -8f, 50, 3, 65, "fast")]
    [InlineData("Disoriented", -8f, 50, 3, 50, "disoriented")]
    [InlineData("Heal", -8f, 50, 4, 65, null)]
    [InlineData("Hurt", 8f, 50, 3, 60, null)]
    [InlineData("Disoriented", 8f, 50, 3, 50, null)]
    public void ProjectileHitsTheHeartOrTheShield(string kind, float x, int score, int hp, int scoreAfter, string status)
    {
        Manager game = Round();
        Assert.Equal("sound hit\n", Output(() => Hit(game, kind, x, score)));
        Assert.Equal((hp, scoreAfter, status), (game.hp, game.score, game.statuses.FirstOrDefault(s => s.Value).Key));
    }

    [Fact]
    public void ScoreRisesAndStatusesEnd()
    {
        Manager game = Round();
        game.setStatus("frozen", 3f);
        Play("wait 2.9");
        Assert.True(game.getStatus("frozen"));
        Play("wait 0.2");
        Assert.False(game.getStatus("frozen"));
        Play("wait 7");
        Assert.Equal((16, 0.25f), (game.score, game.scoreSpeed));
        Assert.Equal("Score : 16", Find<Text>("ScoreText").text);
    }

    [Fact]
    public void HealthShowsTheLives()
    {
        Manager game = Round();
        GameObject[] orbiters = Find<HealthIndicator>("Health").orbiters;
        // Three of the five orbiters show at the starting three lives; each life lost or healed
        // hides or shows one.
        Assert.Equal(3, orbiters.Count(o => o.activeSelf));
        Hit(game, "Hurt", -8f, 0);
        Assert.Equal(2, orbiters.Count(o => o.activeSelf));
        // The burst copy appears where the orbiter just hidden sat and is gone within 1.1 seconds.
        Assert.Equal(orbiters[2].transform.position, GameObject.Find("Burst(Clone)").transform.position);
        Play("wait 1.1");
        Assert.Null(GameObject.Find("Burst(Clone)"));
        Hit(game, "Heal", -8f, 0);
        Assert.Equal(3, orbiters.Count(o => o.activeSelf));
    }

    [Fact]
    public void GameOverKeepsTheScoreAndUnlocks()
    {
        Manager game = Round();
        Super.unlocked = 1;
        game.hp = 1;
        Assert.EndsWith("scene EndScreen\n", Output(() => Hit(game, "Hurt", -8f, 300)));
        // A heart hit takes 10 off 300, leaving 290, which passes Easy's 250 threshold and unlocks
        // Standard.
        Assert.Equal((290, 2, "Standard Difficulty Unlocked!"), (Super.lastScore, Super.unlocked, Super.unlockString));
    }

    /// <summary>
    /// Thresholds by difficulty are 250, 500, 1000 and 1000; one point short keeps the count and
    /// reports the gap, and with all five unlocked the message is empty.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 250, 2, "Standard Difficulty Unlocked!")]
    [InlineData(2, 2, 500, 3, "Hard Difficulty Unlocked!")]
    [InlineData(3, 3, 1000, 4, "Turbo Difficulty Unlocked!")]
    [InlineData(4, 4, 1000, 5, "Hunzvi Mode Unlocked!")]
    [InlineData(1, 1, 249, 1, "score 1 more points for next unlock")]
    [InlineData(2, 2, 499, 2, "score 1 more points for next unlock")]
    [InlineData(4, 4, 999, 4, "score 1 more points for next unlock")]
    [InlineData(1, 5, 1000, 5, "")]
    public void ScoreUnlocksTheNextDifficulty(int difficulty, int unlocked, int score, int unlockedAfter, string message)
    {
        Super.difficulty = difficulty;
        Super.unlocked = unlocked;
        Super.UpdateScore(score);
        Assert.Equal((unlockedAfter, message), (Super.unlocked, Super.unlockString));
    }

    [Fact]
    public void CameraLooksAtTheHeartOrAskew()
    {
        Manager game = Round();
        Transform rig = GameObject.Find("CameraRig").transform;
        Quaternion turned = rig.rotation;
        Engine.Frame();
        Assert.True(rig.rotation != turned);
        // The camera sits 10 units back along the rig's view, so the heart at the origin lands at
        // the centre (640, 360) at depth 10.
        Near(640f, 360f, 10f, Camera.main.WorldToScreenPoint(new Vector3()));
        game.setStatus("disoriented", 3f);
        Engine.Frame();
        Assert.True(Camera.main.WorldToScreenPoint(new Vector3()).x < 600f);
        Round(Super.SetSpecial);
        Assert.True(Camera.main.WorldToScreenPoint(new Vector3()).x < 600f);
    }
}

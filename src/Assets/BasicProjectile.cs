/*
 * Drives one projectile. On start it finds the manager and the object tagged targetTag, turns to
 * face it, and gets one impulse toward it, scaled by the difficulty's projectile speed multiplier.
 * When it enters a Shield or Heart trigger it plays a random clip, adjusts the manager's score and
 * destroys itself. On the Heart it also applies damage and any timed status.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BasicProjectile : MonoBehaviour
{

    public string targetTag = "Heart";
    public float speed = 250f;
    public float spawnTimeMin = 1f;
    public float spawnTimeMax = 2f;

    public string status = "";

    private GameObject target;
    private Rigidbody rb;
    public AudioClip[] sounds;
    public bool onlyFromSides;

    public float statusTime;
    public int damage;
    Manager game;


    void Start()
    {
        game = GameObject.FindWithTag("Manager").GetComponent<Manager>();
        target = GameObject.FindWithTag(targetTag);
        rb = gameObject.GetComponent<Rigidbody>();
        transform.LookAt(target.transform);
        rb.AddForce(transform.forward * speed * game.superGame.projSpeedMultiplier, ForceMode.Impulse);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Shield"){
            if(sounds != null && sounds.Length > 0 ){
                game.superGame.PlaySound(sounds);
            }
            // Blocking a damaging, frozen or slow projectile earns 10 points.
            if(damage >= 1 || status == "frozen" || status == "slow"){
                game.score = Mathf.Max(game.score + 10, 0);
            }
            
            Destroy(gameObject);
        }
        else if(other.gameObject.tag == "Heart"){
            if(sounds != null && sounds.Length > 0 ){
                game.superGame.PlaySound(sounds);
            }
            if(damage >= 1 || status == "frozen" || status == "slow"){
                // Mathf.Max keeps the score from going below zero when a harmful projectile gets
                // through.
                game.score = Mathf.Max(game.score - 10, 0);
            }
            // Letting a negative-damage or fast projectile reach the heart earns 15; changeHP
            // subtracts damage, so a negative value raises hp.
            if(damage < 0 || status == "fast"){
                game.score += 15;
            }
            game.changeHP(damage);
            // A null or empty status means the projectile carries no timed effect.
            if(status != "" && status != null){
                game.setStatus(status, statusTime);
            }
            Destroy(gameObject);
        }
    }
}

/*
 * A destructible target whose health bar turns to face the player. When a rocket flagged isMine
 * hits it, the hit is sent as a Damage RPC to every peer. Each peer decrements its own health
 * copy, plays a sound and resizes the bar, destroying the building at zero.
 */
using UnityEngine;

public class building : MonoBehaviour
{

    public int health;
    public NetworkGameController ngc;
    private int currentHealth;
    public Transform healthBar;
    public Transform HBGreen;
    public Transform HBRed;
    public AudioClip dmg;
    public AudioClip crash;

    private Transform player;

    void Start()
    {
        currentHealth = health;
        // The player Transform is read once, so ngc.player must already be set when Start runs.
        player = ngc.player;


    }

    void Update()
    {
        healthBar.LookAt(player.position);
    }

    void OnCollisionEnter(Collision col)
    {
        Rocket rocket = col.transform.GetComponent<Rocket>();
        if (rocket != null && rocket.isMine)
        {

            // RPCMode.All includes the sender, so the local copy is damaged through the same
            // Damage path as remote ones.
            networkView.RPC("Damage", RPCMode.All);

        }
    }

    [RPC]
    void Damage()
    {
        currentHealth--;
        if (currentHealth <= 0)
        {
            if(SoundPlayer.Enabled)
                AudioSource.PlayClipAtPoint(crash, transform.position);
            Destroy(gameObject);
        }
        else
        {
            if (SoundPlayer.Enabled)
                audio.PlayOneShot(dmg);
            // Example: with health 4 and one hit, healthPart is 0.75, so green scales to 0.75 at
            // x 1.25 and red to 0.25 at x -3.75.
            float healthPart = ((float)currentHealth)/health;

            HBGreen.localScale = new Vector3(HBGreen.localScale.x, HBGreen.localScale.y, healthPart);
            HBGreen.localPosition = new Vector3((1- healthPart)*5, HBGreen.localPosition.y, HBGreen.localPosition.z);
            HBRed.localScale = new Vector3(HBRed.localScale.x, HBRed.localScale.y, 1-healthPart);
            HBRed.localPosition = new Vector3(-5+(1 - healthPart) * 5, HBRed.localPosition.y , HBRed.localPosition.z);
        }
    }

}

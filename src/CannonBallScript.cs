/*
 * Moves a cannonball sideways and destroys it after 3 seconds or when it touches a player, wall or
 * player attack. Its direction comes from the parent cannon's sprite flip. On a player hit it
 * calls getDamage, and when the result is zero or less it moves the player to ReSpawn and calls
 * restore.
 */
using UnityEngine;

public class CannonBallScript : MonoBehaviour
{
    float lifetime = 3.0f;
    private float cannonBallSpeed = -3.0f;
    private GameObject Cannon;
    public Transform respawn;

    Vector3 dir;
    // Start is called before the first frame update
    void Start()
    {
        
        // Needs a parent with a SpriteRenderer; CannonScript sets the parent right after
        // Instantiate, before Start runs. A flipped parent sends the ball toward +x.
        if (transform.parent.GetComponent<SpriteRenderer>().flipX)
        {
            cannonBallSpeed = 3.0f;
        }
        else
        {
           cannonBallSpeed = -3.0f;
        }
        respawn = GameObject.Find("Spawn").transform;
    }

// Update is called once per frame
    void Update()
    {
        dir = new Vector3(cannonBallSpeed, 0, 0);
        transform.position += dir * Time.deltaTime;
        transform.Translate(cannonBallSpeed * Time.deltaTime, 0, 0);
        // Lifetime counts down from 3 s of game time; at zero or below the ball removes itself.
        lifetime = lifetime - Time.deltaTime;
        if (lifetime <= 0.0f)
        {
            
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            if (GameObject.Find("Zappi").GetComponent<Player_Controller>().getDamage() <= 0)
            {
                // The CharacterController is disabled around the teleport because an enabled
                // controller can overwrite a directly set position.
                other.GetComponent<CharacterController>().enabled = false;
                other.transform.position = GameObject.Find("Zappi").GetComponent<Player_Controller>().ReSpawn.position;
                other.GetComponent<CharacterController>().enabled = true;
                GameObject.Find("Zappi").GetComponent<Player_Controller>().restore();
            }

            Destroy(gameObject);
        }
        else if (other.tag.Equals("wall"))
        {
            Destroy(gameObject);
        }
        else if (other.tag.Equals("PlayerAttack"))
        {
            // A player attack blocks the ball, sets CoolDown on the player and destroys the ball.
            GameObject.Find("Zappi").GetComponent<Player_Controller>().CoolDown = true;
            Destroy(gameObject);
        }

    }
}

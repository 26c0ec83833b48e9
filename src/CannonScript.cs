/*
 * Fires a cannonball every 2 seconds from the cannon's first child and parents each ball to the
 * cannon, whose sprite flip sets the ball's direction. A player touching the cannon goes through
 * the same getDamage and respawn check as a ball hit. A player attack destroys the cannon and sets
 * CoolDown.
 */
using UnityEngine;

public class CannonScript : MonoBehaviour
{
    // Start is called before the first frame update
    float waiting;
    public GameObject cannonBallPrefab;
    Vector3 cannonBallPos;
    void Start()
    {
        waiting = 2.0f;

    }

    // Update is called once per frame
    void Update()
    {
        // The timer is checked before it is decremented, so the first shot comes after about 2 s,
        // then every 2 s.
        if (waiting <= 0.0f )
        {
            cannonBallPos = transform.GetChild(0).position;
            // The parent must be set here because the ball's Start reads transform.parent.
            Instantiate(cannonBallPrefab, cannonBallPos, transform.rotation).transform.parent = gameObject.transform;
            waiting = 2.0f;
        }

        waiting -= Time.deltaTime;


    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            if (GameObject.Find("Zappi").GetComponent<Player_Controller>().getDamage() <= 0)
            {
                other.GetComponent<CharacterController>().enabled = false;
                other.transform.position = GameObject.Find("Zappi").GetComponent<Player_Controller>().ReSpawn.position;
                other.GetComponent<CharacterController>().enabled = true;
                GameObject.Find("Zappi").GetComponent<Player_Controller>().restore();
            }
        }
        else if (other.tag.Equals("PlayerAttack"))
        {
            GameObject.Find("Zappi").GetComponent<Player_Controller>().CoolDown = true;
            Destroy(gameObject);
        }



        
      }
}

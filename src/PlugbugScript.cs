/*
 * Turret enemy: while the object named Zappi is within 10 units, it fires a cannonball at it every
 * 2 seconds. A player touching it loses health and respawns at Spawn on 0. A tail hit destroys it,
 * starts the player's attack cooldown and leaves a plug in its place.
 */
using UnityEngine;

public class PlugbugScript : MonoBehaviour {
    private float waiting;



    public GameObject cannonBallPrefab;
    // Use this for initialization
    void Start()
    {
        respawn = GameObject.Find("Spawn").transform;
        waiting = 2;
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(transform.position, GameObject.Find("Zappi").transform.position) < 10)
        {
            if (waiting <= 0)
            {

                cannonBallPos = transform.GetChild(0).position;
                Vector3 forwardVector = GameObject.Find("Zappi").transform.position - transform.position;
                // FromToRotation turns the prefab so that its local left side points at the
                // player.
                Instantiate(cannonBallPrefab, cannonBallPos, Quaternion.FromToRotation(Vector3.left, forwardVector));
                waiting = 2;
            }
            // The countdown only runs while the player is in range.
            waiting -= Time.deltaTime;
        }
        
    }
    Vector3 cannonBallPos;
    Quaternion cannonDir;

    public Transform respawn;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            
            if (GameObject.Find("Zappi").GetComponent<Player_Controller>().getDamage() <= 0)
            {
                other.GetComponent<CharacterController>().enabled = false;
                other.transform.position = GameObject.Find("Spawn").transform.position;
                other.GetComponent<CharacterController>().enabled = true;
                GameObject.Find("Zappi").GetComponent<Player_Controller>().restore();
            }
        }else if (other.tag.Equals("PlayerAttack"))
        {
            GameObject.Find("Zappi").GetComponent<Player_Controller>().CoolDown = true;
            Destroy(this.gameObject);
            // The plug is spawned at this object's position and rotation.
            Instantiate(plugPrefab, transform.position, transform.rotation);
            
        }
    }

    public GameObject plugPrefab;
}

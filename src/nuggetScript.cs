using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A walking enemy that moves by dir and diry per second and turns at walls.
/// </summary>
public class nuggetScript : MonoBehaviour
{

    public float dir = -1; //direction the nugget will be moving.
    private CharacterController controller; //nugget's character controller.

    public float diry;

    private SpriteRenderer spriter;
    public Animator anim;
    public Transform respawn;
    public Rigidbody body;

   
    // Use this for initialization
    void Start()
    {

        spriter = GetComponent<SpriteRenderer>();
        controller = GetComponent<CharacterController>();
        respawn = GameObject.Find("Spawn").transform;
        body = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {


        // diry is 0 until the nugget is knocked away, then lifts it while it dies.
        transform.Translate(dir * Time.deltaTime, diry * Time.deltaTime, 0);

    }

    void OnTriggerEnter(Collider other)
    {
        // A cannonball hit destroys both the ball and this nugget.
        if (other.gameObject.tag.Equals("ball"))
        {
            Destroy(other.gameObject);
            Destroy(this.gameObject);
        }
        if (other.gameObject.tag.Equals("wall"))
        {
            // Flipping the sprite with dir keeps it facing the way it walks.
            gameObject.GetComponent<SpriteRenderer>().flipX = !gameObject.GetComponent<SpriteRenderer>().flipX;
            dir *= -1;
        } else if (other.tag.Equals("PlayerAttack"))
        {
            // player jumps onto nugget knocks it down
            GameObject.Find("Zappi").GetComponent<Player_Controller>().CoolDown = true;
            anim.SetBool("dying", true);
            // Sends the nugget away from the attacker at twice its walk speed.
            dir = 2 * Mathf.Sign(transform.position.x - other.transform.position.x);
            diry = 2;
            body.useGravity = false;
            StartCoroutine(waitFor());
           
        }
    }

    /// <summary>
    /// Leaves 0.3 seconds for the dying animation before removal.
    /// </summary>
    public IEnumerator waitFor()
    {
        yield return new WaitForSeconds(.3f);
        Destroy(this.gameObject);

    }

    void OnCollisionEnter(Collision other)
    {

    }

   
}

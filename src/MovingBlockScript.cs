/*
 * Moves the block vertically by speed each frame, bouncing between startPos and endPos. The bounds
 * are checked against a separate counter, val, not the block's real y. A player touching the block
 * goes through the getDamage check; when the result is zero or less, the player is teleported to
 * respawn and restored.
 */
using UnityEngine;

public class MovingBlockScript : MonoBehaviour
{
    public Transform respawn;
    public float startPos;
    public float endPos;
    public float speed;
    
    /// <summary>
    /// Tracks travel against the bounds; it starts at the larger bound, so the first Update
    /// reverses speed.
    /// </summary>
    private float val;
    // Start is called before the first frame update
    void Start()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        if (startPos > endPos)
        {
            val = startPos;
        }
        else
        {
            val = endPos;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is added per frame, not scaled by deltaTime, so travel depends on frame rate.
        transform.position = new Vector3(transform.position.x, transform.position.y + speed, 0);
        // Example: with startPos 0, endPos 5 and speed 0.1, val starts at 5. The first frame moves
        // the block up by 0.1, flips speed to -0.1 and sets val to 4.9.
        if (startPos > endPos)
        {
            if (val >= startPos || val <= endPos)
            {
                speed = -speed;
            }
            val += speed;
        }
        else
        {
            if (val <= startPos || val >= endPos)
            {
                speed = -speed;
            }
            val += speed;
        }
        

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") && GameObject.Find("Zappi").GetComponent<Player_Controller>().getDamage() <= 0 )
        {
            other.GetComponent<CharacterController>().enabled = false;
            other.transform.position = respawn.position;
            other.GetComponent<CharacterController>().enabled = true;
            GameObject.Find("Zappi").GetComponent<Player_Controller>().restore();
        }

    }

}

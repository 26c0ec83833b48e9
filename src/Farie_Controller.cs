/*
 * Eases a companion sprite toward Pos with a 0.6 s smoothing time at z = 0, and flips its sprite
 * to match Zappi's facing.
 */
using UnityEngine;

public class Farie_Controller : MonoBehaviour
{

    public Transform Pos;
    public Transform Zappi;

    private float xVelocity = 0.0f;
    private float yVelocity = 0.0f;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        float newPostionX = Mathf.SmoothDamp(transform.position.x, Pos.transform.position.x, ref xVelocity, 0.6f);
        float newPostionY = Mathf.SmoothDamp(transform.position.y, Pos.transform.position.y, ref yVelocity, 0.6f);
        transform.position = new Vector3(newPostionX, newPostionY, 0.0f);


        // Only Zappi's rotation of 180° about y leaves flipX off; any other rotation turns it on.
        if (Zappi.rotation == Quaternion.Euler(0, 180, 0))
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = false;
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = true;
        }
    }
}

using UnityEngine;

/// <summary>
/// A one-way platform: its collider turns off while the player rises so the player can jump up
/// through it.
/// </summary>
public class passPlatformScript : MonoBehaviour {
    public GameObject player;
    private BoxCollider box;
    // Use this for initialization
    void Start () {
        box = GetComponent<BoxCollider>();
    }
	
	// Update is called once per frame
	void Update () {

        // Reads the player's velocity each frame; once it stops rising the collider returns and
        // the player can land.
        if (player.GetComponent<Player_Controller>().velocity.y > 0)
        {
            box.enabled = false;
        }else
         box.enabled = true;
    }

    void OnTriggerEnter(Collider other)
    {

       
    }
}

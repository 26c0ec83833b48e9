using UnityEngine;
using Invector.vCharacterController;



public class DeathboxScript : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject Player;
    public Transform respawn;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Unlike the hazards, the deathbox always respawns the player, whatever its health.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            // The controller is disabled so that the position set next is not overwritten by the
            // CharacterController.
            other.GetComponent<CharacterController>().enabled = false;
            other.transform.position = respawn.position;
            other.GetComponent<CharacterController>().enabled = true;
            GameObject.Find("Zappi").GetComponent<Player_Controller>().restore();
        }

    }

}

using UnityEngine;

public class Battery : MonoBehaviour {
    private void OnTriggerEnter(Collider other)
    {
        // The flag stays set only while the player is inside this trigger.
        if (other.tag == "Player") { //detect only interact if player
            other.gameObject.GetComponent<Player_Controller>().battery = true;
            print("hitting");
        
        }
    }

    /// <summary>
    /// Leaving clears the flag, so the charge never lasts beyond the zone.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player") { //detect only interact if player
            other.gameObject.GetComponent<Player_Controller>().battery = false;
        }
    }
}

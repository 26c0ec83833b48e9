using UnityEngine;

/// <summary>
/// Only reacts to the player entering its trigger, and does nothing then.
/// </summary>
public class SaveScript : MonoBehaviour {

    public GameObject Player;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {

        }
            
    }
}

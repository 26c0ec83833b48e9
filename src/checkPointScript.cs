using UnityEngine;

public class checkPointScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Moving the "Spawn" object to this checkpoint makes every later respawn use this position.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            print("coll");
            GameObject.Find("Spawn").transform.position = this.transform.position;
        }
    }
}

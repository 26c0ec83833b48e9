using UnityEngine;

public class HeartScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            // The lookup goes by name, so an object named "Zappi" must exist. The heart is used up
            // on first touch.
            GameObject.Find("Zappi").GetComponent<Player_Controller>().heal();
            Destroy(gameObject);
        }
    }
}

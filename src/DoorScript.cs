using UnityEngine;

public class DoorScript : MonoBehaviour
{
    // Start is called before the first frame update
    public Animator anim;
    public bool isOpen;
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The animator must have an "Open" bool. The door never closes again from this script.
    /// </summary>
    public void openDoor()
    {
        anim.SetBool("Open", true);
        isOpen = true;
    }

    public bool getIsOpen()
    {
        // The printed state appears on every query.
        print(isOpen);
        return isOpen;
    }
}

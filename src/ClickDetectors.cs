/*
 * When F is pressed, casts a ray from cam through the mouse position and checks whether the
 * collider it hits carries an Interactables component.
 */
using UnityEngine;
using Invector.vCharacterController;
using UnityEngine.UI;


public class ClickDetectors : MonoBehaviour
{
    // Start is called before the first frame update
    public Camera cam;
    public GameObject Player;
    public Image Cursor;
    

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        

        if (Input.GetKeyDown(KeyCode.F))
        {
           
             

            RaycastHit hit;

            // The ray reaches at most 5 world units, and hit is read only when Raycast returns
            // true.
            if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, 5f))
            {
                
               
                if (hit.collider.GetComponent<Interactables>() != null)
                {

                    

                    
                        
                    
                }
                

            }
        }

    }
}

/*
 * Drives the player character each frame. Update reads horizontal input and hands it to Swing and
 * CableRay, which handle mouse-click grappling, rope swinging, locks and the door. While the
 * hooked flag is set, Update stops after those two calls, so movement, gravity and the HUD hearts
 * pause until Swing or GrappleHook clears it. Otherwise Update handles running, facing, jumping,
 * gravity, platform riding, the dialogue timer and the hearts. Health is lowered through
 * getDamage, by this class and by enemy scripts, and restore refills it to 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Player_Controller : MonoBehaviour {

    public Animator anims;
    public GameObject doorAnim;
    public Vector3 velocity = Vector3.zero;
	public CharacterController controller;
	public GameObject TailEnd; // where cable would go (look it up, cat tail)
	public GameObject[] Tail; // each individual segment of the tail
	public GameObject Eyes; // flashing thing
	public Transform groundCheck;
	public LayerMask groundMask;
	public LayerMask PlayerMask;

	public Transform ReSpawn;
	public Transform CableStart;
	public GameObject Grapple;
	public Transform GrappleEnd;
    public Text textbox;
    public GameObject SwingObject;

    public Image tailUI;

    /// <summary>
    /// Rope instance that CableRay creates for a swing and Swing destroys on release.
    /// </summary>
    private GameObject Rope;
    /// <summary>
    /// With gravity divided by 3 at take-off, the jump speed is Mathf.Sqrt(8 * 10), about 8.94.
    /// </summary>
    float JumpHeight = 8;
    float gravity = 30;
    public bool isGrounded;

    public float MoveSpeed;
    public float speed;
	public bool Running;
    public bool battery;

    /// <summary>
    /// While true, Update returns right after Swing and CableRay, so the controller is not moved.
    /// </summary>
    bool hooked = false;
    /// <summary>
    /// Set from outside when the tail lands a hit; Update then starts Attack, which clears it
    /// again.
    /// </summary>
    public bool CoolDown;

    public float CoolDownStart;
    public float CoolDownSpeed = 3;

    /// <summary>
    /// Seconds left on the dialogue text. A dialogue pickup sets it to 10.
    /// </summary>
    float timer;

    /// <summary>
    /// Shown by three HUD hearts, so the expected range is 0 to 3.
    /// </summary>
    public int health = 3;

    public GameObject HudHeart;
    public GameObject HudHeart1;
    public GameObject HudHeart2;

    /// <summary>
    /// Locks still to remove; WallLock opens the door once this reaches 0.
    /// </summary>
    public float plugCount = 5;

    public AudioClip soundEnemyDeath;

    // Use this for initialization
    void Start()
    {
		speed = 0;
		CoolDown = false;
        Running = false;
        hooked = false;
	}
	
	// Update is called once per frame
	void Update()
    {
        // x is in units per second: the axis value in -1..1 times MoveSpeed. It is computed before
        // the hooked check so that Swing can use it.
        float x = Input.GetAxis("Horizontal") * MoveSpeed;
        Swing(x);
        CableRay();
        
        if (hooked) 
        {
            anims.speed = 0;
            return;

        }  else if (!Running && !hooked)
        {
            anims.speed = 1;
        }

        // Pinning z to 0 keeps the player on the 2D plane.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        speed = Input.GetAxis ("Horizontal");

        // The sphere of radius 0.4 at groundCheck counts as grounded if it overlaps anything in
        // groundMask.
        isGrounded = Physics.CheckSphere (groundCheck.position, .4f, groundMask);

        // In the last second the text fades out, and at zero it is cleared.
        if (timer>0)
        {
            timer -= Time.deltaTime;
            if (timer <=1) textbox.StartCoroutine(FadeTextToZeroAlpha(1f, textbox));
            if (timer <= 0) textbox.text = null;

        }
        
        // Doubling once Shift is held and halving once it is not, as Running records, keeps
        // MoveSpeed balanced even when a press or release came while hooked; 4 becomes 8, then 4
        // again.
        if (((Input.GetKey(KeyCode.LeftShift))||(Input.GetKey(KeyCode.RightShift))) && !Running)
        {
            MoveSpeed *= 2;
            Running = true;
            anims.speed *= 2;
          
        } else if(!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift) && Running)
        {
            MoveSpeed /= 2;
            Running = false;
            anims.speed /=2;
          
        }
        
        if (x>0)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
            anims.SetBool("Idle", false);
            anims.SetBool("Walking", true);
            
        } else if (x<0)
        {
            // Turning 180 degrees around y makes the character face left.
            transform.rotation = Quaternion.Euler(0, 180, 0);
            anims.SetBool("Idle", false);
            anims.SetBool("Walking", true);
           
        } else if (x == 0)
        {
            anims.SetBool("Idle", true);
            anims.SetBool("Walking", false);
        }

        // Attack clears CoolDown at once, so each hit starts only one cooldown coroutine.
        if (CoolDown)
            StartCoroutine(Attack());

        // Jump runs before gravity is applied, so a fresh jump speed already loses one frame of
        // gravity.
        Jump();
		velocity.y -= gravity * Time.deltaTime;

		// Holding velocity at -2 instead of 0 keeps the controller pressed into the ground so the
		// ground check stays true. Landing also puts back the gravity that a jump held until then
		// left at a third.
		if(isGrounded && velocity.y < 0)
		{
			velocity.y = -2;
			gravity = 30;
		} 

        // Horizontal speed is replaced every frame, so the player keeps no sideways momentum.
        velocity.x = x;

        // While parented under a mover, its dir is added so the player rides along with it.
        if (transform.parent != null && transform.parent.GetComponentInParent<moverScript>() != null)
        {
            velocity += transform.parent.GetComponentInParent<moverScript>().dir;
        }

        controller.Move(velocity * Time.deltaTime);

        anims.SetBool("Grounded", isGrounded);

        // A health value outside 0 to 3 leaves the hearts as they were.
        switch(health)
        {
            case 0:
                HudHeart.gameObject.SetActive(false);
                HudHeart1.gameObject.SetActive(false);
                HudHeart2.gameObject.SetActive(false);

                break;
            case 1:
                HudHeart.gameObject.SetActive(true);
                HudHeart1.gameObject.SetActive(false);
                HudHeart2.gameObject.SetActive(false);

                break;
            case 2:
                HudHeart.gameObject.SetActive(true);
                HudHeart1.gameObject.SetActive(true);
                HudHeart2.gameObject.SetActive(false);

                break;
            case 3:
                HudHeart.gameObject.SetActive(true);
                HudHeart1.gameObject.SetActive(true);
                HudHeart2.gameObject.SetActive(true);

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Casts a ray from the camera through the mouse, and on a left click acts on the hit
    /// collider's tag: Plug pulls the player in, SwingPlug attaches a rope, Lock needs the battery,
    /// and Door loads scene index 2 once it is open.
    /// </summary>
    void CableRay()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (!hooked)
            TailEnd.transform.position = ray.origin;

        RaycastHit hit;
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray.origin, ray.direction, out hit))
        {
            if (hit.collider.tag.Equals("Plug") && !hooked)
            {
                hooked = true;
                StartCoroutine(GrappleHook(hit.collider.gameObject));
            }
            else if (hit.collider.tag.Equals("SwingPlug") && !hooked && Physics.CheckSphere(hit.transform.GetChild(0).position, 4.7f, PlayerMask))
            
            {
                velocity.y = 0;
                hooked = true;
                // The controller is turned off so that, once parented, the player follows the rope
                // joint.
                controller.enabled = false;
                CableStart.gameObject.SetActive(false);
                Rope = Instantiate(SwingObject, new Vector3(hit.transform.GetChild(0).position.x, hit.transform.GetChild(0).position.y - 2.5f, hit.transform.GetChild(0).position.z), hit.transform.GetChild(0).rotation);
                // The player hangs from the joint reached by following the first child 19 times
                // down the rope.
                Transform CableJoint = Rope.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0);
                CableJoint.position = transform.position;
                transform.parent = CableJoint;
                transform.position = new Vector3(CableJoint.position.x, CableJoint.position.y - 1, CableJoint.position.z);
            }
            else if (hit.collider.tag.Equals("Lock") && battery)
            {
                StartCoroutine(WallLock(hit.collider.gameObject));
            }
            else if (hit.collider.tag.Equals("Door"))
            {
                print("working");

                if(doorAnim.GetComponent<DoorScript>().getIsOpen()) {
                    print("working");
                    SceneManager.LoadScene(2);
                    
                }
                
      
            }
        }
    }
    /// <summary>
    /// Runs before CableRay in Update, so the click that attaches a rope cannot release it in the
    /// same frame.
    /// </summary>
    void Swing(float speed)
    {
        if(hooked)
        {
            if(transform.parent != null)
            {
                if(transform.parent.tag.Equals("SwingPlug"))
                {
                    // Pushes the parent's Rigidbody sideways with ten times the input speed.
                    Vector3 Direction = new Vector3(speed * 10, 0, 0);
                    transform.parent.GetComponent<Rigidbody>().AddForce(Direction);

                    if (Input.GetMouseButtonDown(0))
                    {
                        hooked = false;
                        velocity.y = -2;
                        CableStart.gameObject.SetActive(true);
                        transform.parent = null;
                        // On release, the player is moved sideways by the current input value, in
                        // units.
                        transform.position += new Vector3(speed, 0, 0);
                        controller.enabled = true;
                        Destroy(Rope);
                        
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Sends the grapple toward a lock and aims it by the first tail segment's z angle. After half
    /// a second it removes the lock and counts it; with 5 locks, the fifth one opens the door.
    /// </summary>
    IEnumerator WallLock(GameObject Plug)
    {
        CableStart.gameObject.SetActive(false);
        Grapple.SetActive(true);

        float angle = Tail[0].transform.eulerAngles.z;

        GrappleEnd.position = new Vector3(Plug.transform.position.x + 0.104f, Plug.transform.position.y - 0.6f, Plug.transform.position.z);
        Grapple.transform.GetChild(0).rotation = Quaternion.Euler(0, 0, angle);
        Grapple.transform.GetChild(1).rotation = Quaternion.Euler(0, 0, angle);

        yield return new WaitForSeconds(.5f);

        // A second click on the same lock ends here, once the first has removed it.
        if (Plug == null) yield break;
        Grapple.transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
        CableStart.gameObject.SetActive(true);
        Grapple.SetActive(false);
        Destroy(Plug);
        plugCount--;

        if(plugCount <= 0)
        {
            doorAnim.GetComponent<DoorScript>().openDoor();
        }

    }

	/// <summary>
	/// Shows the grapple for half a second, then moves the player just below the plug and clears
	/// hooked, which CableRay set before starting this coroutine.
	/// </summary>
	IEnumerator GrappleHook(GameObject Plug)
	{
		CableStart.gameObject.SetActive(false);
		Grapple.SetActive(true);

		float angle = Tail[0].transform.eulerAngles.z;

		GrappleEnd.position = new Vector3(Plug.transform.position.x + 0.104f, Plug.transform.position.y - 0.6f, Plug.transform.position.z);
		Grapple.transform.GetChild(0).rotation = Quaternion.Euler(0, 0, angle);
		Grapple.transform.GetChild(1).rotation = Quaternion.Euler(0, 0, angle);

		yield return new WaitForSeconds(.5f);

		// Turning the CharacterController off around the position change lets the new position
		// take effect.
		gameObject.GetComponent<CharacterController> ().enabled = false;
		gameObject.transform.position = new Vector3 (Plug.transform.position.x - 0.104f, Plug.transform.position.y - 1.6f, Plug.transform.position.z);
		gameObject.GetComponent<CharacterController> ().enabled = true;

		Grapple.transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
		CableStart.gameObject.SetActive(true);
		Grapple.SetActive(false);
		hooked = false;
	}

	/// <summary>
	/// A press on the ground cuts gravity to 10 for a floaty rise. Letting go in the air puts it
	/// back to 30, which shortens the jump.
	/// </summary>
	void Jump()
    {
		if (Input.GetButtonDown ("Jump") && isGrounded) {
			// If jump is released while still grounded, gravity stays at 10 until the next release
			// in the air or the landing.
			gravity /= 3;
			velocity.y = Mathf.Sqrt (JumpHeight * gravity);
		} else if (Input.GetButtonUp ("Jump") && !isGrounded) {
			gravity = 30;
		}
	}

    /// <summary>
    /// Turns off every tail collider and the tail icon for CoolDownSpeed seconds, 3 by default,
    /// then turns them back on.
    /// </summary>
    IEnumerator Attack()
    {
        CoolDown = false;
        foreach (GameObject i in Tail)
        {
            i.GetComponent<Collider>().enabled = false;
        }
        tailUI.enabled = false;
        yield return new WaitForSeconds(CoolDownSpeed);
        tailUI.enabled = true;

        foreach (GameObject i in Tail)
        {
            i.GetComponent<Collider>().enabled = true;
        }

    }

    /// <summary>
    /// Returns the new value. Callers respawn the player when it is 0 or less.
    /// </summary>
    public float getDamage()
    {
        health--;
        return health;
    }

    public void PlaySound(AudioClip soundName)
    {
        AudioSource source = GetComponent<AudioSource>();
        source.clip = soundName;
        source.Play();
    }
     
    /// <summary>
    /// Touching a nugget costs one health and, on 0, respawns the player at Spawn with full health.
    /// The nugget is sent away from the player at speed 2, rising, and removed by its own waitFor.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if( hit.transform.tag.Equals("nugget"))
        {
            hit.gameObject.GetComponent<Rigidbody>().detectCollisions = false;
            if (getDamage() <= 0)
            {
                GetComponent<CharacterController>().enabled = false;
                transform.position = GameObject.Find("Spawn").transform.position;
                GetComponent<CharacterController>().enabled = true;
                restore();
            }
            hit.gameObject.GetComponent<nuggetScript>().anim.SetBool("dying", true);
            hit.gameObject.GetComponent<nuggetScript>().dir = 2 * Mathf.Sign(hit.transform.position.x - transform.position.x);
            hit.gameObject.GetComponent<nuggetScript>().diry = 2;
            hit.gameObject.GetComponent<nuggetScript>().body.useGravity = false;
            StartCoroutine(hit.gameObject.GetComponent<nuggetScript>().waitFor());
        }

        // Every controller hit sets or clears the parent, so touching anything not tagged mover
        // detaches the player from a platform.
        if(hit.transform.tag == "mover")
        {
            transform.parent = hit.transform;
        }
        else
        {
            transform.parent = null;
        }

        if (hit.transform.tag == "dialogue")
        {
            textbox.text = hit.gameObject.GetComponent<dialogueScript>().dialogue;
            Destroy(hit.gameObject);
            StartCoroutine(FadeTextToFullAlpha(1f, textbox));
            // 10 seconds: nine at full alpha, then a one-second fade in Update.
            timer = 10;
        }
    }

    /// <summary>
    /// Turns collision detection on the CharacterController back on after 0.3 seconds.
    /// </summary>
    public IEnumerator waitFor()
    {
        yield return new WaitForSeconds(.3f);
        gameObject.GetComponent<CharacterController>().detectCollisions = true;

    }

    public void restore()
    {
        health = 3;
    }

    public void heal()
    {
        if (health < 3) health++;
    }

    /// <summary>
    /// Alpha starts at 0 and rises by deltaTime / t each frame, so with t = 1 it takes about one
    /// second.
    /// </summary>
    public IEnumerator FadeTextToFullAlpha(float t, Text i)
    {
        i.color = new Color(i.color.r, i.color.g, i.color.b, 0);
        while (i.color.a < 1.0f)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a + (Time.deltaTime / t));
            yield return null;
        }
    }

    /// <summary>
    /// Alpha starts at 1 and falls by deltaTime / t each frame until it reaches 0.
    /// </summary>
    public IEnumerator FadeTextToZeroAlpha(float t, Text i)
    {
        i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
        while (i.color.a > 0.0f)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a - (Time.deltaTime / t));
            yield return null;
        }
    }





}

/*
 * Each frame eases the camera's x and y toward camPos with a 0.2 s smoothing time, holding z at
 * -10.
 */
using UnityEngine;

public class Camera_Controller : MonoBehaviour
{
    public GameObject Zappi;
    public GameObject camPos;
    /// <summary>
    /// SmoothDamp carries these velocities from frame to frame through ref, so they must persist as
    /// fields.
    /// </summary>
    private float xVelocity = 0.0f;
    private float yVelocity = 0.0f;
    private float smoothTime = 0.2f;

    // Update is called once per frame
    void Update()
    {
        
        float newPostionX = Mathf.SmoothDamp(transform.position.x, camPos.transform.position.x, ref xVelocity, smoothTime);
        float newPostionY = Mathf.SmoothDamp(transform.position.y, camPos.transform.position.y, ref yVelocity, smoothTime);
        transform.position = new Vector3(newPostionX, newPostionY, -10.0f );

    }
}

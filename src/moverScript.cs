using UnityEngine;


/// <summary>
/// Moves by dir every frame, not scaled by time, and reverses after going more than dist along x.
/// </summary>
public class moverScript : MonoBehaviour
{
    public Vector3 dir;
    public float dist;
    private float startXLoc;
    // Use this for initialization
    void Start()
    {
        startXLoc = transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        float distance = Mathf.Abs(transform.position.x - startXLoc);
        transform.Translate(dir);
        if (distance > dist)
        {
            dir.x = -dir.x;
            // Resetting the start after each reversal measures dist from the turning point.
            startXLoc = transform.position.x;
        }
    }
}

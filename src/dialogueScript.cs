using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds dialogue text; on a player collision it writes the text directly and removes itself.
/// </summary>
public class dialogueScript : MonoBehaviour
{

    public string dialogue;
    public Text textbox;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            print("touch");
            textbox.text = dialogue;
            Destroy(this.gameObject);
        }
    }
}

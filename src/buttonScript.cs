/*
 * Menu button handlers: one loads Scene1 by name, the other quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class buttonScript : MonoBehaviour
{

   public void LoadGame()
    {
        SceneManager.LoadScene("Scene1");

    }

    public void QuitGame() {
        Application.Quit();
    }
}

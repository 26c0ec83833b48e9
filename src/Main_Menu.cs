/*
 * Runs the main menu scene. Start launches a timed intro, fills the resolution dropdown and
 * creates two camera AudioSources through AudioManager. Other public methods are UI callbacks for
 * quality, resolution, fullscreen and mixer volumes. LoadNextLevel plays a transition, stops the
 * menu audio and loads the next scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;


public class Main_Menu : MonoBehaviour
{
    public Animator transition;
    public float transitionTime = 1f;
    
    public bool level1Done;

    private AudioSource Drums;
    private AudioSource MenuLoop;
    public GameObject Camera;

    public GameObject Image;
    public GameObject Menu;
    public GameObject TriHead;

    public AudioMixer Music;
    public AudioMixer Sounds;
    public Dropdown ResDrop;
    public Dropdown GraphicsDrop;
  
    // Start is called before the first frame update
    private Resolution[] res;

    /// <summary>
    /// The menu stays hidden until StartUp reveals it, about 8.5 s in.
    /// </summary>
    void Awake(){
        Menu.SetActive(false);
    }
    void Start()
    {

        
        
        
        // StartUp runs only to its first yield here, so Drums is assigned below before its Play
        // call 1.5 s later.
        StartCoroutine(StartUp());

        res = Screen.resolutions;

        ResDrop.ClearOptions();

        List<string> options = new List<string>();
        int currentResIndex = 0;

        // When several entries share the current width and height (for example at different
        // refresh rates), the last match wins: if entries 3 and 4 are both 1920x1080, the index is
        // 4.
        for (int i = 0; i < res.Length; i++)
        {
            string opt = res[i].width + "x" + res[i].height;
            options.Add(opt);

            if (res[i].width == Screen.currentResolution.width && res[i].height == Screen.currentResolution.height) {
                currentResIndex = i;
            }

        }

        ResDrop.AddOptions(options);
        ResDrop.value = currentResIndex;
        ResDrop.RefreshShownValue();

        // This sets only the displayed choice; the quality level changes only when Quality is
        // called.
        GraphicsDrop.value = 2;
        GraphicsDrop.RefreshShownValue();

        // Requires a scene object named "audio manager"; both sources are attached to Camera.
        Drums = GameObject.Find("audio manager").GetComponent<AudioManager>().Create("Drums", Camera);
        MenuLoop = GameObject.Find("audio manager").GetComponent<AudioManager>().Create("DrumLoop", Camera);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            
            LoadNextLevel();

        }
    }

    public void Quality(int index)
    {
        QualitySettings.SetQualityLevel(index);
    }

    /// <summary>
    /// Dropdown indices line up with res because the options were built in the same order.
    /// </summary>
    public void SetRes(int index) {
        Resolution resolution = res[index];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    public void SetFullScreen(bool isFull) {
        Screen.fullScreen = isFull;
    }

    /// <summary>
    /// Writes the exposed "Volume" parameter of the mixer as passed, with no conversion.
    /// </summary>
    public void SetMusicVolume(float volume) {
        Music.SetFloat("Volume", volume);
    }

    public void SetSoundVolume(float volume){
        Sounds.SetFloat("Volume", volume);
    }

    /// <summary>
    /// Scene 0 always advances; scene 1 advances only once level1Done is set, and any other scene
    /// does nothing.
    /// </summary>
    public void LoadNextLevel() {
        if (SceneManager.GetActiveScene().buildIndex == 0){
            StartCoroutine(LoadLevel(SceneManager.GetActiveScene().buildIndex + 1));
        } else if (SceneManager.GetActiveScene().buildIndex == 1 && level1Done) {
            StartCoroutine(LoadLevel(SceneManager.GetActiveScene().buildIndex+1));
        }
        
    }

    IEnumerator LoadLevel(int levelIndex){
        transition.SetTrigger("Start");
        MenuLoop.Stop();
        Drums.Stop();
        // Time.timeScale is reset in case the game was paused when loading. It comes before the
        // wait, which would never end at time scale 0.
        Time.timeScale = 1f;
        // The wait lets the transition animation play.
        yield return new WaitForSeconds(transitionTime);

        StartCoroutine(LoadAsynchronously(levelIndex));
    }

    /// <summary>
    /// Timeline: drums start at 1.5 s, TriHead's trigger fires at 7.5 s, the menu appears at 8.5 s,
    /// and the loop replaces the drums at 10.5 s.
    /// </summary>
    IEnumerator StartUp(){
        transition.SetTrigger("Start");
        yield return new WaitForSeconds(1.5f);
        Drums.Play();
        yield return new WaitForSeconds(6f);
        TriHead.GetComponent<Animator>().SetTrigger("First");
        yield return new WaitForSeconds(1f);
        Menu.SetActive(true);
        yield return new WaitForSeconds(2f);
        Drums.Stop();
        MenuLoop.Play();
    }


    public void QuitGame(){
        Debug.Log("Game Ended");
        Application.Quit();
    }


    IEnumerator LoadAsynchronously(int sceneIndex){
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);

        while (!operation.isDone) {
            // Unity's async load progress stops at 0.9 before activation, so dividing by 0.9 maps
            // it to 0–1; for example, 0.45 gives 0.5.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            yield return null;
        }
    }

}

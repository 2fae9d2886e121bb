/*
 * Drives the pause and options overlays from the Escape key and the buttons. It freezes the game
 * by setting Time.timeScale to 0 and restores 1 on resume or when leaving to the main menu.
 * isPaused and isOpt track which overlay is up, and OptionsMenu supplies the options panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public bool isPaused;
    public GameObject pauseMenuUI;
    public OptionsMenu opt;
    public bool isOpt;
    [SerializeField] private AudioSource basic;
    [SerializeField] private AudioSource back;

    // Start is called before the first frame update
    private void Start()
    {
        isOpt = false;
        isPaused = false;
        pauseMenuUI.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape resumes only from the plain pause panel. From the options panel, or while
            // playing, it calls PauseGame, which also closes the options panel.
            if (isPaused == true && isOpt == false)
            {
                ResumeGame();
               
                

            }
            else if (isOpt == true)
            {
                PauseGame();
            }
            else
            {
                PauseGame();
            }
        }

    }
    public void PauseGame()
    {
        pauseMenuUI.SetActive(true);
        opt.optionsMenu.SetActive(false);
        isOpt = false;
        // A scale of 0 stops FixedUpdate and makes Time.deltaTime 0. This halts the snake and the
        // bomb timers, while Update still reads Escape.
        Time.timeScale = 0.0f;
        isPaused = true;
    }

    public void ResumeGame()
    {
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1.0f;
        isPaused = false;
        basic.Play();
     }

    public void MainMenu()
    {
        // timeScale carries across scene loads, so it is reset before scene 0 loads.
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(0);
        isPaused = false;
        back.Play();
    }

    public void Quit()
    {
        Application.Quit();
        back.Play();
    }

    public void Options()
    {
        pauseMenuUI.SetActive(false);
        opt.optionsMenu.SetActive(true);
        isOpt = true;
        basic.Play();
    }

    public void Back()
    {
        isOpt = false;
        isPaused = true;
        opt.optionsMenu.SetActive(false);
        pauseMenuUI.SetActive(true);
        back.Play();
    }
}

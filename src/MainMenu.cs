/*
 * Handles the main menu buttons: each plays a sound, then starts the game, quits, or shows or
 * hides the credits panel, which starts hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

    [SerializeField] private AudioSource basic;
    [SerializeField] private AudioSource back;
    public GameObject credits;
    // Start is called before the first frame update
    private void Start()
    {
       
        credits.SetActive(false);
        }
    

    public void PlayGame()
    {
        basic.Play();
        // Loads the scene at build index 1; PauseMenu's MainMenu loads index 0.
        SceneManager.LoadScene(1);
    }
    public void QuitGame()
    {
        back.Play();
        Application.Quit();
    }
    public void Credits()
    {
        
        basic.Play();
        credits.SetActive(true);
              
        }
    public void Back()
    {
        back.Play();
        credits.SetActive(false);
    }
}

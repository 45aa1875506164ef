/*
 * Pauses and resumes the game by showing the pause menu and setting Time.timeScale to 0 or 1.
 * pauseMenuCheck records whether the game is paused, so repeated calls alternate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class MenuManager : MonoBehaviour
{
    public AudioSource lose;

    #region Variables

    public GameObject pauseMenu;
    public GameObject deathMenu;
    public GameObject inventoryMenu;
    bool pauseMenuCheck;

    public string mainMenuLevel;

    public Toggle PauseToggle;

    //Other Scripts
    PlayerMovement thePlayer;

    #endregion

    #region Start
    // Start is called before the first frame update
    void Start()
    {
        pauseMenu.SetActive(false);
        pauseMenuCheck = false;
        thePlayer = FindObjectOfType<PlayerMovement>();
        PauseToggle = GetComponent<Toggle>();
    }
    #endregion

    #region Methods

    public void PauseFunction()
    {
        // The first call pauses and returns early. The next call falls through to ResumeGame, so
        // one button both opens and closes the menu.
        if (!pauseMenuCheck)
        {
            pauseMenuCheck = true;
            pauseMenu.SetActive(true);
            Time.timeScale = 0f;
            return;
        }
        ResumeGame();
    }

    public void ResumeGame()
    {
        if (pauseMenuCheck)
        {
            pauseMenuCheck = false;
            pauseMenu.SetActive(false);
            Time.timeScale = 1f;
        }
    }

    public void RestartGame()
    {
        ResumeGame();
    }

    public void QuitToMain()
    {
        // Resuming first puts timeScale back to 1 before the scene loads.
        ResumeGame();
        Application.LoadLevel(mainMenuLevel);
    }
    #endregion
}

using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
   public void ChangeScene(string scene)
    {
        // Restores normal time, since leaving from the pause menu would otherwise keep the next
        // scene frozen.
        SceneManager.LoadScene(scene);
        Time.timeScale = 1; 
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}

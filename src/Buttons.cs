/*
 * Button handlers that load a fixed scene by name, either restarting play or returning to the
 * menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Buttons : MonoBehaviour
{
    public void Retry()
    {
        SceneManager.LoadScene("Player's House");
    }
    public void MainMenu()
    {
        SceneManager.LoadScene("Main Menu");
    }
}

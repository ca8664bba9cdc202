/*
 * Pause menu: Escape freezes time, shows the lock canvas and frees the cursor, and the button
 * methods resume play, load a scene or move the player back to a start point.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EscMenu : MonoBehaviour
{
    public static bool GameIsPaused = false;
    public GameObject LockCanvas;
    public GameObject Player;
    public Transform point;


    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Time.timeScale = 0f;
            Interact();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

    }

    public void Interact()
    {
        LockCanvas.SetActive(true);
    }
    public void StopInteract()
    {
        LockCanvas.SetActive(false);
    }

    public void Game()
    {
        StopInteract();
        Time.timeScale = 1f;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
        // Time scale is global and carries over into the next scene, so it is reset here or the
        // loaded scene would stay frozen.
        Time.timeScale = 1f;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void StartAgain()
    {
        StopInteract();
        Time.timeScale = 1f;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // Teleports the player to point without reloading the scene.
        Player.transform.position = point.transform.position;
    }
}

/*
 * Pressing F9 reloads the active scene by name and resets Time.timeScale to 1, so a paused or
 * slowed game restarts at normal speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Reload : MonoBehaviour
{
    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F9))
        {
            Scene currentScene = SceneManager.GetActiveScene();
            SceneManager.LoadScene(currentScene.name);
            Time.timeScale = 1f;
            Debug.Log("Сцена " + currentScene.name + " перезагружена!");
        }

    }
}

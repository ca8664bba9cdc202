using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the named scene when the player walks into this trigger.
/// </summary>
public class BaseLoadScene : MonoBehaviour
{
    public string sceneName;
        // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only objects tagged Player count, so thrown items don't switch scenes.
        if (other.CompareTag("Player"))
        {
            SceneManager.LoadScene(sceneName);
        }
    }

}

/*
 * When any collider enters its trigger, frees and shows the cursor, shows the dance object and
 * canvas, and swaps the inactive demon object for the active one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Disk : MonoBehaviour
{
    public GameObject Dance;
    public GameObject DemonOff;
    public GameObject DemonOn;
    public GameObject Canvas;
    private void OnTriggerEnter(Collider other)
    {
        
        On();
        Dance.SetActive(true);
        Canvas.SetActive(true);
        DemonOff.SetActive(false);
        DemonOn.SetActive(true);

    }

    public void On()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

}

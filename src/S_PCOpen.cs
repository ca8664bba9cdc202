/*
 * Drives an interactable PC: while the player is inside its trigger, pressing E shows a lock
 * canvas, hides the player object and frees the cursor, and Escape undoes this. Public methods
 * called from outside this class start timed cutscene coroutines that toggle scene objects and
 * play animator states, and two of them load another scene. Off is the shared step that closes the
 * canvas, locks and hides the cursor and reactivates the player. Work raises a flag that Update
 * consumes on the next frame to start the alarm sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class S_PCOpen : MonoBehaviour
{
    Collider _collider;
    public bool Interactable = true;
    public GameObject LockCanvas;
    public GameObject Player;
    public GameObject Phone;
    public GameObject Alarm;
    public GameObject Cooking;
    public GameObject Bubbles;
    public GameObject CutCam2;
    public GameObject Chair;
    public GameObject Virus;
    public GameObject Music;
    public GameObject Ambient;
    public string sceneName;
    public string sceneName1;
    /// <summary>
    /// Set and cleared only by trigger enter and exit with a Player-tagged collider, and gates the
    /// E key in Update.
    /// </summary>
    bool canChange;
    bool work;
    /// <summary>
    /// Never reset, so Work starts the alarm sequence at most once for the life of this component.
    /// </summary>
    bool workUsed;
    [SerializeField] Animator anim;
    [SerializeField] Animator anim2;
    [SerializeField] Animator anim3;

    // Update is called once per frame
    void Update()
    {
        if(canChange == true && Input.GetKeyDown(KeyCode.E))
        {
            // Only the canvas is gated by Interactable; the player is still hidden and the cursor
            // freed when it is false.
            Interact();
            Player.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        // Not gated by canChange, so Escape restores the player and cursor from anywhere.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            StopInteract();
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            Player.SetActive(true);
        }
        if (work) 
        {
            // Cleared before starting the coroutine so the sequence is started once, not every
            // frame.
            work = false;
            StartCoroutine(AlarmCutscene());
        }

        
    }

    public void Interact()
    {
        if (Interactable)
        {
            LockCanvas.SetActive(true);
        }

    }
    public void StopInteract()
    {
        LockCanvas.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {

        if(other.CompareTag("Player"))
        {
            canChange = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            canChange = false;
        }
    }

    public void Off()
    {
        StopInteract();
        Cursor.lockState = CursorLockMode.Locked;
        Player.SetActive(true);
        Cursor.visible = false;
    }
    

    /// <summary>
    /// The parameter shadows the sceneName field, so the argument is loaded, not the field.
    /// </summary>
    public void LoadScenePC(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    void Awake()
    {
        _collider = GetComponent<Collider>();
    }
    public void Work()
    {
        if (workUsed)
        {
            return;
        }
        workUsed = true;
        work = true;
        
    }
    public void CookingCut()
    {
        StartCoroutine(CookingCutscene());
    }
    public void BubbleCut()
    {
        StartCoroutine(BubbleCutscene());
    }

    public void Dolphine()
    {
        StartCoroutine(DolphineCutscene());
    }

    public void PhoneOff()
    {
        Cooking.SetActive(true);
        Bubbles.SetActive(true);
        Phone.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    IEnumerator AlarmCutscene()
    {
        Ambient.SetActive(false);
        Music.SetActive(true);
        Alarm.SetActive(true);
        anim.Play("Alarm");
        yield return new WaitForSeconds(1f);
        // Off locks the cursor, and the step after the 4-second wait unlocks it again; the whole
        // sequence takes 1 + 4 + 2 = 7 seconds.
        Off();
        Player.SetActive(true);
        Phone.SetActive(true);
        anim2.Play("Phone");
        yield return new WaitForSeconds(4f);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Alarm.SetActive(false);
        yield return new WaitForSeconds(2f);
        Music.SetActive(false);
        Ambient.SetActive(true);
    }

    /// <summary>
    /// sceneName is loaded here and sceneName1 in BubbleCutscene; both wait 9s first.
    /// </summary>
    IEnumerator CookingCutscene()
    {
        Off();
        CutCam2.SetActive(true);
        Chair.SetActive(false);
        yield return new WaitForSeconds(9f);
        SceneManager.LoadScene(sceneName);

    }
    IEnumerator BubbleCutscene()
    {
        Off();
        CutCam2.SetActive(true);
        Chair.SetActive(false);
        yield return new WaitForSeconds(9f);
        SceneManager.LoadScene(sceneName1);

    }

    IEnumerator DolphineCutscene()
    {
        // Virus stays visible for 3 seconds before Off restores the player.
        Virus.SetActive(true);
        yield return new WaitForSeconds(3f);
        Off();
        Virus.SetActive(false);
        
    }
}

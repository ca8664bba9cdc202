using UnityEngine;

/// <summary>
/// Plays the door-closing animation on any trigger entry and restores normal time scale.
/// </summary>
public class ActivatedAnimation : MonoBehaviour
{
    [SerializeField] private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// No tag check, so any collider entering fires it.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        anim.Play("CloseDoors");
        Time.timeScale = 1f;
    }

}
